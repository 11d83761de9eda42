/*
 * Spawns one person from a prefab at Start and configures it. The spawner links the person's path
 * agent to a sibling PathManager and adds the Person subclass named by startState. It passes on
 * walk type, patrol points and courage, then registers the person with PersonStatus and the shared
 * AI registry.
 */
using System.Collections.Generic;
using UnityEngine;
namespace States
{
    class PersonSpawn:MonoBehaviour
    {
        public string startState;
        public GameObject personPrefab;
        public GameObject spawnPoint;
        public WalkType walktype = WalkType.None;
        public GameObject[] patrolPoint;
        public int _courage;
        static Dictionary<string, int> fs;
        public bool spawnOnce = true;
        void Start()
        {

            Spawn();

        }
        void Spawn()
        {
            GameObject person = Instantiate(personPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation) as GameObject;
            // Needs this spawner's parent to have a child named PathManager that carries a
            // PathManagerComponent.
            person.GetComponent<PathAgentComponent>().m_pathManager = transform.parent.Find("PathManager").GetComponent<PathManagerComponent>();
            Person p = null;
            // startState must be Idle, Chat or Walk. Any other value leaves p null, and the lines
            // after the switch then throw.
            switch (startState)
            {
                case "Idle":
                    // AddComponent runs the new component's Awake immediately, so _status,
                    // _interaction and its states exist by the following lines.
                    p = person.AddComponent<IdlePerson>();

                    break;
                case "Chat":
                    p = person.AddComponent<ChatPerson>();

                    break;
                case "Walk":
                    p = person.AddComponent<WalkPerson>();
                    (p as WalkPerson)._walkType = walktype;
                    if (walktype == WalkType.Patrol) {
                        // Patrol points are handed over only for Patrol; Wander picks random grid
                        // cells instead.
                        p._interaction.m_patrolNodes = patrolPoint;
                    }
                    break;
            }
            // Recorded as the state the person begins in.
            p._startState = startState;
            // Overrides the prefab's courage; 30 or below makes the person cower rather than flee.
            p._status._courage = _courage;
            // Links the status back to the AI so that Dead and OnDestroy can reach it.
            person.GetComponent<PersonStatus>().person = p;
            AIContainer.Instance.persons.Add(p);
        }
    }
}
