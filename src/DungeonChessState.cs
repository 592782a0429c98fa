/*
 * Scene state for the chess board mode. On entry it resets the time scale, turns off the real-time
 * magic system and logs the board from DungeonChessSys. Each frame it updates sprites and prunes
 * UI role IDs. On exit it removes UI roles and then every sprite before the base class ends.
 */
using UnityEngine;
using GameFramework;

/// <summary>
/// 棋盤對戰的場景狀態 (由 Project1App.ChangeStateByLoading_ForDungeonChess 經 LoadingState 進入)
/// </summary>
public class DungeonChessState : SceneState
{
	public DungeonChessState(string name, string sceneName, GameApplication gameApplication)
		: base(name, sceneName, gameApplication)
	{
	}

	protected Project1App gameApplication
	{
		get
		{
			return this.fc as Project1App;
		}
	}

	public override void begin()
	{
		base.begin();

		Time.timeScale = 1;
		// 棋盤模式不使用即時戰鬥的法術系統
		gameApplication.ClientMagicSys.SetEnable(false);

		S_DungeonChessInfo Info = gameApplication.DungeonChessSys.GetDungeonInfo();
		// A missing board only logs a warning; the state still runs.
		if (Info == null)
		{
			Debug.LogWarning("DungeonChessState:沒有完整的棋盤資訊");
			return;
		}
		Debug.Log("DungeonChessState 棋盤[" + Info.RowSize + "x" + Info.ColSize + "] " + Info.RoleA_Name + " vs " + Info.RoleB_Name);
	}

	public override void update()
	{
		base.update();

		gameApplication.GameObjSystem.Update();
		gameApplication.ClientGameObjSys.update();
	}

	public override void end()
	{
		gameApplication.ClientGameObjSys.ClearUIRole();
		gameApplication.GameObjSystem.ClearAllGameObjectSprite();
		base.end();
	}
}
