/*
 * Contract for a screen: set-up, teardown, naming, visibility, input locking, regular and forced
 * updates, and performance-info hooks taking a time for each update kind.
 */
namespace GameFramework
{
	/// <summary>
	/// A screen as GUIManager drives it.
	/// </summary>
	public interface IChildGUI
	{
		void Initialize();
		bool IsInitialize();
		void SetUIName(string name);
		string UIName();
		void Show();
		void Hide();
		bool IsVisible();
		bool MouseOnUI();
		void Update();
		void ForceUpdate();
		void LockGUI(bool isLock);
		void Destroy();
		void SetPerformanceInfo_Update(float time);
		void SetPerformanceInfo_ForceUpdate(float time);
		void ShowPerformanceInfo();
	}
}
