/*
 * Starts scene loads by name from a coroutine, either replacing the current scene or adding to it;
 * each coroutine calls the Unity load and then yields one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public  class M_LoadScene : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        
	}

    public void LoadLevel(string SceneName)
    {
        StartCoroutine(DoLoadLevel(SceneName));
    }

    IEnumerator DoLoadLevel(string SceneName)
    {
        Application.LoadLevel(SceneName);
        yield return 0;
    }


    public void LoadLevelAdditive(string SceneName)
    {
        StartCoroutine(DoLoadLevelAdditive(SceneName));
    }


    IEnumerator DoLoadLevelAdditive(string SceneName)
    {
        Application.LoadLevelAdditive(SceneName);

        yield return 0;

    }



}
