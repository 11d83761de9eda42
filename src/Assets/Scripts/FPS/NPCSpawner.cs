/*
 * Creates one NPC from a random prefab on the first node, attaches the behaviour chosen by type,
 * registers it with NpcContainer and sets it up from the inspector fields. Enemies get map type 2
 * and an alert sphere radius, and target enemies also get an arrow marker; other NPCs get map type
 * 4. Start spawns nothing while Global.gunshooted is set. Unless SpawnOnce is set, Update spawns a
 * new NPC a fixed time after the last one is gone.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class NPCSpawner : MonoBehaviour
    {
        public float SpawnRadius = 5f;
        public float splineIntervel = 2f;
        public float alertArea = 2f;
        public BaseNPC.NPCType type;
        public GameObject[] Npcs;
        public GameObject[] nodes;
        public bool isEnemy;
        public bool isTarget;
        public bool haveGun;
        public bool haveHostage;
        public Line.Mode mode;
        public AudioClip[] shootSound;
        public AudioClip shoutSound;
        public int group;
        public bool chain;
        public bool delivery;
        public GameObject deliveryTarget;
        public bool isFrom;
        public bool SpawnOnce = true;
        private float Intervel;
        /// <summary>
        /// The last spawned behaviour; Update treats it turning null, which is how Unity reports a
        /// destroyed object, as the cue to respawn.
        /// </summary>
        BaseNPC npc;
        void Start()
        {
            if (Global.gunshooted)
            {
                return;
            }
            Spawner();
        }

        void Spawner()
        {
            var pos = nodes[0].transform.position;
            // Each axis offset is a float in [-1, 1] times SpawnRadius, so with radius 5 it can be
            // up to 5 units off per axis; the object is created there and then moved back onto the
            // first node.
            var spawnPos = pos + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)) * SpawnRadius;
            // Integer Random.Range excludes Npcs.Length, so the chosen index is always inside the
            // array.
            GameObject npc = Instantiate(Npcs[Random.Range(0, Npcs.Length)], spawnPos, nodes[0].transform.rotation) as GameObject;
            npc.transform.position = pos;
            BaseNPC Base = null;
            switch (type)
            {
                case BaseNPC.NPCType.Idle:
                    Base = npc.AddComponent<IdleNPC>();
                    break;
                case BaseNPC.NPCType.Chat:
                    Base = npc.AddComponent<ChatNPC>();
                    break;
                case BaseNPC.NPCType.Move:
                    Base = npc.AddComponent<MoveNPC>();
                    break;
                case BaseNPC.NPCType.MoveAround:
                    Base = npc.AddComponent<MoveAroundNpc>();
                    break;
                case BaseNPC.NPCType.Hostage:
                    // A hostage stands still as an idle NPC and is also kept as the container's
                    // hostage.
                    Base = npc.AddComponent<IdleNPC>();
                    NpcContainer.Instance.hostage = Base;
                    break;
            }
            // Base stays null for a type with no case above, and that object is then neither
            // registered nor initialized.
            if (Base != null)
            {
                this.npc = Base;
                NpcContainer.Instance.npcs.Add(Base);
                // The spawn pose is read after the object was placed on the first node, so it
                // matches that node's position.
                Base.SpawnPos = npc.transform.position;
                Base.SpawnRotate = npc.transform.rotation;
                NpcContainer.Instance.InitNpc(Base, nodes, mode, isEnemy, haveGun, isTarget, chain, group, shootSound, shoutSound);
                if (isEnemy)
                {
                    npc.GetComponent<NJGMapItem>().type = 2;
                    npc.GetComponent<SphereCollider>().radius = alertArea;
                    if (isTarget)
                    {
                        GameObject arrow = Instantiate(Resources.Load("Arrow"), npc.transform.position + new Vector3(0, 3, 0), Quaternion.identity) as GameObject;
                        // Parenting keeps the arrow 3 units above the enemy as it moves.
                        arrow.transform.parent = npc.transform;
                    }
                }
                else
                {
                    npc.GetComponent<NJGMapItem>().type = 4;
                }
            }
        }

        void Update()
        {
            if (SpawnOnce)
            {
                return;
            }
            if (npc == null)
            {
                // Time accumulates only while no NPC exists; with splineIntervel 2, a new one
                // appears 2 s after the last is destroyed.
                Intervel += Time.deltaTime;
                if (Intervel >= splineIntervel)
                {
                    Intervel = 0;
                    Spawner();
                }
            }
        }
    }
}
