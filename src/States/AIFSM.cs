/*
 * String-keyed finite state machine. States are registered by name, and the current state maps
 * each posted event to the name of the next state. TranslateState ends the old state, keeps it as
 * the previous one and starts the new one. The machine begins in an unregistered placeholder state
 * named root.
 */
using UnityEngine;
using System.Collections.Generic;

namespace States
{
	public class AIFSM
	{
		public StateWithEventMap _curState;
		public StateWithEventMap _preState;
		public Dictionary<string, BaseState> _states = new Dictionary<string, BaseState> ();

		public AIFSM ()
		{
			StateWithEventMap beginState = new StateWithEventMap ();
			beginState.name = "root";
			this._preState = this._curState = beginState;
		}

		public void AddState (string stateName, BaseState state)
		{
			// Registering a name twice keeps the first state; a different instance under that name
			// only logs a warning.
			if (_states.ContainsKey (stateName) == false) {
				_states.Add (stateName, state);
			} else {
				if (_states [stateName] != state) {
					Debug.LogWarning ("The stateName is exist, and the two states are not same!");
				}
			}
		}

		public void TranslateState (string stateName)
		{
			// The dictionary indexer throws for an unknown name, which is why Init checks for the
			// key first.
			BaseState state = _states [stateName];
			if (state == null)
				return;
			// Moving to the current state restarts it by ending and starting it again, and leaves
			// _preState unchanged.
			if (state == this._curState) //the two states is same
			{
				state.OverState ();
				state.StartState ();
				return;
			}

			_curState.OverState ();
			_preState = _curState;
			_curState = state as StateWithEventMap;
			_curState.StartState ();
		}

		public void Init (string name)
		{
			if (_states.ContainsKey (name)) {
				TranslateState (name);
			}
		}

		public bool EqualsCurState (string stateName)
		{
			return _curState.name == stateName;
		}

		public bool EqualsPreState (string stateName)
		{
			return _preState.name == stateName;
		}

		//FSM post event to change current state
		public void Post (EventType msg)
		{
			StateEvent evt = new StateEvent ();
			evt.msg = msg;
			PostEvent (evt);
		}

		public void PostEvent (StateEvent evt)
		{
			string stateName = _curState.PostEvent (evt);
			// An empty name returned by the state means the event causes no transition.
			if (stateName != string.Empty) {
				TranslateState (stateName);
			}
		}
	}
}
