/*
 * Clears scene data when leaving a dungeon or the lobby. Object, UI-role and pet sprites are
 * always cleared. With the default flag true, which DungeonState uses, magic-object, drop and
 * healing-ball sprites are cleared and the dungeon system is released as well; LobbyState passes
 * false. It then clears generator caches, sound history, particle effects, background music and
 * sound, and NGUI HUD entries.
 */
using UnityEngine;



public static class GameState_Tools
{
    //清掉副本場景的資料
    //bFinishDungeonState表示是真的要離開副本場景回主場景 or  Die之後選Revive了,離開副本重新開啟
    public static void ReleaseResourceWhenDungeonFinsih( bool bFinishDungeonState = true )
    {
	    Project1App.instance.GameObjSystem.ClearAllGameObjectSprite();
        Project1App.instance.ClientGameObjSys.ClearUIRole();
        Project1App.instance.PetWeaponSys.ClearPetGameObjectSprite();

	    // false keeps magic objects, drops, healing balls and the dungeon system, so a revived
	    // dungeon can reuse them.
	    if(bFinishDungeonState)
	    {
		    Project1App.instance.MagicObjSystem.ClearMagicObjSprite();
		    Project1App.instance.DropItemSys.ClearAllDropItemSprite();
            Project1App.instance.HealingBallSys.ClearAllHealingBallSprite();
            Project1App.instance.DungeonSystem.Release();
        }

        MonsterGenerator.ClearCreatedMobData();
        PetGenerator.ClearCreatedPetData(); //因為現在有挑戰關,也是會出現寵物
	    EffectElementGenerator.ClearCreatedEffectData();

	    SoundClipGenerator.ClearAudioClips();
	    SoundEffect.ClearPlayHistory();

	    C_ParticleEffect.ClearEffect ();

	    // 切場景的時候強制關掉背景音樂
	    Project1App.instance.SetBGMusic(null, 0);

        //關閉所有背景音效
        Project1App.instance.SetBGSound(null);

        //清掉所有產生的NGUI,不然副本結束,回主場景時,這些序號沒清掉,剛好又被吃到
        GameFramework.NGUIRoot.ClearNGUIHud();
    }

}
