/*
 * NPC that walks straight toward targetPosition instead of stepping along nodes. When it is idle
 * with no pending response it switches to Walk. The walk returns to Idle once it arrives, hits
 * something or its think counter runs out.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class MoveAroundNpc : BaseNPC
    {
        /// <summary>
        /// Units per second, because it is multiplied by Time.deltaTime; at 1 the NPC covers 0.02
        /// units in a 0.02 s step.
        /// </summary>
        float MoveSpeed = 1f;
        protected override void Start()
        {
            type = NPCType.MoveAround;
            base.Start();
        }

        void FixedUpdate()
        {
            if (Time.timeScale < 0.2f || camera.enabled)
                return;
            UpdateNpc();
        }

        protected override void UpdateNpc()
        {
            base.UpdateNpc();
        }

        protected override void Walk()
        {
            if (line != null && !line.stop)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, MoveSpeed* Time.deltaTime);
                RotateSmooth();
                // Arriving within 0.1 units forces thinkTime to -1, so the decrement below ends
                // the walk in this same step.
                if (Vector3.Distance(transform.position, targetPosition) < .1f)
                {
                    thinkTime = -1;
                }
            }
            // thinkTime drops by one on every Walk call, and once it is negative the NPC returns
            // to Idle.
            thinkTime--;
            if (thinkTime < 0)
            {
                SetState(state, NPCState.Idle);
            }
            base.Walk();
        }

        /// <summary>
        /// Any collision forces thinkTime below zero, so the next Walk call ends the walk.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            hitSomething = true;
            thinkTime = -1;
        }
        protected override void ChangeIdleState()
        {
            if (!hasResponse)
            {
                SetState(state,NPCState.Walk);
            }
            base.ChangeIdleState();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound)
        {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group, shoutSound);
        }
    }
}
