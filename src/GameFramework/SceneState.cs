namespace GameFramework
{
	/// <summary>
	/// A game state that owns a scene. fc is the application that drives the states. The scene
	/// itself is loaded by LoadingState before the state begins, so begin and end only log here.
	/// </summary>
	public class SceneState : GameState
	{
		protected GameApplication fc;
		protected string m_SceneName;

		public SceneState(string name, string sceneName, GameApplication gameApplication) : base(name)
		{
			m_SceneName = sceneName;
			fc = gameApplication;
		}

		public string getSceneName()
		{
			return m_SceneName;
		}

		public override void begin()
		{
			UnityEngine.Debug.Log(name + ".begin scene:" + m_SceneName);
		}

		public override void update()
		{
		}

		public override void onGUI()
		{
		}

		public override void end()
		{
			UnityEngine.Debug.Log(name + ".end scene:" + m_SceneName);
		}

		public override void suspend()
		{
		}

		public override void resume()
		{
		}
	}
}
