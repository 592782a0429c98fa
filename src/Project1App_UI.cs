/*
 * Fills a GUIManager with the game's screens in one pass. InitUI does nothing when the manager
 * already holds at least one GUI; otherwise it calls AddGUI once per screen class, keyed by
 * typeof(T).Name, the class name without its namespace, with that class's static Instance as the
 * value. Each class appears once in the list, so no key is added twice, and the calls run in the
 * order written.
 */
using GameFramework;
using UnityEngine;


public static class Project1App_UI {
	
	public static void InitUI( GUIManager guiManager ) {
		// The guard is all or nothing: a manager that already holds any GUI, whichever one,
		// receives none of the screens below, and an empty manager receives all of them.
		if (guiManager.GetGuiCount() > 0)
			return;
		
				
		// 混成系統
		guiManager.AddGUI(typeof(UI_OkCancelBox).Name,			UI_OkCancelBox.Instance);
		
		// 登錄
		guiManager.AddGUI(typeof(UI_LoginTest).Name,			UI_LoginTest.Instance);
		// The login screens are all registered side by side, each under its own class name; for
		// example, UI_LoginTW is stored under the key "UI_LoginTW".
		guiManager.AddGUI(typeof(UI_LoginTW).Name,				UI_LoginTW.Instance);
		guiManager.AddGUI(typeof(UI_LoginCNQH).Name,			UI_LoginCNQH.Instance);
		guiManager.AddGUI(typeof(UI_LoginCN9U).Name,			UI_LoginCN9U.Instance);
		guiManager.AddGUI(typeof(UI_LoginCN4399).Name,			UI_LoginCN4399.Instance);
		guiManager.AddGUI(typeof(UI_LoginENTT).Name,			UI_LoginENTT.Instance);
		guiManager.AddGUI(typeof(UI_LoginENAU).Name,			UI_LoginENAU.Instance);
		// Account registration, name setting and the game rule screen join this block only by
		// position in the call order; grouping has no other effect.
		guiManager.AddGUI(typeof(UI_LoginAccountRegister).Name,	UI_LoginAccountRegister.Instance);
		guiManager.AddGUI(typeof(UI_LoginSetName).Name,			UI_LoginSetName.Instance);
		guiManager.AddGUI(typeof(UI_GameRuleTW).Name,			UI_GameRuleTW.Instance);
		
		// 功能列
		guiManager.AddGUI(typeof(UI_TitleBar).Name,				UI_TitleBar.Instance);
		// Because the key comes from typeof, renaming a class changes its key as well, and any
		// lookup by the old string stops matching.
		guiManager.AddGUI(typeof(UI_FunctionBar).Name,			UI_FunctionBar.Instance);
		guiManager.AddGUI(typeof(UI_FunctionBarNotify).Name,	UI_FunctionBarNotify.Instance);
		guiManager.AddGUI(typeof(UI_UserGuide).Name,			UI_UserGuide.Instance);
		guiManager.AddGUI(typeof(UI_ShowGiftBox).Name,			UI_ShowGiftBox.Instance);
		
		// 系統訊息
		guiManager.AddGUI(typeof(UI_PingCheck).Name,			UI_PingCheck.Instance);
		// Each key must be paired with the Instance of the same class; a mismatched pair would
		// store one screen under another screen's name.
		guiManager.AddGUI(typeof(UI_SelectBox).Name,			UI_SelectBox.Instance);
		
		
		// 角色道具資料查詢
		guiManager.AddGUI(typeof(UI_PackageView).Name,			UI_PackageView.Instance);
        // Old and New variants such as UI_PackageView and UI_PackageViewNew are separate classes
        // with separate keys, so both are registered and either can be fetched.
        guiManager.AddGUI(typeof(UI_PackageViewNew).Name, UI_PackageViewNew.Instance);
		guiManager.AddGUI(typeof(UI_GameDataView).Name,			UI_GameDataView.Instance);
		guiManager.AddGUI(typeof(UI_GameDataViewNew).Name, UI_GameDataViewNew.Instance);
		

		// 道具
		guiManager.AddGUI(typeof(UI_PackageBase).Name,			UI_PackageBase.Instance);
		guiManager.AddGUI(typeof(UI_PackageBaseNew).Name, UI_PackageBaseNew.Instance);
		// Item screens follow the two package bases; the BoardView screens and
		// UI_ItemPackageCanDel also sit in this block.
		guiManager.AddGUI(typeof(UI_ItemPackage).Name,			UI_ItemPackage.Instance);
		guiManager.AddGUI(typeof(UI_ItemBatchUse).Name,			UI_ItemBatchUse.Instance);
		guiManager.AddGUI(typeof(UI_BoardView).Name,			UI_BoardView.Instance);
		guiManager.AddGUI(typeof(UI_ItemEnchance).Name,			UI_ItemEnchance.Instance);
		guiManager.AddGUI(typeof(UI_ItemMoreInfo).Name,			UI_ItemMoreInfo.Instance);
		guiManager.AddGUI(typeof(UI_BoardViewMoreInfo).Name,	UI_BoardViewMoreInfo.Instance);
		guiManager.AddGUI(typeof(UI_ItemPackageCanDel).Name,	UI_ItemPackageCanDel.Instance);
		
		// 角色選單
		guiManager.AddGUI(typeof(UI_RoleInfoBar).Name,			UI_RoleInfoBar.Instance);
		// Role menu screens, including UI_PetInfo, are added after the item block; the bare
		// UI_Role comes last in this group.
		guiManager.AddGUI(typeof(UI_RoleInfo).Name,				UI_RoleInfo.Instance);
		guiManager.AddGUI(typeof(UI_PetInfo).Name,				UI_PetInfo.Instance);
		guiManager.AddGUI(typeof(UI_RoleChange).Name,			UI_RoleChange.Instance);
		guiManager.AddGUI(typeof(UI_Role).Name,					UI_Role.Instance);
		
		
		// 副本
		guiManager.AddGUI(typeof(UI_DungeonMap).Name,			UI_DungeonMap.Instance);
		// The dungeon block is the largest group, at nineteen screens; UI_DungeonPetPVP sits here
		// rather than in the PVP block, and grouping only affects call order.
		guiManager.AddGUI(typeof(UI_DungeonList).Name,			UI_DungeonList.Instance);
		guiManager.AddGUI(typeof(UI_DungeonEnter).Name,			UI_DungeonEnter.Instance);
		guiManager.AddGUI(typeof(UI_DungeonEnterBar).Name,		UI_DungeonEnterBar.Instance);
		guiManager.AddGUI(typeof(UI_DungeonInfo).Name,			UI_DungeonInfo.Instance);
		guiManager.AddGUI(typeof(UI_DungeonItemPickup).Name,	UI_DungeonItemPickup.Instance);
		guiManager.AddGUI(typeof(UI_DungeonState).Name,			UI_DungeonState.Instance);
		guiManager.AddGUI(typeof(UI_DungeonPause).Name,			UI_DungeonPause.Instance);
		guiManager.AddGUI(typeof(UI_DungeonFinishWait).Name,	UI_DungeonFinishWait.Instance);
		guiManager.AddGUI(typeof(UI_DungeonScore).Name,			UI_DungeonScore.Instance);
		guiManager.AddGUI(typeof(UI_DungeonReward).Name,		UI_DungeonReward.Instance);
		guiManager.AddGUI(typeof(UI_DungeonRewardUpgrade).Name,	UI_DungeonRewardUpgrade.Instance);
		guiManager.AddGUI(typeof(UI_DungeonEffect).Name,		UI_DungeonEffect.Instance);
		guiManager.AddGUI(typeof(UI_DungeonRevive).Name,		UI_DungeonRevive.Instance);
		guiManager.AddGUI(typeof(UI_DungeonScoreRank).Name,		UI_DungeonScoreRank.Instance);
		guiManager.AddGUI(typeof(UI_DungeonLockInfo).Name,		UI_DungeonLockInfo.Instance);
		guiManager.AddGUI(typeof(UI_DungeonCondition).Name,		UI_DungeonCondition.Instance);
		guiManager.AddGUI(typeof(UI_DungeonEliteInfo).Name,		UI_DungeonEliteInfo.Instance);
		guiManager.AddGUI(typeof(UI_DungeonPetPVP).Name,		UI_DungeonPetPVP.Instance);
		
		// 活動/世界事件
		guiManager.AddGUI(typeof(UI_CompaignMain).Name,			UI_CompaignMain.Instance);
		// Keys keep the spelling of the class names exactly, so lookups must use "UI_CompaignMain"
		// and its siblings as spelled here.
		guiManager.AddGUI(typeof(UI_CompaignLimitTime).Name,	UI_CompaignLimitTime.Instance);
		guiManager.AddGUI(typeof(UI_CompaignList).Name,			UI_CompaignList.Instance);
		
		// 寶石
		guiManager.AddGUI(typeof(UI_StoneMain).Name,			UI_StoneMain.Instance);
		guiManager.AddGUI(typeof(UI_StonePackage).Name,			UI_StonePackage.Instance);
		// The stone block also registers the weapon and stone pickup screens and UI_StoneEnchange,
		// each under its own spelled name.
		guiManager.AddGUI(typeof(UI_StoneOnWeapon).Name,		UI_StoneOnWeapon.Instance);
		guiManager.AddGUI(typeof(UI_PickupWeaponItem).Name,		UI_PickupWeaponItem.Instance);
		guiManager.AddGUI(typeof(UI_PickupWeaponAndStone).Name,	UI_PickupWeaponAndStone.Instance);
		guiManager.AddGUI(typeof(UI_PickupStone).Name,			UI_PickupStone.Instance);
		guiManager.AddGUI(typeof(UI_StoneEnchange).Name,		UI_StoneEnchange.Instance);
		guiManager.AddGUI(typeof(UI_StoneMerger).Name,			UI_StoneMerger.Instance);
		guiManager.AddGUI(typeof(UI_StoneMergerPerform).Name,	UI_StoneMergerPerform.Instance);
		guiManager.AddGUI(typeof(UI_StoneCheckBox).Name,		UI_StoneCheckBox.Instance);
		guiManager.AddGUI(typeof(UI_StoneBook).Name,			UI_StoneBook.Instance);
		
		// 抽取
		guiManager.AddGUI(typeof(UI_LottoMain).Name,			UI_LottoMain.Instance);
		// The lotto flow screens come before separate stone and pet package screens that are used
		// within this block.
		guiManager.AddGUI(typeof(UI_LottoSelectCount).Name,		UI_LottoSelectCount.Instance);
		guiManager.AddGUI(typeof(UI_LottoPerform).Name,			UI_LottoPerform.Instance);
		guiManager.AddGUI(typeof(UI_LottoResult).Name,			UI_LottoResult.Instance);
		guiManager.AddGUI(typeof(UI_LottoStonePackage).Name,	UI_LottoStonePackage.Instance);
		guiManager.AddGUI(typeof(UI_LottoPetPackage).Name,		UI_LottoPetPackage.Instance);
		
		// PVP
		guiManager.AddGUI(typeof(UI_PVPMain).Name,				UI_PVPMain.Instance);
		// The PVP block has fourteen screens, with pet-specific pairs such as UI_PVPRank and
		// UI_PVPPetRank registered as separate keys.
		guiManager.AddGUI(typeof(UI_PVPRoleBoardView).Name,		UI_PVPRoleBoardView.Instance);
		guiManager.AddGUI(typeof(UI_PVPTarget).Name,			UI_PVPTarget.Instance);
		guiManager.AddGUI(typeof(UI_PVPTargetPet).Name,			UI_PVPTargetPet.Instance);
		guiManager.AddGUI(typeof(UI_PVPPetTeam).Name,			UI_PVPPetTeam.Instance);
		guiManager.AddGUI(typeof(UI_PVPChallenge).Name,			UI_PVPChallenge.Instance);
		guiManager.AddGUI(typeof(UI_PVPRank).Name,				UI_PVPRank.Instance);
		guiManager.AddGUI(typeof(UI_PVPPetRank).Name,			UI_PVPPetRank.Instance);
		guiManager.AddGUI(typeof(UI_PVPReward).Name,			UI_PVPReward.Instance);
		guiManager.AddGUI(typeof(UI_PVPPetReward).Name,			UI_PVPPetReward.Instance);
		guiManager.AddGUI(typeof(UI_PVPRoleView).Name,			UI_PVPRoleView.Instance);
		guiManager.AddGUI(typeof(UI_PVPRoleChange).Name,		UI_PVPRoleChange.Instance);
		guiManager.AddGUI(typeof(UI_PVPRoleEquipItemPackage).Name,	UI_PVPRoleEquipItemPackage.Instance);
		guiManager.AddGUI(typeof(UI_PVPRolePetPackage).Name,	UI_PVPRolePetPackage.Instance);
		
		// 精靈
		guiManager.AddGUI(typeof(UI_PetBoard).Name,				UI_PetBoard.Instance);
		// The pet block runs from the board and views through merging, training and the evolution
		// check, thirteen screens in all.
		guiManager.AddGUI(typeof(UI_PetView).Name,				UI_PetView.Instance);
		guiManager.AddGUI(typeof(UI_PetViewPackage).Name,		UI_PetViewPackage.Instance);
		guiManager.AddGUI(typeof(UI_PetPackage).Name,			UI_PetPackage.Instance);
		guiManager.AddGUI(typeof(UI_PetAttrRefresh).Name,		UI_PetAttrRefresh.Instance);
		guiManager.AddGUI(typeof(UI_PetMerger).Name,			UI_PetMerger.Instance);
		guiManager.AddGUI(typeof(UI_PetMergerPerform).Name,		UI_PetMergerPerform.Instance);
		guiManager.AddGUI(typeof(UI_PetPickup).Name,			UI_PetPickup.Instance);
		guiManager.AddGUI(typeof(UI_PetBook).Name,				UI_PetBook.Instance);
		guiManager.AddGUI(typeof(UI_PetTraining).Name,			UI_PetTraining.Instance);
		guiManager.AddGUI(typeof(UI_PetTrainingNotify).Name,	UI_PetTrainingNotify.Instance);
		guiManager.AddGUI(typeof(UI_PetTrainingOnFind).Name,	UI_PetTrainingOnFind.Instance);
		guiManager.AddGUI(typeof(UI_PetEvolutionCheck).Name,	UI_PetEvolutionCheck.Instance);
		
		// 任務
		guiManager.AddGUI(typeof(UI_QuestMain).Name,			UI_QuestMain.Instance);
		// UI_StoryList is registered with the quest screens, apart from the story playback block
		// further down.
		guiManager.AddGUI(typeof(UI_QuestPackage).Name,			UI_QuestPackage.Instance);
		guiManager.AddGUI(typeof(UI_QuestBar).Name,				UI_QuestBar.Instance);
		guiManager.AddGUI(typeof(UI_StoryList).Name,			UI_StoryList.Instance);
		
		// 好友
		guiManager.AddGUI(typeof(UI_FriendMain).Name,			UI_FriendMain.Instance);
		// The four friend screens each get a key; none shares a name with the other blocks.
		guiManager.AddGUI(typeof(UI_FriendList).Name,			UI_FriendList.Instance);
		guiManager.AddGUI(typeof(UI_FriendQuery).Name,			UI_FriendQuery.Instance);
		guiManager.AddGUI(typeof(UI_FriendInfo).Name,			UI_FriendInfo.Instance);
		
		// 商店
		guiManager.AddGUI(typeof(UI_StoreMain).Name,			UI_StoreMain.Instance);
		// The store list follows the store main screen.
		guiManager.AddGUI(typeof(UI_StoreList).Name,			UI_StoreList.Instance);
		
		//cosplay
		guiManager.AddGUI(typeof(UI_CosplayRoom).Name,			UI_CosplayRoom.Instance);
		
		// 系統
		guiManager.AddGUI(typeof(UI_SystemMain).Name,			UI_SystemMain.Instance);
		// Push notification settings are registered in the system block alongside the sound and
		// account settings.
		guiManager.AddGUI(typeof(UI_SystemSoundSetting).Name,	UI_SystemSoundSetting.Instance);
		guiManager.AddGUI(typeof(UI_SystemAccountSetting).Name,	UI_SystemAccountSetting.Instance);
		guiManager.AddGUI(typeof(UI_PushNotificationSetting).Name,	UI_PushNotificationSetting.Instance);
		
		// 市場看板
		guiManager.AddGUI(typeof(UI_BillBoard).Name,			UI_BillBoard.Instance);
		// The billboard detail screen has its own key, separate from UI_BillBoard.
		guiManager.AddGUI(typeof(UI_BillBoardDetail).Name,		UI_BillBoardDetail.Instance);
		
		//商業宣傳
		guiManager.AddGUI(typeof(UI_Commercial).Name,			UI_Commercial.Instance);
		
		// 升級
		guiManager.AddGUI(typeof(UI_LevelUp).Name,				UI_LevelUp.Instance);
		// The pet level-up screens are kept apart from the role's UI_LevelUp by their distinct
		// class names.
		guiManager.AddGUI(typeof(UI_PetLevelUp).Name,			UI_PetLevelUp.Instance);
		guiManager.AddGUI(typeof(UI_PetLevelUpInfo).Name,		UI_PetLevelUpInfo.Instance);
		
		// 劇情播放
		guiManager.AddGUI(typeof(UI_Dialogue).Name,				UI_Dialogue.Instance);
		// The dialogue, opening and story screens are added near the end of the call order.
		guiManager.AddGUI(typeof(UI_Opening).Name,				UI_Opening.Instance);
		guiManager.AddGUI(typeof(UI_StoryBeing).Name,			UI_StoryBeing.Instance);
		
		// 部分功能獎勵
		guiManager.AddGUI(typeof(UI_RewardMain).Name,			UI_RewardMain.Instance);
		// The four reward screens precede the GM tool, which is the final registration.
		guiManager.AddGUI(typeof(UI_RewardList).Name,			UI_RewardList.Instance);
		guiManager.AddGUI(typeof(UI_RewardIDInput).Name,		UI_RewardIDInput.Instance);
		guiManager.AddGUI(typeof(UI_RewardBar).Name,			UI_RewardBar.Instance);
		
		// GM軟體
        guiManager.AddGUI(typeof(UI_GMTool).Name,				UI_GMTool.Instance);
	}
	
}
