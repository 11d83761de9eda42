/*
 * Idle variant of BaseNPC: it marks itself as Idle, runs the shared NPC update each physics step
 * unless the game is nearly paused or its camera is on, follows its node line while walking, and
 * draws a random think delay when idle.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class IdleNPC : BaseNPC
    {
        protected override void Start()
        {
            // The type is set before base.Start so the value is already in place when the shared
            // startup runs.
            type = NPCType.Idle;
            base.Start();
        }

        void FixedUpdate()
        {
            // A time scale under 0.2 or an enabled camera skips the update for this physics step.
            if (Time.timeScale < 0.2f || camera.enabled)
                return;
            UpdateNpc();
        }

        protected override void UpdateNpc()
        {
            base.UpdateNpc();
        }

        protected override void ChangeIdleState()
        {
            if (!hasResponse)
            {
                // Integer Random.Range excludes its upper bound, so the delay is 100 to 249, drawn
                // only when no response is pending.
                thinkTime = Random.Range(100, 250);
            }
            base.ChangeIdleState();
        }

        protected override void Walk()
        {
            if (line != null)
            {
                transform.position = line.MoveToNextNode();
                transform.rotation = Quaternion.LookRotation(line.NodeList[line.NextNode] - transform.position);
            }
            base.Walk();
        }

        public override void Init(GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool chain, int group, AudioClip shoutSound)
        {
            base.Init(nodes, mode, isEnemy, haveGun, chain, group, shoutSound);
        }
    }
}
