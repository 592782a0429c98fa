/*
 * Debug component that, in Init, looks up a magic object by ID through the app's ClientMagicSys
 * and keeps the object and its creation parameters in public fields for inspection.
 */
using UnityEngine;

public class M_MagicObj_DebugInfo : MonoBehaviour
{
    public int m_MagicObjID;

    public C_MagicObj       m_pMagicObj;
    public S_WeaponSkill_Tmp m_SkillTmp;
    public S_MagicObjCreateParam m_CreateParam;
	// Use this for initialization
    public void Init( int MagicObjID )
    {
        m_MagicObjID = MagicObjID;
        m_pMagicObj = Project1App.instance.ClientMagicSys.GetMagicObj( MagicObjID );
        m_CreateParam = m_pMagicObj.GetCreateParam();
    }
	void Start () 
    {
	
	}

	// Update is called once per frame
	void Update () 
    {
    
	}
}
