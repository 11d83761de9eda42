/*
 * NPC that travels along its node line. When it is idle with no pending response it switches to
 * Walk. Each walk step then moves it one Line step and turns it toward the node it now heads for.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class MoveNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Move;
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
                SetState(state, NPCState.Walk);
            }
            base.ChangeIdleState();
        }

        protected override void ChangeObserveState()
        {
            base.ChangeObserveState();
        }
        protected override void Walk()
        {
            if (line != null)
            {
                transform.position = line.MoveToNextNode();
                // Faces the node it is heading for, which MoveToNextNode may have just advanced.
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
