/// <summary>
/// 本类的所有 Const 变量保存本游戏的关键特效
/// 
/// 命名标准
/// xxxx_{EffectID}
/// xxxx 表示特效的大致英文意思
/// {EffectID} 表示一个典型的3D特效名
/// 
/// 例外的情况是对3D特效进行了某些预处理，此时加 _E 为附加说明
/// 
/// </summary>
public static class GameEffectID
{
    #region MagicGirl
    /// <summary>
    /// The MagicGirl ids are low numbers, 56 and 57, apart from the 3000 series used below.
    /// </summary>
    public const int PLAYER_SKILL_TRANFER = 56;
    public const int PLAYER_MPCHARGE = 57;
    #endregion

    /// <summary>
    /// 长按后的特效id
    /// </summary>
    public const int COMBO_SKILL = 3001;
    /// <summary>
    /// 胜利特效
    /// </summary>
    public const int VICTORY_EFFECT = 3002;
    /// <summary>
    /// 失败特效
    /// </summary>
    public const int FAILED_EFFECT = 3003;
    /// <summary>
    /// 战斗界面 倒计时
    /// </summary>
    public const int WARNING_EFFECT = 3004;

    /// <summary>
    /// 获取奖励 1
    /// </summary>
    public const int SELECT_ITEM_1 = 3005;

    /// <summary>
    /// 获取奖励 2
    /// </summary>
    public const int SELECT_ITEM_2 = 3006;

    /// <summary>
    /// 金浪石 乐透 - 2个 
    /// </summary>
    public const int STONE_LOTTO_RESULT2 = 3007;
    /// <summary>
    /// 金浪石 乐透 - 3个 
    /// </summary>
    public const int STONE_LOTTO_RESULT3 = 3008;
    /// <summary>
    /// 金浪石 乐透 - 4个 
    /// </summary>
    public const int STONE_LOTTO_RESULT4 = 3009;
    /// <summary>
    /// 金浪石 乐透 - 5个
    /// </summary>
    public const int STONE_LOTTO_RESULT5 = 3010;

    /// <summary>
    /// 打开宝箱
    /// </summary>
    public const int DUNGEON_SCORE_OPENBOX = 3011;

    /// <summary>
    /// mpcharge 完成时爆裂的特效
    /// </summary>
    public const int MPCHARGE_EFFECT1 = 3012;

    /// <summary>
    /// mpcharge 开始时的光圈特效
    /// </summary>
    public const int MPCHARGE_EFFECT2 = 3013;

    /// <summary>
    /// 技能演出中 发光的feverword
    /// </summary>
    public const int FEVER_WORD = 3014;

    /// <summary>
    /// 技能演出中 收集分数的传送带
    /// </summary>
    public const int FEVER_SCORE_BAR = 3015;

    /// <summary>
    /// 技能演出中 收集分数的可能已演出的时间
    /// </summary>
    public const int FEVER_SCORE_STAR = 3016;

    /// <summary>
    /// Stone merge and stone level-up effects.
    /// </summary>
    public const int STONE_MERGER = 3017;
    public const int STONE_LEVELUP = 3018;

    #region PetEffect
    /// <summary>
    /// Pet effects take 3019 to 3023.
    /// </summary>
    public const int PET_RANK_LVUP = 3019;
    public const int PET_ATTR_REFRESH = 3020;
    public const int PET_ATTR_REFRESH_MAX = 3021;
    public const int PET_STONE_FEED = 3022;
    public const int PET_EVOLUTION = 3023;
    #endregion
    /// <summary>
    /// 双倍任务
    /// </summary>
    public const int DOUBLE_QUEST = 3024;
    /// <summary>
    /// 强化成功
    /// </summary>
    public const int ITEM_ENCHANCE_SUCCESS = 3025;
    /// <summary>
    /// 强化成功+3
    /// </summary>
    public const int ITEM_ENCHANCE_SUCCESS_3 = 3026;
    /// <summary>
    /// 强化成功+8
    /// </summary>
    public const int ITEM_ENCHANCE_SUCCESS_8 = 3027;
    /// <summary>
    /// 掉落宝石任务结束
    /// </summary>
    public const int DROPSTONEQUEST_FINISH = 3028;
    /// <summary>
    /// 宝宝可以强化
    /// </summary>
    public const int PET_CAN_STRENGTHEN = 3029;
    /// <summary>
    /// 角色清理
    /// </summary>
    public const int CHACTER_CLEAR = 3030;
    /// <summary>
    /// 宠物训练
    /// </summary>
    public const int PET_TRAINING_1 = 3031;
    /// <summary>
    /// Training stages 2 and 3 follow stage 1 at 3031.
    /// </summary>
    public const int PET_TRAINING_2 = 3032;
    public const int PET_TRAINING_3 = 3033;
    /// <summary>
    /// 宠物Pvp挑战赛阶段1到3
    /// </summary>
    public const int PET_PVP_STARGE1 = 3034;
    public const int PET_PVP_STARGE2 = 3035;
    public const int PET_PVP_STARGE3 = 3036;
    /// <summary>
    /// Win and lose effects for a single stage and for the final are kept apart.
    /// </summary>
    public const int PET_PVP_STAGE_WIN = 3037;
    public const int PET_PVP_STAGE_LOSE = 3038;
    public const int PET_PVP_FINIAL_WIN = 3039;
    public const int PET_PVP_FINIAL_LOSE = 3040;
    /// <summary>
    /// 播放场景中的喷泉特效
    /// </summary>
    public const int SCENE_PERFORM_FOUNTAIN = 3100;
    /// <summary>
    /// 播放场景中宠物融合特效
    /// </summary>
    public const int SCENE_PERFORM_MERGER = 3101;
    /// <summary>
    /// 播放场景中宠物训练特效
    /// </summary>
    public const int SCENE_PERFORM_PETMERGE = 3102;
}
