/*
 * Declares the parameter objects used to create magic objects and the values used to display them.
 * Each S_MagicObjCreateParam subclass constructor runs the base defaults first, then sets its own
 * emType. The Bullet and Ground kinds add Clone overloads that call the base Clone before copying
 * their own fields. The S_MagicObjGraphic family carries positions, directions and shape sizes,
 * and the last classes hold system effects, damage info, an object paired with a distance, and the
 * creator's attributes. Several classes override ToString to build a multi-line dump.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * 技能傷害相關結構
 */

//打出去的魔法的資訊
public class S_MagicObjCreateParam
{
    /// <summary>
    /// Left Null by the base constructor and overwritten by each subclass constructor. Clone never
    /// copies it, so a target keeps its own kind.
    /// </summary>
    public ENUM_MagicObjType emType;
    public int iDamage;         //傷害數值
    public ENUM_DmgType emDmgType;
    public bool bFirstCast;     //代表由Pawn新建的,或是被創建的(連鎖閃電這類會用到)
    public int MagicDBFID;
    public S_WeaponSkill_Tmp pWeaponSkillTmp;   //如果是被武器召喚的,會有這個
    public string EffectID;     //施法的時候,所呈現的Effect.
    public int FollowMagicID;   //要綁定在某個MagicObj身上.如果沒有,則是-1
    public float Start_X;
    public float Start_Z;
    public int DelayCastTime;
    public int IgnoreMagicObjID;   //避免某些遞迴的情況.物件不與此物件碰撞 (因為施放的點的問題.所以這兩個目前只給 子彈用)
    public float AddDmg;//烈焰噴射用 制定一个追加伤害
    public bool bClearEmenyBullet;  //是否在释放技能的时候清理敌人的子弹

    /// <summary>
    /// Runs before every subclass constructor, so all kinds start with these defaults. EffectID,
    /// Start_X and Start_Z are not set here.
    /// </summary>
    public S_MagicObjCreateParam()
    {
        emType = ENUM_MagicObjType.Null;
        iDamage = -999999;
        emDmgType = ENUM_DmgType.HP;
        bFirstCast = true;
        MagicDBFID = -1;
        FollowMagicID = -1;
        DelayCastTime = 0;
        IgnoreMagicObjID = -1;
        AddDmg = 0;
        bClearEmenyBullet = false;
        pWeaponSkillTmp = null;
    }

    /// <summary>
    /// Copies shared fields from source one by one. pWeaponSkillTmp is a reference, so after
    /// copying both params point at the same template object.
    /// </summary>
    public void Clone(S_MagicObjCreateParam source)
    {
        iDamage = source.iDamage;
        emDmgType = source.emDmgType;
        bFirstCast = source.bFirstCast;
        MagicDBFID = source.MagicDBFID;
        pWeaponSkillTmp = source.pWeaponSkillTmp;
        EffectID = source.EffectID;
        Start_X = source.Start_X;
        Start_Z = source.Start_Z;
        DelayCastTime = source.DelayCastTime;
        AddDmg = source.AddDmg;
        IgnoreMagicObjID = source.IgnoreMagicObjID;
        bClearEmenyBullet = source.bClearEmenyBullet;
        pWeaponSkillTmp = source.pWeaponSkillTmp;
    }

    //除錯用
    public override string ToString()
    {
        // Lists only emType, iDamage, bFirstCast, MagicDBFID, EffectID, FollowMagicID and the
        // start coordinates. Subclass dumps wrap this text with their own header and fields.
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("emType:" + emType);
        oStrBuild.Append("\n iDamage:" + iDamage);
        oStrBuild.Append("\n bFirstCast:" + bFirstCast);
        oStrBuild.Append("\n MagicDBFID:" + MagicDBFID);
        oStrBuild.Append("\n EffectID:" + EffectID);
        oStrBuild.Append("\n FollowMagicID:" + FollowMagicID);
        oStrBuild.Append("\n Start_X:" + Start_X);
        oStrBuild.Append("\n Start_Z:" + Start_Z);
        return oStrBuild.ToString();
    }
}

/// <summary>
/// Bullet kind: adds speed, range, spread, turning and piercing values to the shared parameters.
/// </summary>
public class S_MagicObjCreateParam_Bullet : S_MagicObjCreateParam
{
    public int BulletIndex;          //子彈圖示種類的Index :DB欄位的主鍵.

    public float Speed;
    public float MaxDistance;       //同時也指子彈最長存活時間
    public bool TrackBullet;
    public int BulletCounts;        //子彈數量
    public float DiffAngle_Begin;       //多重子彈起始角.
    public float DiffAngle_End;         //多重子彈結束角.
    public int BulletDealyTime;
    public int MultiBulletOrder;    //連射時用來表示這一發是第幾發了

    public float MaxTurnAngle;          //可以轉彎的最大半徑    

    //Shape 相關
    public ENUM_MagicShape Shape;             //MagicObj 是哪一種形狀.
    public float Shape_CollisionSize;           //如果ect Shape_Angle_X...etc , 這邊是在定義 Length.
    public int PunctureRate;                // 穿透率 (穿過敵人) [0,~],表示可以穿過幾個敵人,到下一個彈道傷最小的敵人
    public float Shape_Angle; //扇形用的
    public int PunctureCount;   //当前穿透过的次数,往后每穿透一次,子弹杀伤减弱
    public S_MagicObjCreateParam_Bullet()
    {
        emType = ENUM_MagicObjType.Bullet;
    }

    /// <summary>
    /// An overload, not an override. It runs only when the argument is typed as the bullet class; a
    /// base-typed reference selects the base Clone, which copies just the shared fields.
    /// </summary>
    public void Clone(S_MagicObjCreateParam_Bullet source)
    {
        base.Clone(source);
        BulletIndex = source.BulletIndex;
        Speed = source.Speed;
        MaxDistance = source.MaxDistance;
        TrackBullet = source.TrackBullet;
        BulletCounts = source.BulletCounts;
        DiffAngle_Begin = source.DiffAngle_Begin;
        DiffAngle_End = source.DiffAngle_End;
        BulletDealyTime = source.BulletDealyTime;
        MaxTurnAngle = source.MaxTurnAngle;
        Shape = source.Shape;
        Shape_CollisionSize = source.Shape_CollisionSize;
        Shape_Angle = source.Shape_Angle;
        PunctureRate = source.PunctureRate;
        PunctureCount = source.PunctureCount;
    }

    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjCreateParam_Bullet");
        // The output reads header, then the base dump, then the bullet fields.
        oStrBuild.Append("\n " + base.ToString());
        oStrBuild.Append("\n Bullet.BulletIndex:" + BulletIndex);
        oStrBuild.Append("\n Bullet.Speed:" + Speed);
        oStrBuild.Append("\n Bullet.MaxDistance:" + MaxDistance);
        oStrBuild.Append("\n Bullet.TrackBullet:" + TrackBullet);
        oStrBuild.Append("\n Bullet.BulletCounts:" + BulletCounts);
        oStrBuild.Append("\n Bullet.DiffAngle_Begin:" + DiffAngle_Begin);
        oStrBuild.Append("\n Bullet.DiffAngle_End:" + DiffAngle_End);
        oStrBuild.Append("\n Bullet.MaxTurnAngle:" + MaxTurnAngle);
        oStrBuild.Append("\n Bullet.Shape:" + Shape);
        oStrBuild.Append("\n Bullet.Shape_CollisionSize:" + Shape_CollisionSize);
        oStrBuild.Append("\n Bullet.Shape_Angle:" + Shape_Angle);
        oStrBuild.Append("\n Bullet.PunctureRate:" + PunctureRate);
        oStrBuild.Append("\n Bullet.PunctureCount:" + PunctureCount);
        return oStrBuild.ToString();
    }
}

//Laser 分為扇形雷射光/連續雷射光/攻擊範圍線
// Laser 有自己塞入的參數，因為有Laser 有不同
//雷射(攻擊範圍線放在做附近    // Laser :: FromSomewhere To RayPosition ( range default = Distance )         
public class S_Laser_Fan_Param
{
    public float ViewAngle;          //2個參數不同地方在這,fan是扇形,而Range是長條型. ( Shape ) 
}

public class S_Laser_Line_Param
{
    public float Width;
}

public class S_Laser_Chain_Param
{
    public float Width;
    public float NodeDistance;
}

/// <summary>
/// Laser kind. It has no Clone overload, so Clone copies only the shared fields, and the target's
/// FanParam, LineParam and ChainParam stay as they were.
/// </summary>
public class S_MagicObjCreateParam_Laser : S_MagicObjCreateParam
{

    public float FarDistance;
    public int AttackInterval;          //攻击间隔时间，多久刷新一次伤害目标
    public int MaxAttackCount;          //最多攻击几次
    public ENUM_LaserShape Shape;              //MagicObj 是哪一種形狀.
    /// <summary>
    /// The three shape parameter objects start null, because the constructor creates none of them.
    /// </summary>
    public S_Laser_Fan_Param FanParam;
    public S_Laser_Line_Param LineParam;
    public S_Laser_Chain_Param ChainParam;
    public S_MagicObjCreateParam_Laser()
    {
        emType = ENUM_MagicObjType.Laser;

    }

    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjCreateParam_Laser");
        oStrBuild.Append("\n " + base.ToString());
        oStrBuild.Append("\n Laser.FarDistance:" + FarDistance);
        oStrBuild.Append("\n Laser.AttackInterval:" + AttackInterval);
        oStrBuild.Append("\n Laser.MaxAttackCount:" + MaxAttackCount);
        oStrBuild.Append("\n Laser.Shape:" + Shape);
        // Only the fan parameters are dumped, and only when present, so a null FanParam does not
        // throw here.
        if (FanParam != null)
            oStrBuild.Append("\n Laser.FanParam.ViewAngle:" + FanParam.ViewAngle);
        return oStrBuild.ToString();
    }
}

/// <summary>
/// Explode kind: like Laser, it relies on the base Clone alone, so its ring and timing values are
/// not copied.
/// </summary>
public class S_MagicObjCreateParam_Explode : S_MagicObjCreateParam
{
    //外发型爆炸!来源为单点
    public float RingSpeed;
    public float RingSize;
    public float MaxDistance;
    public int DelayTime;

    public S_MagicObjCreateParam_Explode()
    {
        emType = ENUM_MagicObjType.Explode;
    }

    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjCreateParam_Explore");
        oStrBuild.Append("\n " + base.ToString());
        oStrBuild.Append("\n Explore.RingSpeed:" + RingSpeed);
        oStrBuild.Append("\n Explore.RingSize:" + RingSize);
        oStrBuild.Append("\n Explore.MaxDistance:" + MaxDistance);
        oStrBuild.Append("\n Explore.DelayTime:" + DelayTime);
        return oStrBuild.ToString();
    }
}

//地図型魔法
public class S_MagicObjCreateParam_Ground : S_MagicObjCreateParam
{
    public ENUM_MagicShape emMagicShapeType;
    public int FollowMagicObj;      //這個技能要跟隨在自己還是對方之類的. ==> 其他Obj走到他是否會有對方影響傷害.
    public float FromPos_x, FromPos_z;     //魔法絕不會打到來源身上,如果尚未設定 MagicObj的起始點,則以角色的X來定
    public float Length_x, Length_z;
    public float Radius;            //如果是扇型,則代表扇型半徑
    public int MaxTime;
    public int AttackInterval;
    public int AttackCount;     //會射幾次,如果為 1 則為面型傷害魔法.
    public bool bPartical;
    /// <summary>
    /// Ground kind: it starts with FollowMagicObj at -1 in addition to the base defaults.
    /// </summary>
    public S_MagicObjCreateParam_Ground()
    {
        emType = ENUM_MagicObjType.Ground;
        FollowMagicObj = -1;
    }
    /// <summary>
    /// Follows the same overload rule as the bullet Clone. This version runs only for a
    /// Ground-typed argument and copies every Ground field after the base ones.
    /// </summary>
    public void Clone(S_MagicObjCreateParam_Ground source)
    {
        base.Clone(source);
        emMagicShapeType = source.emMagicShapeType;
        FollowMagicObj = source.FollowMagicObj;
        FromPos_x = source.FromPos_x;
        FromPos_z = source.FromPos_z;
        Length_x = source.Length_x;
        Length_z = source.Length_z;
        Radius = source.Radius;
        MaxTime = source.MaxTime;
        AttackInterval = source.AttackInterval;
        AttackCount = source.AttackCount;
        bPartical = source.bPartical;
    }
    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjCreateParam_Ground");
        oStrBuild.Append("\n " + base.ToString());
        oStrBuild.Append("\n FollowMagicObj:" + FollowMagicObj);
        oStrBuild.Append("\n FromPos_x:" + FromPos_x);
        oStrBuild.Append("\n FromPos_z:" + FromPos_z);
        oStrBuild.Append("\n emMagicShapeType:" + emMagicShapeType);
        oStrBuild.Append("\n Length_x:" + Length_x);
        oStrBuild.Append("\n Length_z:" + Length_z);
        oStrBuild.Append("\n Radius:" + Radius);
        oStrBuild.Append("\n MaxTime:" + MaxTime);
        oStrBuild.Append("\n AttackInterval:" + AttackInterval);
        oStrBuild.Append("\n AttackCount:" + AttackCount);
        return oStrBuild.ToString();
    }
}

/// <summary>
/// Combat kind: it has no Clone overload or ToString of its own, so its dump shows only the base
/// fields and Length, ViewAngle, MaxTime and DelayTime are not printed.
/// </summary>
public class S_MagicObjCreateParam_Combat : S_MagicObjCreateParam
{
    public float Length;
    public float ViewAngle;
    public int MaxTime;             //这个造成伤害的判定在这段时间内会不断刷新,以确定是否真的砍到了
    public int DelayTime;           //攻击延后时间
    public S_MagicObjCreateParam_Combat()
    {
        emType = ENUM_MagicObjType.Combat;
    }
}

//屏障型魔法
public class S_MagicObjCreateParam_Shell : S_MagicObjCreateParam
{
    public int BuffDBFID;       //為了解決編輯器的問題.用左邊這個數值,之後在程式改為BuffDBFID.

    public float CollisionRadius;   //判定圈的模型半徑 為0則表示默認屏障則為0.5.

    public int MaxTime;
    public int AttackInterval;  //是否需要攻擊.如果時間-1就代表不需攻擊.0則即時擊中. 10則表每10個frame打一次. (0.16 sec/ frame)

    public int MappingLv;   //啟用裝備對應的等級,如果沒有optional的param數值預帶0

    public ENUM_MagicShellType emShellType;
    public int ShellValue;      //依Type而定.

    public int ReturnMagicObjID;                //反彈/吸收的傷害傳到下一個MagicObj身上.

    /// <summary>
    /// BuffDBFID, ReturnMagicObjID and MappingLv get explicit starting values. CollisionRadius,
    /// MaxTime, AttackInterval and ShellValue start at 0.
    /// </summary>
    public S_MagicObjCreateParam_Shell()
    {
        emType = ENUM_MagicObjType.Shell;
        BuffDBFID = 0;
        ReturnMagicObjID = -1;
        MappingLv = 0;
    }

    /// <summary>
    /// 除錯用
    /// </summary>
    public override string ToString()
    {
        // Unlike the other kinds, this dump leaves out the base fields and lists only shell
        // values.
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjCreateParam_Shell:");
        oStrBuild.Append("\n BuffDBFID:" + this.BuffDBFID);
        oStrBuild.Append("\n CollisionRadius:" + this.CollisionRadius);
        oStrBuild.Append("\n MaxTime:" + this.MaxTime);
        oStrBuild.Append("\n AttackInterval:" + this.AttackInterval);
        oStrBuild.Append("\n emShellType:" + this.emShellType);
        oStrBuild.Append("\n ShellValue:" + this.ShellValue);
        return oStrBuild.ToString();
    }
}

//角色型魔法(單純為了MagicObj的統一性而存在)
public class S_MagicObjCreateParam_Role : S_MagicObjCreateParam
{
    /// <summary>
    /// The Role kind inherits Clone and ToString from the base, so RoleDBFID and CollisionSize are
    /// neither copied nor printed.
    /// </summary>
    public int RoleDBFID;
    public float CollisionSize;     //如果要專用子彈大小.

    public S_MagicObjCreateParam_Role()
    {
        emType = ENUM_MagicObjType.Role;
    }
}

//-------------------------

public class S_MagicObjGraphic
{
    //顯示用 MagicObj參數 (在 C_MagicObj中獲得)
    public ENUM_MagicObjType emType;

    /// <summary>
    /// Subclasses of this display class add shape-specific values but do not override ToString, so
    /// their dumps show only these base fields.
    /// </summary>
    public int MagicObjID;          //自己
    public int CreatorMagicObjID;   //上一代創建我的MagicObj  ,以作為傷害顯示連帶之用.
    public int FirstCast;
    public int DBFID;               //DB中的Index 編號

    public float CollisionRadius;   //碰撞半徑

    public Vector3 Position;        //吸收來的是創建時的位置,其他飛的東西更新位置
    public Vector3 Direction;
    public float Speed;             //移動速度

    public string EffectID;         //FB.cs中要呈現的特效
    public S_MagicObjGraphic()
    {
    }

    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObjGraphic:");
        oStrBuild.Append("\n emType:" + this.emType);
        oStrBuild.Append("\n MagicObjID:" + this.MagicObjID);
        oStrBuild.Append("\n CreatorMagicObjID:" + this.CreatorMagicObjID);
        oStrBuild.Append("\n FirstCast:" + this.FirstCast);
        oStrBuild.Append("\n DBFID:" + this.DBFID);
        oStrBuild.Append("\n CollisionRadius:" + this.CollisionRadius);
        oStrBuild.Append("\n Position:" + this.Position);
        oStrBuild.Append("\n Direction:" + this.Direction);
        oStrBuild.Append("\n Speed:" + this.Speed);
        oStrBuild.Append("\n EffectID:" + this.EffectID);
        return oStrBuild.ToString();
    }


}

//顯示用 Bullet參數 (from C_MagicObj)
public class S_MagicObjGraphic_Bullet : S_MagicObjGraphic
{
    public ENUM_MagicShape emMagicShape;
    public float Shape_Angle;
    public int BulletIndex;

    public S_MagicObjGraphic_Bullet()
    {
    }
}

//顯示用 Laser 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Laser : S_MagicObjGraphic
{
    public ENUM_LaserShape LaserShape;
    public float ViewAngle;
    public float FarDistance;
    public float LineWidth;
    public float ChainWidth;

    public S_MagicObjGraphic_Laser()
    {

    }
}

//顯示用 Explode 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Explode : S_MagicObjGraphic
{
    public float AttackZoneSpeed;   //爆炸魔法 爆炸波及範圍的擴散速度
    public float RingSize;          //攻击范围半径

    public S_MagicObjGraphic_Explode()
    {
    }
}

//顯示用 Ground 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Ground : S_MagicObjGraphic
{
    public int FollowMagicObj;  //附加上的對象.Pawn or 魔法( -1 = 附加上 Pawn )
    public Vector3 FromPosition;
    public ENUM_MagicShape emMagicShape;
    public int MaxTime;
    public float Length_x;
    public float Length_z;
    public float Radius;
    public S_MagicObjGraphic_Ground()
    {
    }

}

//顯示用 Combat 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Combat : S_MagicObjGraphic
{
    public float ViewAngle;
    public float Length;

    public S_MagicObjGraphic_Combat()
    {
    }
}

//顯示用 Shell 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Shell : S_MagicObjGraphic
{
    public int BuffDBFID;
    public int MaxTime;

    public S_MagicObjGraphic_Shell()
    {
    }
}

//顯示用 Role 參數 (from C_MagicObj)
public class S_MagicObjGraphic_Role : S_MagicObjGraphic
{
    public int GameObjID;
    public int HP;
    public S_MagicObjGraphic_Role()
    {
    }
}




/*
 * 系統顯示用
 */


//傳到UDP的Effect
public class S_MagicSys_Effect
{
    /// <summary>
    /// The constructor sets only this type, so MagicIDs starts null.
    /// </summary>
    public ENUM_MagicSysEffect emMagicSysEffect;        //使用系統的特效(作用力吹開 / 凍結 / 強制邏緝)
    public int iValue;         //依Type而定.
    public float dValue;        //依Type而定.
    public List<S_Effect_CastMagic> MagicIDs;      //依Type而定.

    public S_MagicSys_Effect()
    {
        emMagicSysEffect = ENUM_MagicSysEffect.NULL;
    }

    /// <summary>
    /// Clears the type and both values but leaves MagicIDs as it is.
    /// </summary>
    public void Reset()
    {
        emMagicSysEffect = ENUM_MagicSysEffect.NULL;
        iValue = 0;
        dValue = 0.0f;
    }
}

public class S_MagicSys_DmgInfo
{
    public ENUM_DmgType emDmgType;
    public int iDamage;         //傷害數值

    public S_MagicSys_DmgInfo()
    {

    }

    /// <summary>
    /// Restores the HP damage type with 0 damage. The constructor sets neither field.
    /// </summary>
    public void Reset()
    {
        emDmgType = ENUM_DmgType.HP;
        iDamage = 0;
    }
}

/// <summary>
/// Pairs a magic object with a distance held as a double. The constructor sets them to null and 0.
/// </summary>
public class S_MagicObj_Distance
{
    public C_MagicObj pMagicObj;
    public System.Double Distance;

    public S_MagicObj_Distance()
    {
        pMagicObj = null;
        Distance = 0;
    }
}

/// <summary>
/// 用于缓存创建子弹的时候创建者的属性
/// </summary>
public class S_MagicObj_CreatorAttr
{
    public int GameObjID;       //是哪个角色创建的
    public int Lv;              //其角色等级是多少
    /// <summary>
    /// Created with each instance, so it is non-null unless replaced. ToString prints it through
    /// its own ToString.
    /// </summary>
    public S_RoleAttr_Finial sRoleAttrFinial = new S_RoleAttr_Finial();

    public override string ToString()
    {
        System.Text.StringBuilder oStrBuild = new System.Text.StringBuilder("S_MagicObj_CreatorAttr:");
        oStrBuild.Append("\n GameObjID:" + this.GameObjID);
        oStrBuild.Append("\n Lv:" + this.Lv);
        oStrBuild.Append("\n sRoleAttrFinial:" + this.sRoleAttrFinial);
        return oStrBuild.ToString();
    }
}
