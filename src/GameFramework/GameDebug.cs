namespace GameFramework
{
    /// <summary>
    /// The framework's log, written to the engine's console.
    /// </summary>
    public static class GameDebug
    {
        public static void Log(object Message)
        {
            UnityEngine.Debug.Log(Message);
        }

        public static void LogWarning(object Message)
        {
            UnityEngine.Debug.LogWarning(Message);
        }
    }
}
