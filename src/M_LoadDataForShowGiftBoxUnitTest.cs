/*
 * At scene start, reads the project config and language text, then loads the show gift box
 * database from resources.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class M_LoadDataForShowGiftBoxUnitTest : MonoBehaviour
{
    Project1ConfigReader    m_ConfigReader = null; 


	// Use this for initialization
	void Start ()
    {
        StartCoroutine( InitShowGiftBoxUnitTestData() );

	}
	
    IEnumerator InitShowGiftBoxUnitTestData()
    {
        m_ConfigReader = new Project1ConfigReader();
        m_ConfigReader.ReadConfig();
        GameDataDB.LoadLanguage();
           
        // Waits on the nested coroutine, so this one ends only after the database load finishes.
        yield return StartCoroutine( GameDataDB.LoadShowGiftBoxUnityDBF_FromResource() );
    }

	// Update is called once per frame
	void Update () 
    {

	}
}
