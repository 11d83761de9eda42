using System;
using System.Linq;
using UnityEngine;
using SimpleAI.Navigation;
namespace States
{
    /// <summary>
    /// 主要对交互动作(如行动，逃跑和解脱的)
    /// </summary>
    public class Interaction : MonoBehaviour
    {
    
        public GameObject m_chaseObject;        //target followed by ChaseTimeUpdate()
        public GameObject[] m_patrolNodes;      //set of nodes that AI will patrol between
        public NavigationAgentComponent m_navigationAgent;           //used to control movement
        public float m_replanInterval = .5f;    //the rate (in seconds) at which this controller attempts to replan
        /// <summary>
        /// True means a new navigation request may be issued. It is cleared once a request is made,
        /// and set back only by StartNewRequest and the listener methods below.
        /// </summary>
        private bool m_bNavRequestCompleted;    //tracks completion of navigation requests
        private PathGrid m_pathGrid;            //reference to the pathgrid we're using.
        private int m_currentPatrolNodeGoalIndex; //the index of goal node in the patrolNodes array
        private bool m_isRunout = false;
        public WalkType _walkType;
        public bool IsRunout
        {
            get { return m_isRunout; }
            set { m_isRunout = value; }
        }
        //init everything that doesn't require other game object references to be valid
        void Awake()
        {
            m_currentPatrolNodeGoalIndex = 0;
            m_bNavRequestCompleted = true;
            m_navigationAgent = GetComponent<NavigationAgentComponent>();

        }

        //init everything that relies on other game objects being valid
        void Start()
        {
            // Without a PathGrid, m_pathGrid stays null and RunoutUpdate never issues a request.
            if ((m_navigationAgent.PathTerrain == null) ||
                !(m_navigationAgent.PathTerrain is PathGrid))
            {
                Debug.LogError("Interaction_Wander was built to work with a PathGrid terrain; can't " +
                    "use it on other terrain types.");
            }
            else
            {
                //get a reference to the grid we're using, so we can pick random positions from it
                m_pathGrid = m_navigationAgent.PathTerrain as PathGrid;
            }
        }


        /// <summary>
        /// Wanders to random grid cells, with at most one request outstanding at a time.
        /// </summary>
        public void RunoutUpdate()
        {
            //has the prior navigation request we made to the wander point completed?
            if (m_bNavRequestCompleted)
            {

                //without a grid there is nothing to choose from
                if (m_pathGrid == null)
                {
                    return;
                }
                else
                {
                    Vector3 randomPoint = ChooseRandomDestination();

                    if (m_navigationAgent.MoveToPosition(randomPoint, m_replanInterval))
                    {
                        //mark this so we only make 1 request, no the same request every frame
                        m_bNavRequestCompleted = false;
                    }
                }
            }
        }

        private Vector3 ChooseRandomDestination()
        {
            int randomIndex = UnityEngine.Random.Range(0, m_pathGrid.NumberOfCells);
            Vector3 randomDestination = m_pathGrid.GetCellCenter(randomIndex);
            return randomDestination;
        }
        /// <summary>
        /// Ignored while an earlier request is still outstanding, so callers clear it first with
        /// StartNewRequest.
        /// </summary>
        public void Escape(Vector3 destPos)
        {
            if (m_bNavRequestCompleted)
            {
                if (m_navigationAgent.MoveToPosition(destPos, m_replanInterval))
                {
                    m_bNavRequestCompleted = false;
                    hasEscape = true;
                }
            }
        }
        private bool hasEscape;
        /// <summary>
        /// Any walk type other than Patrol or Wander, such as None, does nothing.
        /// </summary>
        public void WalkTimeUpdate()
        {
            switch (_walkType)
            {
                case WalkType.Patrol:
                    PatrolUpdate();
                    break;
                case WalkType.Wander:

                    RunoutUpdate();
                    break;
            }
        }
        private void PatrolUpdate()
        {
            if (m_patrolNodes == null || m_patrolNodes.Length == 0)
            {
                Debug.LogError("No patrol nodes are set");
                return;
            }

            if (m_bNavRequestCompleted)
            {
                // The index advances before the request, so from index 0 the first goal is node 1.
                // With 3 nodes the order is 1, 2, 0, 1 and so on.
                m_currentPatrolNodeGoalIndex = (m_currentPatrolNodeGoalIndex + 1) % m_patrolNodes.Length;
                Vector3 patrolNodePosition = GetPatrolNodePosition(m_currentPatrolNodeGoalIndex);
                // Unlike the wander and chase paths, the flag is cleared whatever MoveToPosition
                // returns.
                m_navigationAgent.MoveToPosition(patrolNodePosition, m_replanInterval);
                m_bNavRequestCompleted = false;
            }
        }
        /// <summary>
        /// Falls back to this object's own position on an empty array or an out-of-range index.
        /// </summary>
        private Vector3 GetPatrolNodePosition(int index)
        {
            if (m_patrolNodes == null || m_patrolNodes.Length == 0)
            {
                Debug.LogError("No patrol nodes are set");
                return transform.position;
            }

            if (index < 0 || index >= m_patrolNodes.Length)
            {
                Debug.LogError("PatrolNode index out of bounds");
                return transform.position;

            }
            return m_patrolNodes[index].transform.position;
        }
        /// <summary>
        /// Drops the chase target, cancels the agent's request and marks it completed, so the next
        /// update can start a fresh one.
        /// </summary>
        public void StartNewRequest()
        {
            m_chaseObject = null;
            m_navigationAgent.CancelActiveRequest();
            OnNavigationRequestSucceeded();
        }
        /// <summary>
        /// m_chaseObject is nulled by StartNewRequest, so it must be set again before chasing
        /// resumes.
        /// </summary>
        public void ChaseTimeUpdate()
        {
            //has the prior navigation request we made to the chase target completed?
            if (m_bNavRequestCompleted)
            {
                if (m_navigationAgent.MoveToGameObject(m_chaseObject, m_replanInterval))
                {
                    //mark this so we only make 1 request, no the same request every frame
                    m_bNavRequestCompleted = false;
                }
            }
        }


        //*********************************
        //listener methods
        //**********************************

        private void OnNavigationRequestSucceeded()
        {
            m_bNavRequestCompleted = true;
        }

        private void OnNavigationRequestFailed()
        {
            m_bNavRequestCompleted = true;

        }

        /// <summary>
        /// Only acts on a Dinosaur currently in Chase, switching it to Attack. Other objects are
        /// left unchanged.
        /// </summary>
        private void OnSteeringRequestSucceeded()
        {
            Dinosaur di = GetComponent<Dinosaur>();
            if (di && di._fsm.EqualsCurState("Chase"))
            {
                GetComponent<Dinosaur>()._fsm.TranslateState("Attack");
            }
        }
    }
}
