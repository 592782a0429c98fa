/*
 * Holds the game's shared compile-time constants: name and password lengths, bag and slot
 * capacities, level caps, training times and costs, pet-slot marker values, UI color tags, screen
 * size and account-name prefixes. Because they are `const`, each value is copied into the code
 * that reads it when that code is compiled, so changing one means rebuilding every user. `System`
 * is imported for the `String` alias used by the prefix constants at the end. In the code shown,
 * `WEAPON_STONE_COMBO_SKILLID` is read by `S_HeroData` to find a weapon's combo skill.
 */
using System;

public class GameDefine
{
	public const int MAX_ROLE_NAME		= 16;
    public const int MAX_PASSWORD		= 32;
	public const int MAX_ITEM_NAME		= 64;

    public const int DEFAULT_MAX_DUNGEON_ROOM = 200;        //最多進入幾個關卡
	/// <summary>
	/// Default and maximum sizes come in pairs, and each default stays below its maximum: 50 of 100
	/// item-body slots, 20 of 100 weapon-card slots.
	/// </summary>
	public const int ITEMBODY_DEFAULT_SIZE	= 50;
	public const int ITEMBODY_MAX_SIZE		= 100;
	public const int WEAPONCARD_DEFAULT_SIZE = 20;
	public const int WEAPONCARD_BAG_MAX_SIZE = 100;	
	public const int PETDATA_MAX			= 100;
    public const int PET_BAG_DEFAULT_SIZE   = 10;
	public const int MAXITEM_CARD           = 3;
    public const int EQUIP_WEAPON_MAX       = 3;
	public const int EQUIP_ARMOR_MAX		= 6;
	public const int ITEM_HEAP_MAX	        = 99;
	public const int BUFF_MAX_SIZE	        = 10;
	public const int GIFTBOX_MAX	        = 10;
	public const int MAX_REWARD_COST_SET	= 10;
	public const int MAX_REWARD_LV_SELECT	= 100;
	public const int REWARD_MAX				= 20;
	public const int USERGUIDE_MAX			= 5;
	public const int PVPSETTING_MAX			= 3;
	public const int PVPTARGET_AI_VIEW_RANGE			= 100;
	public const int ITEMBUFF_MAX_SIZE		= 2;
	public const int REWARDDATA_MAX_SIZE	= 200;
	public const int WEEK_DAYS				= 7;
	public const int MONTH_DAYS				= 30;
	
	public const int MAXITEM_STONE          = 10;			//武器上的符石個數
	/// <summary>
	/// Weapon stone slots 0 through 3 hold the four skill IDs below. `ADD_BEGIN` and `ADD_END` name
	/// the first and last of these indices, both inclusive. All of them fit within the 10 slots of
	/// `MAXITEM_STONE`.
	/// </summary>
	public const int WEAPON_STONE_ADD_BEGIN     = 0;
	public const int WEAPON_STONE_ADD_END		= 3;
	public const int WEAPON_STONE_SKILLID_1		= 0;
	public const int WEAPON_STONE_SKILLID_2		= 1;
	public const int WEAPON_STONE_SKILLID_3		= 2;
	public const int WEAPON_STONE_SKILLID_4		= 3;
	/// <summary>
	/// `S_HeroData.GetWeaponComboSkillTmp` reads index 4 of a weapon's `iStone` array as its combo
	/// skill ID. A value of 0 or less there means the weapon has no combo skill.
	/// </summary>
	public const int WEAPON_STONE_COMBO_SKILLID = 4;

	/// <summary>
	/// Armor uses the same slot layout as weapons. Slots 0 through 3 hold role-attribute IDs and
	/// slot 4 holds the enhancement entry.
	/// </summary>
	public const int ARMOR_STONE_ADD_BEGIN		= 0;
	public const int ARMOR_STONE_ADD_END		= 3;
	public const int ARMOR_STONE_ROLEATTRID_1	= 0;
	public const int ARMOR_STONE_ROLEATTRID_2	= 1;
	public const int ARMOR_STONE_ROLEATTRID_3	= 2;
	public const int ARMOR_STONE_ROLEATTRID_4	= 3;
	public const int ARMOR_STONE_ENCHANCE		= 4;


	public const int WEAPON_CARD_MAX_LV			= 15;
	public const int WEAPON_CARD_BOOK_MAXFLAG   = 256;

	public const int PET_EGG_RANK_LV_MAX		= 100;
	public const int PET_CUB_RANK_LV_MAX		= 100;	
	public const int PET_BEST_RANK_LV_MAX		= 100;	
	public const int PET_EXP_LV_MAX				= 100;
	public const int PET_ATTR_BASE_LV_MAX		= 5;
    public const int PET_EVOLUTION_MAX          = 10;

	public const int MAX_TRAINING_TIME          = 60 * 60 * 6;		// 6 hour
	/// <summary>
	/// These are seconds built as 60*60*hours: 6 hours gives 21600, 4.5 hours gives 60*60*4+60*30 =
	/// 16200, and 3 hours gives 10800. `MAX_TRAINING_TIME` has the same value as
	/// `MAX_TRAINING_TIME_1`.
	/// </summary>
	public const int MAX_TRAINING_TIME_1          = 60 * 60 * 6;		// 6 hour
	public const int MAX_TRAINING_TIME_2          = 60 * 60 * 4 + 60 * 30;		// 4.5 hour
	public const int MAX_TRAINING_TIME_3          = 60 * 60 * 3;		// 3 hour
	public const int PET_TRAINING_STEP_MAX      = 3;	
	public const int PET_TRAINING_DAY_MAX       = 3;
	public const int PET_TRAININGSLOT_MAX       = 3;
	public const int PET_TRAINING_FIND_BASECOST = 500;						// 500元
	public const int PET_TRAINING_FIND_ADDCOST  = 300;						// 300元
	public const int PET_TRAINING_FIND_MAXCOST  = 3500;						// 3500元
	public const int PET_TRAINING_FINISH_STEP_COST  = 60;					// 跳過1分鐘,花60元
	public const int PET_TRAINING_UNLOCK_PETSLOT_COST1  = 200000;			// 開啟新的寵物欄位,要花20萬
	public const int PET_TRAINING_UNLOCK_PETSLOT_COST2  = 200;				// 開啟新的寵物欄位,要花200
	/// <summary>
	/// The two slot markers are negative and differ from each other, so a stored slot value can be
	/// told apart as empty (-1) or still locked (-2).
	/// </summary>
	public const int PET_TRAINING_PETSLOT_EMPTY			= -1;				// 空的寵物欄
	public const int PET_TRAINING_PETSLOT_LOCK			= -2;				// 還沒開啟的寵物欄

    public const int MOB_DROP_ITEM_MAX          = 6;
    public const int MOB_DROP_MONEY_MAX         = 1000;
    public const int MOB_AI_SKILL_MAX           = 10;
    public const int MOB_AI_HPSKILL_MAX         = 3;

	public const int ROLE_LEVEL_MAX				= 100;
	public const int ROLE_SKILL_MAX				= 100;
	/// <summary>
	/// 100,000,000 fits easily in a 32-bit int, whose limit is about 2.147 billion.
	/// </summary>
	public const int ROLE_HP_MAX				= 100000000;
	public const int ROLE_MP_MAX				= 100000000;
	public const int ROLE_HOTKEY_MAX			= 6;
	/// <summary>
	/// This is the only float in the role group; the other caps are ints.
	/// </summary>
	public const float GAME_TIMER_HPMPRise_MAX	= 1.0f;
	public const int ROLE_FACETYPE_MAX			= 4;
	public const int ROLE_AP_MAX				= 100;
	public const int GAME_TIMER_APRise_MAX		= 300;
	/// <summary>
	/// Award times are hours on a 24-hour clock.
	/// </summary>
	public const int GAME_TIMER_APAward_Time1	= 12;   // 12:00
	public const int GAME_TIMER_APAward_Time2	= 18;   // 18:00
	public const int GAME_TIMER_APAward_Time3	= 21;   // 21:00

	public const int SKILL_SHUT_CAST_MAX		= 3;
	public const int SKILL_HIT_CAST_MAX			= 3;
	public const int SKILL_KILL_CAST_MAX		= 3;
	public const int SKILL_FINISH_CAST_MAX		= 3;
	public const int SKILL_COMBO_COUNT			= 8;

    public const int SMALL_OBJ				= 10000;
    public const int MEDIUM_OBJ				= 20000;
    public const int LARGE_OBJ				= 30000;

	public const int WEAPON_LV_MAX	= 100;
	public const int ARMOR_LV_MAX	= 100;
	public const int WEAPON_CARD_LV_MAX  = 10;           // 增強符文技能卡         
	public const int ATTR_CARD_LV_MAX    = 10;           // 角色屬性卡
	public const int ITEM_ENCHANCE_MAX	 = 8;
	public const int ITEM_ENCHANCE_AVATAR_2  = 3;   
	/// <summary>
	/// `ITEM_ENCHANCE_AVATAR_3` has the same value as `ITEM_ENCHANCE_MAX`, 8.
	/// </summary>
	public const int ITEM_ENCHANCE_AVATAR_3  = 8;

	//任務相關
	public const int QUESTPACK_MAX					= 3;
	public const int QUEST_START_ID					= 101;
	public const int DOUBLE_QUEST_MAINQUESTID		= -1000;
	public const int STONE_BOOK_QUEST_ID			= -10000;
	public const int PET_BOOK_QUEST_ID				= -10001;


	//商城系統
	public const int NPC_NORMAL_STORE_MAX_ITEM      = 24;
    public const int MAX_ITEM_NUMCOUNT              = 3;        // 一次可以消耗幾個開啟寶箱的道具,一般來說不會超過3個
	/// <summary>
	/// The four item-mall IDs are consecutive, from 10005 to 10008.
	/// </summary>
	public const int ITEMMALL_WEEKCARD2POINT_ID		= 10005;
	public const int ITEMMALL_MONTHCARD2POINT_ID	= 10006;
	public const int ITEMMALL_WEEKCARD_ID			= 10007;
	public const int ITEMMALL_MONTHCARD_ID			= 10008;
	
	// 特定任務ID，要提出來給code寫死使用
	public const int QUEST_GAMERATIONG_ID			= 20102;	
	public const int QUEST_FACEBOOKLIKE_ID			= 20107;
	
	// 功能選項 id
	public const int FUNCTIONSWITCH_FACEBOOKLIKE_ID	= 20;	
	public const int FUNCTIONSWITCH_GAMERATIONG_ID	= 24;	
	public const int FUNCTIONSWITCH_SERIALREWARD_ID	= 30;
	

	// 主線劇情關卡
	public const int DUNGEON_CLEAR_TIME				= 300000;	// 關卡閃爍最大時間
	public const int DUNGEON_STAR_MAX				= 5;
	
	public const int REWARD_GAINEXP_ITEM_DBFID		= 1003100;
	public const int REWARD_GAINEXP_ITEMMALLMONEY_COST= 10;
	
	// 在家中工作
	public const int WORKNUM_STENGTHEN_MAX			= 11;

	// 復活系統
	public const int MAX_REVIVE_COST			    = 10;

	// 好友系統
	public const int MAX_GAME_FRIEND			    = 100;  // 最大好友數量
	public const int MAX_GAME_FRIEND_APPLY			= 50;   // 最大要求好友數量

	// 寵物好感度系統
	public const int FRIEND_PET_FAME_TYPE1			= 5;   // 帶著打關卡後，增加好感度
	public const int FRIEND_PET_FAME_TYPE2			= 10;   // 帶著救援友人，增加好感度

	public const int APGIFT_COUNT_MAX			    = 30;   // 每天最多可以執行幾次贈送AP活動
	
	// VIP相關資訊
	public const int VIP_LV_MAX						= 15;	// VIP最高等級
	
	// PVP
	public const int PVP_CHALLENGE_MAX				= 5;	// 每天最多挑戰次數
	// 寵物PK
	public const int PET_PVP_CHALLENGE_MAX			= 5;	// 每天最多挑戰次數
	public const int PETPVP_SLOT_SIZE				= 5;	// 寵物PK陣容大小
	public const int PETPVP_WIN_MAX					= 2;	// 2勝則獲勝

    //  功能開關設計
    public const int FUNCTION_SWITCH_AUTOCREATE = 101;             // 啟用自動產生帳號功能
    public const int FUNCTION_SWITCH_IAP = 102;                    // 啟用iAP功能
    public const int FUNCTION_SWITCH_REGISTERLOGIN = 103;          // 啟用註冊登入的功能

	// 擲筊相關
	public const int LOTTO_COUNT_MAX = 50;		// 擲筊的次數上限為50次

	/// <summary>
	/// The 960 by 640 screen has a 3:2 aspect ratio.
	/// </summary>
	public const float SCREEN_WIDTH					= 960.0f;
	public const float SCREEN_HEIGHT				= 640.0f;
    public const float PICK_DROPITEM_DIST           = 1.5f;
    public const float BG_MOUSIC_COOLDOWN           = 30f;
    //玩家位置:讓自己位置在最中間，背景長800，取景只能藏於350內，x/z起點不能設<425
    public const float NEW_ROLE_POS_X = 45.69822f;  // 玩家位置
    public const float NEW_ROLE_POS_Y = -0.1715468f;  // 玩家位置
    public const float NEW_ROLE_POS_Z = 13.65586f;  // 玩家位置
    public const float DROP_ITEM_SPEED = 7.0f;      // 掉落物移動速度

	public const float PET_PVP_MOVE_SPEED			= 3.0f;			// 寵物PVP移動速度
	
	/// <summary>
	/// The integer literal 99 is converted to the float 99.0f.
	/// </summary>
	public const float DUNGEON_FINISH_WAIT_TIME		= 99;	//過關畫面停留時間	
    
	/// <summary>
	/// Each color tag is a six-digit hexadecimal color in square brackets. The `*_LAB` tags use
	/// lowercase digits.
	/// </summary>
	public const string GREEN_LAB		= "[037001]";
	public const string RED_LAB			= "[e00000]";
	public const string ORANGE_LAB		= "[f0b000]";
	public const string YELLOW_LAB		= "[ffff00]";
	public const string WHITE_LAB		= "[ffffff]";
	/// <summary>
	/// The five quality colors match, by name, the five `ENUM_Quality` grades that
	/// `S_CardData.GetQualityInt` handles directly.
	/// </summary>
	public const string QUALITY_COLOR_WHITE  = "[E5D8D5]";
	public const string QUALITY_COLOR_GREEN  = "[A7E229]";
	public const string QUALITY_COLOR_BLUE   = "[2FBAF3]";
	public const string QUALITY_COLOR_PURPLE = "[CF8DE8]";
	public const string QUALITY_COLOR_ORANGE = "[FFE26C]";

	public const float	HIT_INVINCIBLE_TIME			= 0.25f;		// 被擊中後，會進入無敵狀態

	public const int START_DIALOGUE_ID				= -100;			// 遊戲前劇情，只要設定劇情，進入遊戲就是執行劇情
	
	//通用
    public const String m_AutoCreatePrefix = "AU_";
    public const String m_FacebookPrefix = "FB_";
    public const String m_UCPrefix = "UC_";
	public const String m_QHPrefix = "QH_";
	public const String m_TTPlayFBSuffix = "@facebook";
    public const int  MAX_ACCOUN_NAME = 64;
}
