/*
 * Links a chain of sprites with moving effects. For IDs [A, B, C], Init builds one combined bullet
 * effect for each pair (A to B, B to C) and starts it at the reference point on the first sprite
 * of the pair, facing the second. Update then moves each effect toward the same reference point on
 * its target sprite. Sprites are looked up through the static m_GameObjectSystem, which must be
 * set before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlowMagicObject
{
	public GameObject		MagicEffectObj;
	public	float			UpdateTime ;
	public	Vector3			NextPosition;
	public	string			RefPointName;		//此特效在前一個角色身上連結點名稱
}
public class M_FlowMagicEffect : MonoBehaviour
{
	public static GameObjectSystem m_GameObjectSystem; 
	
	List<FlowMagicObject>	m_MagicEffectObjSet = new List<FlowMagicObject>();
	List<int>	m_GameObjIDs ;
	bool		m_CanUpdate ;
	float		m_MoveTime;

	public void Init( List<int> GameObjIDs ,
						List<int> EffectID , 
						float MoveTime )
	{
		m_CanUpdate		=	false;
		DestoryEffect();

		// With fewer than two IDs, m_CanUpdate stays false and Update does nothing.
		if (GameObjIDs.Count < 2)
			return;

		m_GameObjIDs	=	GameObjIDs;

		//建立特效物件
		int EffectCount = GameObjIDs.Count - 1;
		for(int i = 0 ; i < EffectCount ; ++i)
		{
			string RefPointName = string.Empty;
			GameObject MagicEffectObj = C_EffectCreator.CreateBulletEffect(EffectID, ref RefPointName, true);
			if (MagicEffectObj != null)
			{
				FlowMagicObject		TmpFlow = new FlowMagicObject();
				TmpFlow.MagicEffectObj = MagicEffectObj;
				TmpFlow.RefPointName = RefPointName;
				TmpFlow.UpdateTime	 = 0.0f;
				m_MagicEffectObjSet .Add(TmpFlow);
			}
		}
		if (m_MagicEffectObjSet.Count != EffectCount)
		{
			Debug.LogWarning("連線特效錯誤,特效數建立不足");
		}
		if (m_MagicEffectObjSet.Count == 0)
			return;


		//設定特效初始位置跟方向
		EffectCount = System.Math.Min(EffectCount, m_MagicEffectObjSet.Count);
		for(int i = 0 ; i < EffectCount ; ++i )
		{
			Vector3 BonePos = Vector3.zero;
			string RefPointName = m_MagicEffectObjSet[i].RefPointName;
			
			GameObjectSprite FromRole = m_GameObjectSystem.GetGameObjectSpriteByID(GameObjIDs[i]) ;
			GameObjectSprite ToRole   = m_GameObjectSystem.GetGameObjectSpriteByID(GameObjIDs[i+1]) ;

			if (FromRole == null)
			{
				Debug.LogWarning("無法取得GameObjectSprite["+ GameObjIDs[i] +"]");
				continue ;
			}
			if (ToRole == null)
			{
				Debug.LogWarning("無法取得GameObjectSprite["+ GameObjIDs[i+1] +"]");
				continue;
			}

			// If the reference point is missing, the sprite's origin raised by 0.7 units is used.
			if (!FromRole.GetRefPoint_Position(RefPointName , ref BonePos))
			{
				Debug.LogWarning("連線特效無法取得角色的參考點[" + RefPointName + "]");
				GameObject GameObj			= FromRole.GetGameObject();
				BonePos = GameObj.transform.position;
				BonePos.y += 0.7f;
			}
			GameObject FromRoleGo		= FromRole.GetGameObject() ;
			GameObject ToRoleGo			= ToRole.GetGameObject() ;

			Vector3 Dir = ToRoleGo.transform.position - FromRoleGo.transform.position;
			this.m_MagicEffectObjSet[i].MagicEffectObj.transform.position = BonePos;
			this.m_MagicEffectObjSet[i].MagicEffectObj.transform.forward = Dir ;
			this.m_MagicEffectObjSet[i].NextPosition = BonePos;
		}

		
		// Dividing by 1000 puts the value on the same scale as UpdateTime, which adds up
		// Time.deltaTime seconds; e.g. 500 gives 0.5.
		m_MoveTime = MoveTime / 1000.0f;
		m_CanUpdate = true;
	}

	public void DestoryEffect()
	{
		if (m_MagicEffectObjSet != null)
		{
			foreach (FlowMagicObject It in m_MagicEffectObjSet)
			{
				Object.Destroy(It.MagicEffectObj);
			}
			m_MagicEffectObjSet.Clear();
		}
	}
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!m_CanUpdate)
			return;

		float DeltaTime = Time.deltaTime;
		int EffectCount = m_GameObjIDs.Count - 1;
		EffectCount = System.Math.Min(EffectCount, m_MagicEffectObjSet.Count);		
		for (int i = 0; i < EffectCount; ++i)
		{
			m_MagicEffectObjSet[i].UpdateTime += DeltaTime;
			Vector3 NextPosition = m_MagicEffectObjSet[i].NextPosition ;

			GameObjectSprite Sprite = m_GameObjectSystem.GetGameObjectSpriteByID(m_GameObjIDs[i + 1]);
			
			// If the target sprite is gone, the effect heads for the stored NextPosition, which
			// Init set to its start point.
			if( Sprite != null )
			{
				string RefPointName = this.m_MagicEffectObjSet[i].RefPointName ;
				if( !Sprite.GetRefPoint_Position(RefPointName , ref NextPosition ))
				{
					Debug.LogWarning(
						"連線特效無法取得角色的參考點[" + RefPointName + "]"); 

					GameObject GameObj	= Sprite.GetGameObject();
					NextPosition = GameObj.transform.position;
					NextPosition.y += 0.7f;
				}
			}

			Vector3 NowPosition = m_MagicEffectObjSet[i].MagicEffectObj.transform.position;
			// Each frame lerps from the current position with t = elapsed / m_MoveTime, so the
			// effect eases toward a target that may be moving. It lands on the target once elapsed
			// reaches m_MoveTime, since Lerp clamps t to 1.
			Vector3 LerpPos		=	Vector3.Lerp(	NowPosition	, 
													NextPosition , 
													(m_MagicEffectObjSet[i].UpdateTime) / m_MoveTime);
			m_MagicEffectObjSet[i].MagicEffectObj.transform.position	= LerpPos;
		}
	}
}
