/*
 * Person that cycles through Idle, Walk and Chat using _thinkTime as a per-frame countdown, plus
 * the shared reaction states from Person. StartIdle and StartChat in Person set _thinkTime. The
 * empty StartWalk here leaves it at whatever Idle left.
 */
using UnityEngine;
namespace States
{
    public class PatrolPerson : Person
    {
        protected Vector3 _target;
        protected Vector3[] path;
        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        /// <summary>
        /// Replaces the base sensing check, so this person does not react to nearby enemies while
        /// idle. When the counter reaches zero it requests Walk, then decrements.
        /// </summary>
        protected override void UpdateIdle()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState("Walk");

            }
            _thinkTime--;
        }
        /// <summary>
        /// When the count runs out the target is Chat again, the state it is already in.
        /// </summary>
        protected override void UpdateChat()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState("Chat");

            }
            _thinkTime--;

        }
        /// <summary>
        /// Empty override: none of the base walk setup runs, so there is no walk animation, no
        /// speed change and no footprint change.
        /// </summary>
        protected override void StartWalk()
        {
               

        }
        /// <summary>
        /// Replaces the base walk update, so Interaction.WalkTimeUpdate is not called and no
        /// movement request is made here.
        /// </summary>
        protected override void UpdateWalk()
        {
            if (_thinkTime <= 0)
            {
                _fsm.TranslateState("Chat");
            }
            _thinkTime--;
        }

        protected override void AddStates()
        {
            // Registers these three before base.AddStates adds Escape, Afraid, Fightback and
            // Death.
            _fsm.AddState("Idle", IdleState());
            _fsm.AddState("Walk", WalkState());
            _fsm.AddState("Chat", ChatState());
            base.AddStates();
        }
    }
}
