/*
 * Makes a person alternate between Idle and Chat: each state counts _thinkTime down per update and
 * switches to the other when it runs out, then runs the base update. States are added in Awake,
 * after base.Awake has set up the components.
 */
using UnityEngine;

namespace States
{
    public class ChatPerson : Person
    {
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        protected override void UpdateIdle()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState("Chat");
            }
            _thinkTime--;
            base.UpdateIdle();
        }

        protected override void UpdateChat()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState("Idle");
            }
            _thinkTime--;
            base.UpdateChat();
        }

        protected override void AddStates()
        {
            _fsm.AddState("Idle", IdleState());
            _fsm.AddState("Chat", ChatState());
            base.AddStates();
        }
    }
}
