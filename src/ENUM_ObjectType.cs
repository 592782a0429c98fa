using UnityEngine;

//MessageInfo, _TelvaroRC2.Develop與Server運作關聯.客戶端以外項目請勿使用,會引發破壞現象.
public enum ENUM_ObjectType
{
	///MessageInfo, 無指定
	NULL = 0,
	///MessageInfo, 玩家
	Player = 1,
	///MessageInfo, 玩家專屬NPC,看不到,主要 
	NPC = 2,
	///MessageInfo, 怪物
	Mob = 3,
	///MessageInfo, 寵物
	Pet = 4,
    ///MessageInfo, 寵物 在對戰用
    PetPVP =5,
	///MessageInfo, PVP英雄
	PVPTargetHero = 6,
	///MessageInfo, PVP寵物
	PVPTargetPet = 7,
	///MessageInfo, 好友寵物
	FriendPet=8,
	///MessageInfo, 棋盤 示範寶物用，與其他物件SERVER互不承認
    Chessman = 9,
	///MessageInfo, Count
    Max=10,
}
