using UnityEngine;

namespace Assets.Scripts.FPS
{
    /// <summary>
    /// NPC of the FPS module: idles, walks its line, and when alerted either shoots at the player
    /// (armed enemies) or runs along its line. Counts are in fixed steps.
    /// </summary>
    public class BaseNPC : MonoBehaviour
    {
        public enum NPCType
        {
            Idle,
            Chat,
            Move,
            MoveAround,
            Hostage
        }

        public enum NPCState
        {
            Idle,
            Walk,
            Observe,
            Dead
        }

        public NPCState state;
        public Vector3 SpawnPos;
        public Quaternion SpawnRotate;
        public bool isEnemy;
        public bool isTarget;
        public int groupIndex;
        public AudioClip[] ShootSounds;
        protected NPCType type;
        protected Line line;
        protected Camera camera;
        protected int thinkTime;
        protected bool hasResponse;
        protected bool hitSomething;
        protected Vector3 targetPosition;
        private bool haveGun;
        private bool chain;
        private AudioClip shoutSound;
        private string[] clips;
        private Animation anim;
        private AudioSource audioSource;
        private int shootTime;
        private int damage = 10;
        private int score = 100;

        protected virtual void Start()
        {
            // The NPC's own camera stays off during play.
            camera = GetComponentInChildren<Camera>();
            camera.enabled = false;
            anim = GetComponent<Animation>();
            audioSource = GetComponent<AudioSource>();
            SetState(state, NPCState.Idle);
        }

        public virtual void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound)
        {
            this.isEnemy = isEnemy;
            this.haveGun = haveGun;
            this.chain = chain;
            groupIndex = group;
            this.shoutSound = shoutSound;
            line = new Line(nodes);
            line.mode = mode;
            line.CurPos = line.NodeList[0];
            line.Stop();
        }

        // The clip for each NPCState, by its number.
        public void SetAnimationHash(string[] clips)
        {
            this.clips = clips;
        }

        protected void SetState(NPCState from, NPCState to)
        {
            state = to;
            anim.CrossFade(clips[(int)to]);
            switch (to)
            {
                case NPCState.Idle:
                    line.Stop();
                    thinkTime = Random.Range(100, 250);
                    break;
                case NPCState.Walk:
                    line.Resume();
                    thinkTime = Random.Range(200, 400);
                    break;
            }
            if (type == NPCType.MoveAround && (to == NPCState.Walk || to == NPCState.Observe))
            {
                // A new wander point near the spawn, also after bumping into something or when
                // alerted.
                targetPosition = SpawnPos + new Vector3(Random.Range(-3f, 3f), 0, Random.Range(-3f, 3f));
                hitSomething = false;
            }
        }

        protected virtual void UpdateNpc()
        {
            switch (state)
            {
                case NPCState.Idle:
                    thinkTime--;
                    if (thinkTime <= 0 || hasResponse)
                        ChangeIdleState();
                    break;
                case NPCState.Walk:
                    // A pending response is taken while walking too, as in Idle.
                    if (hasResponse)
                        ChangeIdleState();
                    else
                        Walk();
                    break;
                case NPCState.Observe:
                    ChangeObserveState();
                    break;
            }
        }

        // A pending response turns into Observe, with one shout.
        protected virtual void ChangeIdleState()
        {
            if (hasResponse)
            {
                hasResponse = false;
                SetState(state, NPCState.Observe);
                if (audioSource != null && shoutSound != null)
                    audioSource.PlayOneShot(shoutSound);
            }
        }

        // Armed enemies shoot at the player once a second; everyone else runs along the line.
        protected virtual void ChangeObserveState()
        {
            if (isEnemy && haveGun)
            {
                if (NpcContainer.Instance.CheckHeroDead())
                    return;
                shootTime++;
                if (shootTime >= 60)
                {
                    shootTime = 0;
                    if (audioSource != null && ShootSounds != null && ShootSounds.Length > 0)
                        audioSource.PlayOneShot(ShootSounds[Random.Range(0, ShootSounds.Length)]);
                    NpcContainer.Instance.HurtPlayer(damage);
                }
            }
            else
            {
                line.maxDistanceDelta = 0.06f;
                line.Resume();
                Walk();
            }
        }

        // At the end of a Once line the NPC has left: a target is hidden until ResetNpc, anyone
        // else is destroyed so that a repeating spawner makes a new one.
        protected virtual void Walk()
        {
            if (!line.finish)
                return;
            NpcContainer.Instance.RemoveNpc(this);
            if (isTarget)
            {
                gameObject.SetActive(false);
            }
            else
            {
                NpcContainer.Instance.npcs.Remove(this);
                Destroy(gameObject);
            }
        }

        protected void RotateSmooth()
        {
            Vector3 dir = targetPosition - transform.position;
            dir.y = 0;
            transform.rotation = Quaternion.LookRotation(Vector3.Lerp(transform.forward, dir.normalized, 0.1f));
        }

        public void Dead()
        {
            SetState(state, NPCState.Dead);
            if (isEnemy)
                NpcContainer.Instance.KillEnemy(score, isTarget);
            else
                NpcContainer.Instance.KillHostage(this);
        }

        public void ResetNpc()
        {
            gameObject.SetActive(true);
            transform.position = SpawnPos;
            transform.rotation = SpawnRotate;
            line.ResetPos();
            line.CurPos = line.NodeList[0];
            hasResponse = false;
            SetState(state, NPCState.Idle);
        }

        // Alerted by the group; only the NPC a bullet alerts passes it on.
        public void Chain()
        {
            hasResponse = true;
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag != "Bullet")
                return;
            hasResponse = true;
            if (chain)
                NpcContainer.Instance.Chain(groupIndex);
        }
    }
}
