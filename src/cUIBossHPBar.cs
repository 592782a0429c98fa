/*
 * Shows health bars and names for up to two tracked targets, a boss or PVP heroes, on a preloaded
 * UI root. Init binds two slots to the "BossHP1" and "BossHP2" children and must run before either
 * setter, since both setters index the slot list. The setters only store object IDs and clear each
 * slot's setup flag. Update, called every frame, does the real work: it looks each ID up in the
 * magic system, hides slots with no ID or no live object, sets up the bar and name once, then
 * animates HP changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameFramework;

public class cUIBossHPBar
{
	/// <summary>
	/// Per-slot UI handles plus the tracked object ID; an ID of -1 means the slot is unused and
	/// hidden.
	/// </summary>
	public class BossHPSlot
	{
		public GameObject m_RootGameObject;                 
		public NGUILabel m_BossNameLab;
		/// <summary>
		/// False until Update has set the bar's range and name for the current ID; clearing it
		/// makes the next Update redo that setup.
		/// </summary>
		public bool m_bSetBoss;
		public NGUIProgressBar m_BossHPPrg;
		public int m_BossGameObjID = -1;
	}
	
	private List< BossHPSlot > m_BossHPSlot = new List<BossHPSlot>();
	private GameObject m_BaseGUI;

	public void Init( GameObject RootGameObj )
	{
		m_BaseGUI = RootGameObj;
        for (int i = 1; i <= 2; ++i)
		{
			GameObject Obj=NGUICustomTools.GetGameObject(m_BaseGUI,"BossHP"+i,true);
			BossHPSlot Slot=new BossHPSlot();
			Slot.m_BossHPPrg=NGUICustomTools.GetChild<NGUIProgressBar>(Obj,"BossHPProgressBar");
			Slot.m_BossNameLab=NGUICustomTools.GetChild<NGUILabel>(Obj,"BossNameLab");
			Slot.m_RootGameObject=Obj;
			Slot.m_bSetBoss= false;
			Slot.m_BossGameObjID=-1;
			m_BossHPSlot.Add(Slot);		
		}
	
	}
	
	// 釋放，進入關卡時沒有載入將釋放
	public void Release()
	{
		// After this the slot list is empty, so the setters would index past its end until Init
		// runs again.
		m_BossHPSlot.Clear();
		m_BaseGUI=null;
	}

    // 設定Boss的物件編號
	public void SetBossGameObjID( int BossGameObjID )
	{
		// Boss mode uses only the first slot and empties the second.
		m_BossHPSlot[0].m_BossGameObjID = BossGameObjID;
		m_BossHPSlot[0].m_bSetBoss = false;
		m_BossHPSlot[1].m_BossGameObjID = -1;
		m_BossHPSlot[1].m_bSetBoss = false;
	}

    // 設定PVP的物件編號
	public void SetPVPTargetHeroGameObjID( List<int> HeroGameObjID )
	{
		if( HeroGameObjID.Count != m_BossHPSlot.Count )
		{
			Debug.LogWarning("SetPVPTargetHeroGameObjID:BossHPSlotCount[" + m_BossHPSlot.Count + "]跟HeroGameObjIDCount" +
                             "[" + HeroGameObjID.Count + "]不一致");
		}
		// A length mismatch is only logged; extra IDs are ignored and slots beyond the list keep
		// their old IDs.
		int iMaxCount = Mathf.Min( HeroGameObjID.Count , m_BossHPSlot.Count );
		for( int i = 0 ; i < iMaxCount ; i++ )
		{
			m_BossHPSlot[i].m_BossGameObjID = HeroGameObjID[i];
			m_BossHPSlot[i].m_bSetBoss = false;
		}
	
	}
	
	// 更新
	public void Update()
	{
		foreach( BossHPSlot pBossHPSlot in m_BossHPSlot )
		{
			if( pBossHPSlot.m_BossGameObjID == -1 )
			{
				pBossHPSlot.m_BossHPPrg.SetVisible(false);
				pBossHPSlot.m_BossNameLab.SetVisible(false);
			}
			else
			{
				C_GameObjData pGameObjData =Project1App.instance.ClientMagicSys.GetRoleExByGameObjID( pBossHPSlot.m_BossGameObjID );
				if( pGameObjData == null )
				{
					pBossHPSlot.m_BossHPPrg.SetVisible(false);
					pBossHPSlot.m_BossNameLab.SetVisible(false);
				}
				else
				{
					// One-time setup per ID: for example MaxHP 5000 and HP 3200 gives a range of 1
					// to 5000 with the bar placed at 3200 without animation.
					if( pBossHPSlot.m_bSetBoss == false )
					{
						pBossHPSlot.m_bSetBoss = true;
						pBossHPSlot.m_BossHPPrg.SetVisible(true);
						pBossHPSlot.m_BossNameLab.SetVisible(true);
						int MaxHP = pGameObjData.GetRoleAttr_IntValue( ENUM_RoleAttr.MaxHP );
						pBossHPSlot.m_BossHPPrg.SetRange( 1 , MaxHP );
						pBossHPSlot.m_BossHPPrg.SetValue(pGameObjData.GetHP(),false);
						// Mobs take their name from the mob table, falling back to a fixed label
						// when the template is missing; PVP heroes use the hero table; any other
						// type gets a fixed placeholder text.
						switch( pGameObjData.GetObjectType() )
						{
							case ENUM_ObjectType.Mob:
								S_Mob_Tmp pMobTmp = GameDataDB.MobDB.GetData( pGameObjData.GetRoleTmpelateID() );
								if( pMobTmp != null )
								{
									pBossHPSlot.m_BossNameLab.Text =pMobTmp.Name;
								}
								else
								{
									pBossHPSlot.m_BossNameLab.Text = "關卡小王";
								}
							break;
							case ENUM_ObjectType.PVPTargetHero:
							 	pBossHPSlot.m_BossNameLab.Text = S_Hero_Tmp.GetHeroName( pGameObjData.GetRoleTmpelateID() );
							break;
							default:
								pBossHPSlot.m_BossNameLab.Text = "沒有辦法取得名稱";
							break;
						}
						
				
					}
					// Later HP changes go through the animated setter, and only when the value
					// actually differs from what the bar shows.
					if (pGameObjData.GetHP() != pBossHPSlot.m_BossHPPrg.GetValue())
					{
						pBossHPSlot.m_BossHPPrg.SetValue_WithEffect(pGameObjData.GetHP());
					}
					pBossHPSlot.m_BossHPPrg.Update();
				}
			}
		}
	}
}
