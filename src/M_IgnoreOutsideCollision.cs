using UnityEngine;

/// <summary>
/// 球型與外部Collider不判斷碰撞用
/// </summary>
public class M_IgnoreOutsideCollision : MonoBehaviour
{
	public Collider outsideCollider;

	// Use this for initialization
	private void Start()
	{
		IgnoreCollision();
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	public void IgnoreCollision()
	{
		Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider colider in colliders)
        {
            if (colider.enabled == false)
                continue;
            // Every enabled child collider ignores outsideCollider; disabled ones are skipped.
            // Colliders enabled later are not covered unless this is called again.
            if (colider != outsideCollider)
			{
				Physics.IgnoreCollision(colider, outsideCollider);
			}
		}
	}
}
