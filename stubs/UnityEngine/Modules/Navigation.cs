// Part of the Unity engine stand-in: navigation. There is no baked mesh, so every path is the straight line to the target and the agent walks it at its speed, advanced by the frame loop.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

	public sealed class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];
		public NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;

		public void ClearCorners() { corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		const float kAngularSpeed = 120f;
		Vector3 m_Destination;
		bool m_HasPath;

		public float speed = 3.5f;
		public float stoppingDistance;

		public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

		// Only an enabled agent on an active object takes a destination, as in Unity.
		public bool SetDestination(Vector3 target)
		{
			if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
			m_Destination = target;
			m_HasPath = true;
			return true;
		}
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.ClearCorners();
			if (!isActiveAndEnabled) return false;
			path.corners = new Vector3[] { transform.position, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		// Moves toward the destination until within stoppingDistance, turning to face the way it goes.
		void Update()
		{
			if (!m_HasPath) return;
			Vector3 pos = transform.position, to = m_Destination - pos;
			float dist = to.magnitude;
			if (dist < 1E-4f) { m_HasPath = false; return; }
			if (dist <= stoppingDistance) return;
			Vector3 dir = to / dist;
			transform.position = pos + dir * Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (flat.sqrMagnitude > 1E-8f)
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), kAngularSpeed * Time.deltaTime);
		}
	}
}
