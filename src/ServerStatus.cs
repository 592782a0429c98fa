using System;

/// <summary>
/// 伺服器狀態 (Project1ConfigReader.DownloadServerStatus 下載): 目前只有 Policy Server 的維護時段
/// </summary>
public class ServerStatus
{
	public class ServerMaintain
	{
		public DateTime maintainStart;	// 維護開始(本地時間)
		public DateTime maintainEnd;	// 維護結束(本地時間)
	}

	public ServerMaintain policyServer = new ServerMaintain();
}
