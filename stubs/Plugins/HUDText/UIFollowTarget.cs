// Stand-in for HUD Text's UIFollowTarget: each frame puts its object over the target's screen position.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	void Update()
	{
		if (target == null || gameCamera == null || uiCamera == null) return;
		Vector3 pos = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
		transform.position = pos;
		Vector3 local = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(local.x), Mathf.Round(local.y), 0f);
	}
}
