using UnityEngine;

/// <summary>
/// 物件類型
/// </summary>
public enum ENUM_MagicObjType
{

	/// <summary> 無類型 </summary>
	Null =0,
	/// <summary> 單發子彈類型 </summary>
	Bullet =1,
	/// <summary> 連續式雷射類型 </summary>
	Laser=2,
	/// <summary> 爆炸    </summary>
	Explode=3,
	
	Ground = 4,
    /// <summary> 連段式    </summary>
    Combat=5,

    //產生方式，參見:ENUM_MagicShellType
    //客戶端解讀方式，參見 MagicShowDataClientSync

    Shell=6,


	/// <summary> 角色 </summary>
    Role =200,
	/// <summary>
	/// Max is one past Role (200), not a count of members. Values 7 to 199 are unused.
	/// </summary>
	ENUM_MagicObjType_Max=201,
}



public enum ENUM_MagicShape
{
    /// <summary> 沒設定物理伐準,只是遠距離來回探測地面宣告寶物點. </summary>
    NULL = 0,
    /// <summary> 扇型(京型地區) </summary>
    Fan = 1,
    /// <summary> 長方形(方地地區) </summary>
    Box = 2,
    /// <summary> 圓形(E型地圖) </summary>
    Circle =3,
    /// <summary> 直線 </summary>
    Line = 4,
}

/// <summary> 光束形狀 </summary>
public enum ENUM_LaserShape
{
    /// <summary>
    /// Only Null is explicit. Fan, Line and Chain take 1, 2 and 3 from their order.
    /// </summary>
    Null=0,
    /// <summary> 扇狀 </summary>
    Fan,
    /// <summary> 直線 </summary>
    Line,
    /// <summary> 連鎖 </summary>
    Chain
}

/// <summary>
/// 2維動畫列表
/// </summary>
public enum ENUM_MagicEffect2D
{
	/// <summary> 會心一擊 </summary>
	Critical=0,
	/// <summary> 閃躲 </summary>
	Dodge=1,
}

/// <summary>
/// Null is 0, so an unset field holds Null.
/// </summary>
public enum ENUM_MagicShellType
{
    //客戶端解讀方式: MagicShowDataClientSync.MagicClient_ClientSyncInfo_AddBullet
    Null = 0,


    /// <summary> 攻擊判定 </summary>
    Damage = 1,

    /// <summary> buff設定 </summary>
    Buff = 2,

    /// <summary> 施放魔法 </summary>
    CastMagic = 3,

}




/// <summary>
/// 動說道具演出
/// </summary>
public enum ENUM_MagicSysEffect
{
    /// <summary>
    /// NULL is 0, so an unset field holds NULL.
    /// </summary>
    NULL = 0,
    /// <summary> buff設定 </summary>
    CastMagic = 1,
    /// <summary> 擊退 </summary>
    HitBack = 2,
}
