/*
 * Clones a prefab through a coroutine and returns the clone.
 */
using UnityEngine;
using System.Collections;

public class M_GameObjectCreator : MonoBehaviour
{
	private GameObject m_NowGameObject;

	// Use this for initialization
	private void Start()
	{
	
	}
	
	public GameObject CreateGameObject(GameObject res)
	{
		StartCoroutine(DoCreateGameObject(res));
		// StartCoroutine runs the body up to its first yield before returning, so this already
		// holds the new clone.
		return m_NowGameObject;
	}
	
	IEnumerator DoCreateGameObject(GameObject res)
	{
		m_NowGameObject = (GameObject) Instantiate( res );
		yield return 0;
	}
}
