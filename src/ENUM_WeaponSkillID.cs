/// <summary>
/// Numbers the adjustable properties of weapon skills, one block per hundred for each category:
/// common, bullet, laser, explode, ground, particle, buff, summon, restore and combat. Each block
/// opens with a _Min entry at its hundred and closes with a _Max entry one past its last real
/// property, so a value v belongs to a block when Min &lt; v &lt; Max. The closing Max, 907, is
/// Combat_Max plus one and sits above every other entry.
/// </summary>
public enum ENUM_WeaponSkillID
{
	/// <summary>
	/// Common_Min is 0, the value default(ENUM_WeaponSkillID) takes, so an unset field reads as
	/// this sentinel rather than as a real property.
	/// </summary>
	Common_Min                       = 0 ,
	Common_HitBackDistance           = 1 ,
	Common_HitBackRate               = 2 ,
	Common_ClearEmenyBullet          = 3 ,
	Common_Max                       = 4 ,
	//魔法子弹
	Bullet_Min                       = 100 ,
	Bullet_Dmg                       = 101 ,
	Bullet_Freq                      = 102 ,
	Bullet_Speed                     = 103 ,
	Bullet_Distance                  = 104 ,
	Bullet_TrackBullet               = 105 ,
	Bullet_Count                     = 106 ,
	Bullet_Angle_Begin               = 107 ,
	Bullet_Angle_End                 = 108 ,
	Bullet_DelayTime                 = 109 ,
	Bullet_MultiBulletOrder          = 110 ,
	Bullet_ShutTimes                 = 111 ,
	Bullet_ShutTimesInterval         = 112 ,
	Bullet_Shape                     = 113 ,
	Bullte_Shape_Size                = 114 ,
	Bullet_Shape_Angle               = 115 ,
	Bullet_PunctureRate              = 116 ,
	Bullet_PunctureCount             = 117 ,
	Bullet_Track_Angle               = 118 ,
	/// <summary>
	/// Bullet_Max is 119, one past Bullet_Track_Angle at 118, so the test Bullet_Min &lt; v &lt;
	/// Bullet_Max accepts 101 through 118.
	/// </summary>
	Bullet_Max                       = 119 ,
	//魔法激光
	Laser_Min                        = 200 ,
	Laser_Dmg                        = 201 ,
	Laser_Freq                       = 202 ,
	Laser_Distance                   = 203 ,//攻击范围 -1代表全屏
	Laser_AttackCount                = 204 ,//数量
	Laser_Shape						 = 205 ,//激光形状
	Laser_Shape_Fan_Angle            = 206 ,
	Laser_Shape_Line_Width           = 207 ,
	Laser_Shape_Chain_Width          = 208 ,
	Laser_Shape_Chain_NextTargetDistance = 209,
	Laser_NpcCastTime                = 210 ,
	Laser_Max                        = 211 ,
	//魔法爆炸
	Explode_Min                      = 300 ,
	Explode_Dmg                      = 301 ,
	Explode_Distance                 = 302 ,
	Explode_DelayTime                = 303 ,
	Explode_Max                      = 304 ,
	//魔法圈
	Ground_Min                       = 400 ,
	Ground_Dmg                       = 401 ,
	Ground_Freq                      = 402 ,
	Ground_MaxTime                   = 403 ,
	Ground_AttackCount               = 404 ,
	Ground_Shape                     = 405 ,
	Ground_Shape_Circle_Radius       = 406 ,
	Ground_Shape_Box_LengithX        = 407 ,
	Ground_Shape_Box_LengithZ        = 408 ,
	Ground_Max                       = 409 ,
	//粒子武器
	Particle_Min                     = 500 ,
	Particle_Dmg                     = 501 ,
	Particle_Count                   = 502 ,
	Particle_Distance                = 503 ,
	Particle_Raduis                  = 504 ,
	Particle_Freq                    = 505 ,
	Particle_MaxTime                 = 506 ,
	Particle_AttackCount             = 507 ,
	Particle_Max                     = 508 ,
	//增益
	Buff_Min                         = 600 ,
	Buff_BuffID                      = 601 ,
	/// <summary>
	/// Buff holds a single property: only 601 lies strictly between Buff_Min 600 and Buff_Max 602.
	/// </summary>
	Buff_Max                         = 602 ,
	//召唤
	Summon_Min                       = 700 ,
	Summon_ID                        = 701 ,
	Summon_Count                     = 702 ,
	Summon_MaxCount                  = 703 ,
	Summon_Max                       = 704 ,
	//回复
	Restore_Min                      = 800 ,
	Restore_HP                       = 801 ,
	Restore_MP                       = 802 ,
	Restore_Max                      = 803 ,
	//近战
	Combat_Min                       = 900 ,
	Combat_Dmg                       = 901 ,
	Combat_Angle                     = 902 ,
	Combat_Length                    = 903 ,
	Combat_MaxTime                   = 904 ,
	Combat_DelayTime                 = 905 ,
	Combat_Max                       = 906 ,	
	
	Max								 = 907 
}
