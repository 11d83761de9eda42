// Stand-in for the SimpleAI navigation asset's agent: straight-line moves, no path search.
using UnityEngine;
using SimpleAI.Navigation;

public class NavigationAgentComponent : MonoBehaviour
{
	private bool m_active;
	private Vector3 m_goal;
	private GameObject m_goalObject;

	public IPathTerrain PathTerrain
	{
		get { return GetComponent<PathAgentComponent>().m_pathManager.m_pathGrid; }
	}

	public bool MoveToPosition(Vector3 pos, float replanInterval)
	{
		m_goalObject = null;
		m_goal = pos;
		m_active = true;
		return true;
	}

	public bool MoveToGameObject(GameObject go, float replanInterval)
	{
		if (go == null)
		{
			return false;
		}
		m_goalObject = go;
		m_goal = go.transform.position;
		m_active = true;
		return true;
	}

	public void CancelActiveRequest()
	{
		m_active = false;
		m_goalObject = null;
	}

	/// <summary>
	/// Walks on the ground plane toward the goal; within the arrival distance the request ends
	/// and the success messages go to this object.
	/// </summary>
	void Update()
	{
		if (!m_active)
		{
			return;
		}
		if (m_goalObject != null)
		{
			m_goal = m_goalObject.transform.position;
		}
		SteeringAgentComponent steering = GetComponent<SteeringAgentComponent>();
		Vector3 goal = new Vector3(m_goal.x, transform.position.y, m_goal.z);
		float distance = Vector3.Distance(transform.position, goal);
		if (distance <= steering.m_arrivalDistance)
		{
			CancelActiveRequest();
			gameObject.SendMessage("OnSteeringRequestSucceeded");
			gameObject.SendMessage("OnNavigationRequestSucceeded");
			return;
		}
		transform.LookAt(goal);
		transform.position += (goal - transform.position) * Mathf.Min(1f, steering.m_maxSpeed * Time.deltaTime / distance);
	}
}
