using System;
using System.Collections.Generic;

namespace States
{
    /// <summary>
    /// A state whose hooks are delegates and whose transitions are looked up by event type.
    /// </summary>
    public class StateWithEventMap : BaseState
    {
        public delegate string StateAction(StateEvent evt);

        public Action onStart;
        public Action onOver;
        public Action onUpdate;
        private Dictionary<EventType, StateAction> _actions = new Dictionary<EventType, StateAction>();

        // A second action for the same event replaces the first.
        public void addAction(EventType msg, StateAction action)
        {
            _actions[msg] = action;
        }

        public void RemoveAllEvents()
        {
            _actions.Clear();
        }

        public override void StartState()
        {
            if (onStart != null)
                onStart();
        }

        public override void StateUpdate()
        {
            if (onUpdate != null)
                onUpdate();
        }

        public override void OverState()
        {
            if (onOver != null)
                onOver();
        }

        public override string PostEvent(StateEvent evt)
        {
            StateAction action;
            if (_actions.TryGetValue(evt.msg, out action))
                return action(evt);
            return string.Empty;
        }
    }
}
