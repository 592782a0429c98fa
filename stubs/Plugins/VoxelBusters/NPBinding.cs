// Stand-in for VoxelBusters' native plugins (NPBinding, mail sharing): no native share or mail UI here, so ShowView answers eShareResult.CLOSED; GetBundleIdentifier answers "" (not available).
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Sharing;

namespace VoxelBusters.NativePlugins
{
	public enum eShareResult { CLOSED }
}

namespace VoxelBusters.NativePlugins.Sharing
{
	public delegate void SharingCompletion(eShareResult result);

	public class MailShareComposer
	{
		public string Subject;
		public string Body;
		public bool IsHTMLBody;
		public string[] ToRecipients;
		public string[] CCRecipients;
		public string[] BCCRecipients;
	}

	public class NPSharing
	{
		public void ShowView(MailShareComposer composer, SharingCompletion onCompletion)
		{
			onCompletion?.Invoke(eShareResult.CLOSED);
		}
	}

	public class NPUtility
	{
		public string GetBundleIdentifier() { return string.Empty; }
	}
}

public static class NPBinding
{
	public static NPSharing Sharing { get; } = new NPSharing();
	public static NPUtility Utility { get; } = new NPUtility();
}
