/*
 * Civilian AI driven by a named-state FSM. Awake caches components, subclasses call AddStates, and
 * Update runs the current state's update each frame. Idle, Chat and Walk poll CheckDistance, which
 * posts EnemyCome to this person's own FSM when an enemy or a fleeing person is within
 * sensingRange. Event handlers return the next state's name or string.Empty. Escape runs to the
 * nearest safe area, Afraid cowers, Fightback shoots listed enemies, and Death spawns blood once
 * and broadcasts TargetDead. AIContainer.Instance is the shared registry of persons, enemies and
 * safe areas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace States
{
    public class Person: BaseAI
    {
        protected FootprintComponent _footprint;              
        public PersonStatus _status;
        /// <summary>
        /// Enemies this person knows of: added by EnemyCome and PersonShout, removed by
        /// EnemyTransferTarget and EnemyDie, and read by UpdateFightback.
        /// </summary>
        protected List<GameObject> _enemies = new List<GameObject>();
        /// <summary>
        /// Keeps the blood effect to one spawn per death.
        /// </summary>
        private bool hasblood = false;
        /// <summary>
        /// Bone used as the spot where blood spawns.
        /// </summary>
        private Transform root_m;
        protected override void Awake()
        {
            base.Awake();
            _status = GetComponent<PersonStatus>();
            _footprint = GetComponent<FootprintComponent>();
            // Find returns null if this child path is absent.
            root_m = transform.Find("Main/Root_M");
        }
        /// <summary>
        /// Adds only the reaction states. Idle, Chat and Walk are added by subclasses, which call
        /// this after their own registrations.
        /// </summary>
        protected virtual void AddStates()
        {
            _fsm.AddState("Escape", EscapeState());
            _fsm.AddState("Afraid", AfraidState());
            _fsm.AddState("Fightback", FightbackState());
            _fsm.AddState("Death", DeathState());
        }
        void Update()
        {
            // The current state's onUpdate lambda calls the matching virtual UpdateX, so subclass
            // overrides take effect.
            _fsm._curState.StateUpdate();
        }
        /// <summary>
        /// Scratch field reused for every handler delegate in the state builders; each value is
        /// handed to addAction before it is overwritten.
        /// </summary>
        StateWithEventMap.StateAction action;
        /// <summary>
        /// Shouts and records the enemy only the first time (hasShout). Later calls only choose
        /// between Fightback (armed, with an enemy listed), Afraid and Escape. evt.obj is null when
        /// a fleeing person triggered it.
        /// </summary>
        string EnemyCome(StateEvent evt)
        {
            if (!_status.hasShout)
            {
                if (_audioSource && _status._shoutClip)
                {
                    _audioSource.PlayOneShot(_status._shoutClip);
                }
                if (evt.obj != null)
                {
                    // obj is the Animal component posted by CheckDistanceInEnemies; its GameObject
                    // is what gets listed.
                    _enemies.Add((evt.obj as Animal).gameObject);
                }
                _status.hasShout = true;
            }
            // Order of checks: being armed with a known enemy wins over courage. Unarmed with
            // courage 30 gives Afraid, and with courage 31 gives Escape. An armed person with no
            // listed enemy falls through to the courage check.
            if (_status._haveGun && _enemies.Count > 0)
                return "Fightback";
            if (_status._courage <= 30)
                return "Afraid";
            return "Escape";
        }
        /// <summary>
        /// Drops the given GameObject from the list. If the list is then empty, the person stays
        /// put (string.Empty) when any registered enemy is within sensingRange and escapes
        /// otherwise. With sensingRange 20, an enemy at 15 keeps the person cowering; if all
        /// enemies are at 25, or none are registered, the result is Escape.
        /// </summary>
        string EnemyTransferTarget(StateEvent evt)
        {
            if (_enemies.Contains(evt.obj as GameObject))
            {
                _enemies.Remove(evt.obj as GameObject);
            }
            if (_enemies.Count == 0)
            {
                if (AIContainer.Instance.enemies == null || AIContainer.Instance.enemies.Count == 0)
                {
                    return "Escape";
                }

                else
                {
                    foreach (var e in AIContainer.Instance.enemies)
                    {
                        if (Vector3.Distance(transform.position, e.transform.position) < _status.sensingRange)
                            return string.Empty;

                    }
                    return "Escape";
                }
               
            }
            else
            {
                return string.Empty;
            }
        }
        string EnemyDie(StateEvent evt)
        {
            // Handled exactly like a change of target.
            return EnemyTransferTarget(evt);
        }

        string PlayerShoot(StateEvent evt)
        {
            // Ignored while already cowering or fleeing.
            if (_fsm.EqualsCurState("Afraid") || _fsm.EqualsCurState("Escape"))
                return string.Empty;

            // Unlike EnemyCome, this shouts on every call, and the person flees whatever their gun
            // or courage.
            if (_audioSource && _status._shoutClip)
            {
                _audioSource.PlayOneShot(_status._shoutClip);
            }
          
            return "Escape";
        }

        /// <summary>
        /// Same decision as EnemyCome but without the shout or hasShout; an enemy already listed is
        /// not added twice.
        /// </summary>
        string PersonShout(StateEvent evt)
        {
            if (evt.obj != null)
            {
                if (!_enemies.Contains((evt.obj as Animal).gameObject))
                {
                    _enemies.Add((evt.obj as Animal).gameObject);
                }
            }
            if (_status._haveGun && _enemies.Count > 0)
                return "Fightback";
            if (_status._courage <= 30)
                return "Afraid";
            return "Escape";
        }
        #region idle
        /// <summary>
        /// The lambdas call the virtual methods, so subclass overrides run. Enemy arrival, player
        /// shots and other persons' shouts each map to a handler that picks the next state.
        /// </summary>
        protected BaseState IdleState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Idle";
            tempState.onStart += () => { StartIdle(); };
            tempState.onOver += () => { OverIdle(); };
            tempState.onUpdate += () => { UpdateIdle(); };

            action = new StateWithEventMap.StateAction(EnemyCome);
            tempState.addAction(EventType.EnemyCome, action);
            action = new StateWithEventMap.StateAction(PlayerShoot);
            tempState.addAction(EventType.PlayerShoot, action);
            action = new StateWithEventMap.StateAction(PersonShout);
            tempState.addAction(EventType.PersonShout, action);
            return tempState;
        }
        protected virtual void UpdateIdle()
        {
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }
        protected virtual void OverIdle()
        {
            Rasterize(false);
        }
        protected virtual void StartIdle()
        {

            // The integer Random.Range excludes the top value, giving 150–299 frames.
            _thinkTime = UnityEngine.Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle", 0.3f);
            // States where the person stands (Idle, Chat, Afraid, Fightback, Death) switch
            // footprints on when they start. Walk and every state exit switch them off.
            Rasterize(true);
        }
        #endregion
        #region Chat
        protected BaseState ChatState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Chat";
            tempState.onStart += () => { StartChat(); };
            tempState.onOver += () => { OverChat(); };
            tempState.onUpdate += () => { UpdateChat(); };

            action = new StateWithEventMap.StateAction(EnemyCome);
            tempState.addAction(EventType.EnemyCome, action);
            action = new StateWithEventMap.StateAction(PlayerShoot);
            tempState.addAction(EventType.PlayerShoot, action);
            action = new StateWithEventMap.StateAction(PersonShout);
            tempState.addAction(EventType.PersonShout, action);
            return tempState;
        }
        protected virtual void UpdateChat()
        {

            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }
        protected virtual void OverChat()
        {
            Rasterize(false);
        }
        protected virtual void StartChat()
        {
            // 100–199 frames.
            _thinkTime = UnityEngine.Random.Range(100, 200);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Chat", 0.3f);
            Rasterize(true);
        }

        #endregion
        #region walk
        protected BaseState WalkState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Walk";
            tempState.onStart += () => { StartWalk(); };
            tempState.onOver += () => { OverWalk(); };
            tempState.onUpdate += () => { UpdateWalk(); };
            
            action =new StateWithEventMap.StateAction(EnemyCome);
            tempState.addAction(EventType.EnemyCome, action);
            action =new StateWithEventMap.StateAction(PlayerShoot);
            tempState.addAction(EventType.PlayerShoot, action);
            action = new StateWithEventMap.StateAction(PersonShout);
            tempState.addAction(EventType.PersonShout, action);
            return tempState;
        }
        protected virtual void UpdateWalk()
        {
            // Moves by the Interaction walk mode, patrol or wander, then checks for threats.
            _interaction.WalkTimeUpdate();
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }
        protected virtual void OverWalk()
        {
            // Clears the chase target, cancels the navigation request and marks it complete, so
            // the next move request is not blocked by one still pending.
            _interaction.StartNewRequest();
        }
        protected virtual void StartWalk()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Walk",0.3f);
            // _walkSpeed and _runSpeed come from the status component and cap the steering agent's
            // speed.
            _steeringAgent.m_maxSpeed = _status._walkSpeed;
            Rasterize(false); 
        }
        #endregion
        #region 逃跑状态
        /// <summary>
        /// Registers no event handlers, so posted events have nothing to handle here.
        /// </summary>
        BaseState EscapeState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Escape";
            tempState.onStart += () => { StartEscape(); };
            tempState.onOver += () => { OverEscape(); };
            tempState.onUpdate += () => { UpdateEscape(); };
            return tempState;
        }
        protected virtual void UpdateEscape()
        {
            CheckDistance(AIContainer.Instance.persons, AIContainer.Instance.enemies);
        }
        void OverEscape()
        {
            _interaction.StartNewRequest();
  
        }
        void StartEscape()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Run", 0.3f);
            _steeringAgent.m_maxSpeed = _status._runSpeed;
            // Requires at least one safe area; Interaction.Escape sends the move only if its
            // previous request is marked complete.
            _interaction.Escape(GetTheNearestSafeArea(AIContainer.Instance.safeAreas).transform.position);
        }

        /// <summary>
        /// Linear scan for the closest safe area. Because the comparison is strict, the first of
        /// two equally close areas wins: with areas at 8, 5 and 5, the one listed second is chosen.
        /// Returns null for a null or empty array.
        /// </summary>
        private GameObject GetTheNearestSafeArea(GameObject[] safeAreas)
        {
            if (safeAreas == null|| safeAreas.Length==0)
                return null;
            float temp=float.MaxValue;
            GameObject safe=null;
            foreach (var s in safeAreas)
            {
                if(Vector3.Distance(transform.position,s.transform.position)<temp)
                {
                    temp = Vector3.Distance(transform.position, s.transform.position);
                    safe = s;
                }
            }
            return safe;
        }

        #endregion

        #region 害怕状态
        /// <summary>
        /// Reacts only to enemies changing target or dying, so the person cowers until no enemy
        /// remains near and then escapes.
        /// </summary>
        BaseState AfraidState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Afraid";
            tempState.onStart += () => { StartAfraid(); };
            tempState.onOver += () => { OverAfraid(); };
            tempState.onUpdate += () => { UpdateAfraid(); };

            action = new StateWithEventMap.StateAction(EnemyTransferTarget);
            tempState.addAction(EventType.EnemyTransferTarget, action);
            action = new StateWithEventMap.StateAction(EnemyDie);
            tempState.addAction(EventType.EnemyDie, action);

            return tempState;
        }
        protected virtual void UpdateAfraid()
        {

        }
        void OverAfraid()
        {
            Rasterize(false);
        }
        void StartAfraid()
        {
            _animation.wrapMode = WrapMode.Once;
            // Values 51–99 pick FellBack (49 of 100), and values 0–50 pick Grovel (51 of 100).
            if (UnityEngine.Random.Range(0, 100) > 50)
                _animation.CrossFade("FellBack", 0.3f);
            else
                _animation.CrossFade("Grovel", 0.3f);
            Rasterize(true);
        }

        #endregion
        #region 反击状态
        /// <summary>
        /// No event handlers are registered, so events posted to this state have nothing to handle
        /// them.
        /// </summary>
        BaseState FightbackState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Fightback";
            tempState.onStart += () => { StartFightback(); };
            tempState.onOver += () => { OverFightback(); };
            tempState.onUpdate += () => { UpdateFightback(); };

            return tempState;
        }
        /// <summary>
        /// Fires every 10 frames at the nearest listed enemy within _fireRange. With _hitRate 60,
        /// Range(0,100) &lt; 60 hits 60 times in 100.
        /// </summary>
        protected virtual void UpdateFightback()
        { 
            if (_status.frames <= 0)
            {
                // Starting at _fireRange ignores enemies at or beyond it; each closer one narrows
                // the range, leaving the nearest.
                float dis=_status._fireRange;
                GameObject target =null;
                foreach(var t in _enemies)
                {
                    if (Vector3.Distance(t.transform.position, transform.position) < dis)
                    {
                        dis = Vector3.Distance(t.transform.position, transform.position);
                        target=t;
                    }
                }
                // The roll happens even when no target was found, but damage applies only with a
                // target.
                if (UnityEngine.Random.Range(0, 100) < _status._hitRate && target!=null)
                {
                    // The target must carry a DinosaurStatus.
                    target.GetComponent<DinosaurStatus>().ApplyDamage(_status._damage,AS_BulletHiter.BodyRegion.Body,this.gameObject);
                }
                // Reset to 10 and then decremented to 9 in the same frame. The next shot comes on
                // the 10th update after this one; the first comes on the 11th update after
                // StartFightback.
                _status.frames = 10;
            }
            _status.frames--;
        }
        void OverFightback()
        {
            Rasterize(false);
        }
        void StartFightback()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Fightback");
            _status.frames = 10;
            Rasterize(true);
        }

        #endregion
        #region 死亡状态
        BaseState DeathState()
        {
            StateWithEventMap tempState = new StateWithEventMap();
            tempState.name = "Death";
            tempState.onStart += () => { StartDead(); };
            tempState.onOver += () => { OverDead(); };
            tempState.onUpdate += () => { UpdateDead(); };
            return tempState;
        }
        protected virtual void UpdateDead()
        {
            if (hasblood) return;
            // Repeat keeps the fraction of the current play, so a normalizedTime of 0.6 passes. A
            // clip that has stopped also passes.
            if (Mathf.Repeat(_animation["Death"].normalizedTime, 1f)> 0.5f||(!_animation.IsPlaying("Death")))
            {
                // Needs root_m, which is null if the bone path was missing.
                AIContainer.Instance.blood(root_m);
                hasblood = true;
            }
        }
        void OverDead()
        {
            Rasterize(false);
        }
        void StartDead()
        {
            _animation.wrapMode = WrapMode.Once;
            // StopAll stops every other clip, so no other animation plays over the death.
            _animation.CrossFade("Death", 0.3f, PlayMode.StopAll);
            if (_audioSource && _status._dieClip)
            {
                _audioSource.PlayOneShot(_status._dieClip);
            }
            Rasterize(true);
            StateEvent evt = new StateEvent();
            evt.msg = EventType.TargetDead;
            evt.obj = this.gameObject;
            // Tells every registered enemy that this person died, with this GameObject as the
            // payload.
            AIContainer.Instance.BroadCastToEnemies(evt);
        }
        #endregion
        /// <summary>
        /// print turns footprints on or off. The obstacle grid is then rebuilt so the change takes
        /// effect.
        /// </summary>
        public void Rasterize(bool print)
        {
           
            _footprint.enabled = print;
            _obstacleGrid.Rasterize();
 
        }
        void CheckDistance(List<Person> persons,List<Animal> enemies)
        {
            // Persons are checked first. Each check posts at most one EnemyCome and then stops, so
            // one frame can post two events.
            CheckDistanceInPersons(persons);
            CheckDistanceInEnemies(enemies);

        }
        void CheckDistanceInPersons(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
                return;
            foreach (var p in persons)
            {
                // Only neighbours that are fleeing count; their panic spreads to this person.
                if (Vector3.Distance(transform.position, p.transform.position) < _status.sensingRange && p._fsm.EqualsCurState("Escape"))
                {
                    StateEvent evt = new StateEvent();
                    evt.msg = EventType.EnemyCome;
                    // A null obj tells EnemyCome that no enemy is known, so nothing is added to
                    // the list.
                    evt.obj = null;
                    _fsm.PostEvent(evt);
                    return;
                }
            }
         }
        void CheckDistanceInEnemies(List<Animal> enemies)
        {
            if (enemies == null || enemies.Count == 0)
                return;
            foreach (var e in enemies)
            {
                if (Vector3.Distance(transform.position, e.transform.position) < _status.sensingRange)
                {
                    StateEvent evt = new StateEvent();
                    evt.msg = EventType.EnemyCome;
                    // Carries the Animal component; EnemyCome casts it back and stores its
                    // GameObject.
                    evt.obj = e;
                    _fsm.PostEvent(evt);
                    return;
                }
            }
        }
    }
}
