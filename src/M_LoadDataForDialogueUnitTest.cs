/*
 * Loads config, the resource database and the dialogue tables so the dialogue GUI can run alone;
 * UI_Dialogue attaches it when no app instance exists, and Start runs the loading as one
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class M_LoadDataForDialogueUnitTest : MonoBehaviour {

    
#region Private 變數.
    Project1ConfigReader m_ConfigReader;
#endregion

	void Start()
    {
		StartCoroutine(InitDialogueUnitTestData());
	}



    IEnumerator InitDialogueUnitTestData()
    {

        m_ConfigReader = new Project1ConfigReader();
        m_ConfigReader.ReadConfig();
        ResourceMgr.Init();
        ResourceMgr.InitResourceDB_ForUnitTest( ENUM_GameResourceType.NGUI );

        yield return StartCoroutine(GameDataDB.LoadDialogueDBF_FromResource());
    }



	// Update is called once per frame
	void Update()
    {
	}
}
