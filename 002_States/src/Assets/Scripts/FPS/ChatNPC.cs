using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class ChatNPC : BaseNPC
    {
        protected override void Start()
        {
            type = NPCType.Chat;
            base.Start();
        }

        void FixedUpdate()
        {
            if (Time.timeScale < 0.2f || camera.enabled)
                return;
            UpdateNpc();
        }

        protected override void ChangeIdleState()
        {
            if (!hasResponse)
            {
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
    }
}
