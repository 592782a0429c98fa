/*
 * Polls every 0.2 seconds until the effect element reports it is loaded. It then builds the real
 * effect object, hangs it under the placeholder's parent, adds "(F)" to its name, calls the
 * optional callback and destroys the placeholder. Init must supply both the element and the
 * placeholder before polling starts.
 */
using UnityEngine;

/// <summary>
/// 本類用來替代即時建立魔法特效,所以主要功能是等待魔法特效被讀取到後,建立魔法特效
/// </summary>
public class M_FakeRecreate : MonoBehaviour
{
	private const float		CHECK_TIME = 0.2f ;
	private IEffectElement	m_pEffectElement;
	private float			m_CheckTime;
	private GameObject		m_GameObject;
	private bool			m_bLoadSuccess;
	private FakeRecreate_Callback m_pCB ;

	public void Init( IEffectElement pEffectElement , GameObject pGameObject )
	{
		Debug.Log("初始特效重建Scripte:");
		m_pEffectElement = pEffectElement;
		m_CheckTime		 = CHECK_TIME;
		m_GameObject	 =	pGameObject ;
		m_bLoadSuccess	 =	false;
		m_pCB			 = null;
	}

	public void SetRecreateCallBack( FakeRecreate_Callback pCB )
	{
		m_pCB = pCB;
	}

	public bool IsLoadSuccess()
	{
		return  m_bLoadSuccess;
	}

	//資源準備好後刪除GameObject，自行成立，讓原場景上的GameObject有連結父子。
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ((m_GameObject == null) || (m_pEffectElement == null) )
			return ;
		m_CheckTime -= Time.deltaTime;
		if ( m_CheckTime > 0.0f)
			return ;

		if ( ! m_pEffectElement.IsLoaded() )
		{
			m_CheckTime = CHECK_TIME;
			return ;
		}

		GameObject pNewGameObj = EffectElementGenerator.CreateEffectGameObject(m_pEffectElement.GetName() , true)  ;
		if (pNewGameObj == null)
		{
			Debug.LogWarning("無法產生[" + m_pEffectElement.GetName() + "]GameObject");
			m_CheckTime = CHECK_TIME;
			return;
		}
		// The new object's own local position is reapplied after reparenting, as an offset from
		// the parent's origin.
		Vector3 OriPos = pNewGameObj.transform.localPosition;
		pNewGameObj.transform.parent = m_GameObject.transform.parent;
		pNewGameObj.transform.localPosition = Vector3.zero;
		pNewGameObj.transform.localPosition += OriPos;
		
		
		Debug.Log("重建特效成功:" + m_pEffectElement.GetName());
		pNewGameObj.gameObject.name += "(F)";
		if (m_pCB != null)
		{
			m_pCB( m_pEffectElement.GetName() , pNewGameObj );
		}
		// Once the placeholder is destroyed, Unity's null comparison makes later Update calls
		// return at the first check.
		Destroy(m_GameObject);
		m_bLoadSuccess = true;


	}
}
