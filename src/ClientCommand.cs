using UnityEngine;

/// <summary>
/// 只在客戶端執行的控制台指令 (GM Tool 輸入 "/指令 參數", ConsoleCommand.CmdProc 沒處理的才送伺服器)
/// </summary>
public static class ClientCommand
{
	static bool m_bRegistered = false;

	/// <summary>
	/// 註冊所有客戶端指令; 換語系重新啟動時會再呼叫, 只註冊一次
	/// </summary>
	public static void RegCommand()
	{
		if (m_bRegistered)
		{
			return;
		}
		m_bRegistered = true;

		ConsoleCommand.RegCommand("fps", Cmd_FPS, "/fps 數字 : 設定畫面更新率");
	}

	static bool Cmd_FPS(string[] Argc)
	{
		int FPS;
		if (Argc.Length < 2 || !int.TryParse(Argc[1], out FPS) || FPS <= 0)
		{
			return false;
		}
		Application.targetFrameRate = FPS;
		return true;
	}
}
