// Stand-in for the SimpleAI navigation asset's components: only the members the game calls.
using UnityEngine;
using SimpleAI.Navigation;

public class SteeringAgentComponent : MonoBehaviour
{
	public float m_maxSpeed = 1f;
	public float m_arrivalDistance = 0.5f;
}

public class PathAgentComponent : MonoBehaviour
{
	public PathManagerComponent m_pathManager;
}

public class PathManagerComponent : MonoBehaviour
{
	public PathGrid m_pathGrid;
}

public class ObstacleGridComponent : MonoBehaviour
{
	// No path search here, so there is nothing to mark.
	public void Rasterize()
	{
	}
}

public class FootprintComponent : MonoBehaviour
{
}
