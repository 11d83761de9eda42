/*
 * Serves as the do-nothing base for states: a name, empty start, update and over hooks, and a
 * PostEvent that answers every event with an empty string; subclasses override what they need.
 */
using UnityEngine;

namespace States
{
    public class BaseState
    {
        protected string _name = string.Empty;

        #region  属性
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        #endregion

        public virtual void StartState()
        {
        }

        public virtual void StateUpdate()
        {
        }

        public virtual void OverState()
        {
        }

        public virtual string PostEvent(StateEvent evt)
        {
            return string.Empty;
        }

        public BaseState GetState()
        {
            return this;
        }
    }
}
