/*
 * Holds one dungeon drop record: a GUID plus one integer per weapon and armor category. ParseJson
 * only checks that Record is this type and assigns nothing itself.
 */
using UnityEngine;

public class S_DungeonDropItem_Tmp : I_BaseDBF
{
    public int GUID;//編號
    public int DropWeapon_LightBow;//弓
    public int DropWeapon_HeaveBow;//十字弓
    public int DropWeapon_LightStaff;//魔杖
    public int DropWeapon_HeaveStaff;//杖
    public int DropArmor_Head;//頭
    public int DropArmor_Clothes;//洋服
    public int DropArmor_Gloves;//手套
    public int DropArmor_Pants;//褲子
    public int DropArmor_Shoes;//鞋子
    public int DropArmor_Necklace;//項鍊
    public int DropArmor_Belt;//皮帶

    public S_DungeonDropItem_Tmp()
    {
    }

    public int GetGUID()
    {
        return GUID;
    }

    public void ParseJson(string JsonString, I_BaseDBF Record)
    {
        if (!(Record is S_DungeonDropItem_Tmp))
        {
            return;
        }
        
    }
}
