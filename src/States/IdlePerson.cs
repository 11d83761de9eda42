/*
 * Keeps a person idle: whenever _thinkTime runs out, Idle is entered again before the base update
 * runs. Idle is registered before the base states.
 */
using UnityEngine;

namespace States
{
    public class IdlePerson : Person
    {
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        protected override void UpdateIdle()
        {
            if(_thinkTime <= 0)
            {
                _fsm.TranslateState("Idle");
            }
            _thinkTime--;
            base.UpdateIdle();
        }

        protected override void AddStates()
        {
            _fsm.AddState("Idle", IdleState());
            base.AddStates();
        }
    }
}
