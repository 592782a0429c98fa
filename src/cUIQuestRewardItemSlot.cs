/*
 * Shows one reward in a quest reward slot: Init finds the Icon sprite and the NumberLabel label
 * under the root object, and ShowGift then sets the sprite by gift type and the label by count.
 * Init must run before ShowGift, since its lookups fill the fields that ShowGift uses.
 */
using GameFramework;
using UnityEngine;

public class cUIQuestRewardItemSlot : cUISlotBase
{

    NGUISprite m_icon;
    NGUILabel m_numberLabel;
    public override void Init(GameObject pRootObj, int SlotPos)
    {
        m_RootGameObj = pRootObj;
        m_icon = m_RootGameObj.GetChild<NGUISprite>("Icon");
        m_numberLabel = m_RootGameObj.GetChild<NGUILabel>("NumberLabel");
    }

    int m_number = 0;
    public void ShowGift(S_GiftBoxData gift)
    {
        ShowIcon(gift.emGiftType);
        ShowNumber(gift.Count);
    }

    void ShowIcon(ENUM_GiftType type)
    {
        // Each listed type maps to a fixed sprite name, and NULL clears the sprite; any other type
        // leaves the previous sprite in place.
        switch (type)
        {
            case ENUM_GiftType.NULL:
                m_icon.SetSpriteName(string.Empty);
                break;
            case ENUM_GiftType.Money1:
                m_icon.SetSpriteName("quest_reward_itemmallmoney");
                break;
            case ENUM_GiftType.Money2:
                m_icon.SetSpriteName("quest_reward_money");
                break;
            case ENUM_GiftType.AP:
                m_icon.SetSpriteName("quest_Icon_18");
                break;
            case ENUM_GiftType.Exp:  
                m_icon.SetSpriteName("quest_reward_exp");
                break;
            case ENUM_GiftType.Item:
                m_icon.SetSpriteName("quest_reward_item");
                break;
            case ENUM_GiftType.WeaponCard:
                m_icon.SetSpriteName("quest_reward_stone");
                break;
            case ENUM_GiftType.Fame:
                m_icon.SetSpriteName("quest_Icon_19");
                break;
            case ENUM_GiftType.Pet:
                m_icon.SetSpriteName("quest_Icon_9");
                break;
            default:
                break;
        }
    }

    void ShowNumber(int number)
    {
        m_number = number;
        // A count of 5 shows as x5; the label is always set, even for NULL gifts.
        m_numberLabel.Text = string.Format("x{0}", number);
    }
}
