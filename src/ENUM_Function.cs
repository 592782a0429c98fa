using UnityEngine;

/// <summary>
/// Screen values are explicit and run from 0 to 70 without gaps. An unset field defaults to 0,
/// which is Map, not Null (-1).
/// </summary>
public enum ENUM_Function :int
{
	//主要功能列表
	Null = -1,
	Map = 0,    //【主功能】世界地圖
	Role = 1,    //【主功能】主角戰士
    StoneMain = 2,  //【石頭功能】石頭功能

	StonePackage = 3,//【石頭功能】石頭包包
	
	StoneOnWeapon = 4,//【石頭功能】武器裝備石頭
	/// <summary>
	/// Steps 1 to 3 of socketing a stone take the consecutive values 5, 6 and 7.
	/// </summary>
	Stone_PickWeapon = 5 ,//【石頭功能】鑲嵌,Step1選武器
	Stone_PickItemAndStone = 6,//【石頭功能】鑲嵌,Step2請選擇要鑲嵌的石頭
	Stone_PickStone = 7,//【石頭功能】鑲嵌,Step3請選擇要鑲嵌的石頭

    StoneEnchange = 8 ,//【石頭功能】石頭強化

    StoneMerger = 9,//【石頭功能】石頭融合

    StoneMergerPerform = 10,//【石頭功能】石頭融合演出


    PetBoard = 11 ,//【寵物功能】寵物牌
    PetPackage = 12,//【寵物功能】寵物包包

    PetView = 13,//【寵物功能】寵物檢視
    PetAttrRefresh = 14,//【寵物功能】寵物重鎚
    PetMerger = 15,//【寵物功能】寵物融合
    PetMergerPerform = 16,//【寵物功能】寵物融合演出
	PetPickup = 17,//【寵物功能】揀寵物
	PetBook = 18,//【寵物功能】寵物圖鑑
	PetTraining = 19,//【寵物功能】寵物訓練

    QuestMain = 20,//【任務】任務主功能
    QuestPackage = 21,//【任務包包】任務包包

    StoryList = 22, //【劇情】劇情列表

    Lotto = 23,//【召喚主功能】召喚主功能
    Lotto_SelectCount = 24,//【召喚主功能】召喚牌面選取
    Lotto_Perform = 25,//【召喚主功能】召喚牌面選取
	Lotto_StonePackage = 26,//【召喚主功能】召喚後石頭包包
	Lotto_PetPackage = 27,//【召喚主功能】召喚後寵物包包
    StoneBook = 28,//【召喚主功能】石頭圖鑑
	
	StoreMain = 29,//【商店】商店主功能
    StoreList = 30,//【商店】商店清單
    StoreCosplayRoom = 31,//【商店】換裝區
	
	FriendMain = 32,//【好友】好友主功能
	FriendList = 33,//【好友】好友清單
	FriendQuery = 34,//【好友】哈友搜尋
	
	SystemMain = 35,//【系統】系統主功能
	SystemSound = 36,//【系統】系統聲音
	SystemAccount = 37,//【系統】系統帳號	

    PushNotificationSetting=38,//【系統】系統推播設定

	BillBoard = 39,//【排行榜】排行榜
    BillBoardDetail = 40,//【排行榜】角色觀看
	Commercial = 41,
	
    DungeonList = 42,//【地下城】地下城總畫面
	DungeonEenter = 43,//【地下城】地下城進入畫面
	DungeonItemPickup = 44,//【地下城】地下城武器收集畫面
	
	//商品頁面
    ItemMoreInfo = 45,//【商品】看大圖畫面與屬性
    BoardViewMoreInfo = 46,//【商品】看大圖畫面與屬性
    ItemEnchance = 47,//【商品】商品強化
    ItemCanDel = 48,//【商品】商品可刪除
	
	GMTool = 49,//【GM】GM工具
	ItemPackage = 50,//【商品】商品包包
	
	//【PVP】
	PVP_Main = 51,
	PVP_RoleBoardView = 52,
	PVP_Target = 53,
	PVP_TargetPet = 54,
	PVP_PetTeam = 55,
	PVP_Challenge = 56,
	PVP_Rank = 57,
	PVP_PetRank = 58,
	PVP_Reward = 59,
	PVP_PetReward = 60,
	PVP_RoleView = 61,
	PVP_RoleEquipView = 62,
	PVP_RolePetView = 63,
	
	//【活動】
	Compaign_Main = 64,
    Compaign_LimitTime = 65,
	Compaign_List = 66,

	Reward_Main = 67,
	Reward_List = 68,
	Reward_IDInput = 69,

    GameRule = 70,//【巡禮】遊戲規則

	/// <summary>
	/// Max is one past GameRule (70), so it equals the number of screens. A new screen goes before
	/// it, and Max then moves up by one.
	/// </summary>
	Max = 71,

	// 以下只以名稱(ToString)對應功能開關表(FunctionSwitch)的功能, 不是介面
	AutoCheck_2 = 72,
	CompaignMain = 73,
	DungeonItemSkill = 74,
	PVPMain = 75,
	PetAttrEnchance = 76,
	PetPVPMain = 77,
	StoneLotto = 78,

	// 功能開關表(FunctionSwitch)的編號, 與儲值開關(102)同一段
	Login_AutoCreateBtn = 100,
	Login_RegisterLoginBtn = 101,

}
