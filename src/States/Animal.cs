/*
 * Drives an animal's behaviour as named states on the shared state machine: Idle, Walk, Chase,
 * Attack, Observe, Wait, Shout, Death and Behited. Each state is a StateWithEventMap whose start,
 * update and over callbacks call matching virtual methods, so subclasses change behaviour by
 * overriding those methods. Start methods set animation, speed or think time and attach event
 * handlers through AddEvents; over methods clear them. Handlers return a state name or an empty
 * string, and _target, either a person or finalObject, decides what chasing and attacking aim at.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace States
{
    public class Animal : BaseAI
    {
        protected GameObject _target;
        public GameObject finalObject;
        protected override void Awake()
        {
            // root_m is used later as the origin of the death sphere casts and of the blood
            // effect.
            _status = this.GetComponent<DinosaurStatus>();
            _footprint = this.GetComponent<FootprintComponent>();
            root_m = this.transform.Find("Main/Root_M");
            rgd = this.GetComponent<Rigidbody>();
            base.Awake();
        }

        /// <summary>
        /// Registers the nine states under the names that the transitions in this class use.
        /// </summary>
        protected virtual void AddStates()
        {
            _fsm.AddState("Idle", IdleState());
            _fsm.AddState("Walk", WalkState());
            _fsm.AddState("Chase", ChaseState());
            _fsm.AddState("Attack", AttackState());
            _fsm.AddState("Observe", ObserveState());
            _fsm.AddState("Wait", WaitState());
            _fsm.AddState("Shout", ShoutState());
            _fsm.AddState("Death", DeathState());
            _fsm.AddState("Behited", BehitedState());
        }

        /// <summary>
        /// An EnemyCall, broadcast by a roaring animal in StartShout, always aims this animal at
        /// finalObject, whatever object the event carries.
        /// </summary>
        protected string EnemyCall(StateEvent evt)
        {
            _target = finalObject;
            return "Chase";
        }

        /// <summary>
        /// A hit with no hitter, such as an explosion, aims at finalObject. A hitter becomes the
        /// target only before _behited is set, so later hits keep the current target. Either way
        /// the animal goes to Behited.
        /// </summary>
        protected string EnemyBeHited(StateEvent evt)
        {
            GameObject hiter = evt.obj as GameObject;
            if (hiter == null)
            {
                _target = finalObject;
            }
            else
            {
                if (!_status._behited)
                    _target = hiter;
            }
            return "Behited";
        }

        /// <summary>
        /// Only the tracked target matters: it is cleared and the machine goes back to the previous
        /// state's name, while events about other objects give an empty string.
        /// </summary>
        protected string TargetDisappear(StateEvent evt)
        {
            if (_target == (evt.obj as GameObject))
            {
                _target = null;
                return _fsm._preState.name;
            }
            return string.Empty;
        }

        /// <summary>
        /// Works like TargetDisappear, but a dead target sends the animal back to its configured
        /// start state instead.
        /// </summary>
        protected string TargetDead(StateEvent evt)
        {
            if (_target == (evt.obj as GameObject))
            {
                _target = null;
                return _startState;
            }
            return string.Empty;
        }

        /// <summary>
        /// evt.obj must be a GameObject with a position. Example with _hearRange 40: a shot 25
        /// units away sets finalObject as the target and gives Chase, or an empty string if
        /// finalObject is already the target; a shot 50 away gives Observe.
        /// </summary>
        protected string PlayerShoot(StateEvent evt)
        {
            if (Vector3.Distance(this.transform.position, (evt.obj as GameObject).transform.position) < _status._hearRange)
            {
                if (_target == finalObject) return string.Empty;

                _target = finalObject;
                return "Chase";
            }
            return "Observe";
        }

        protected string GameWin(StateEvent evt)
        {
            return "Idle";
        }

        protected string GameOver(StateEvent evt)
        {
            return _startState;
        }

        /// <summary>
        /// Attaches the three events shared by the calm and moving states to the current state,
        /// reusing the single action field for each delegate.
        /// </summary>
        void AddEvents()
        {
            action = new StateWithEventMap.StateAction(EnemyCall);
            _fsm._curState.addAction(EventType.EnemyCall, action);

            action = new StateWithEventMap.StateAction(PlayerShoot);
            _fsm._curState.addAction(EventType.PlayerShoot, action);

            action = new StateWithEventMap.StateAction(EnemyBeHited);
            _fsm._curState.addAction(EventType.EnemyBeHited, action);
        }

        void RemoveEvents()
        {
            _fsm._curState.RemoveAllEvents();
        }

        protected BaseState IdleState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Idle";
            _state.onStart += () =>
            {
                StartIdle();
            };
            _state.onOver += () =>
            {
                OverIdle();
            };
            _state.onUpdate += () =>
            {
                UpdateIdle();
            };
            return _state;
        }

        /// <summary>
        /// _thinkTime drops by one per update; once it is below zero, the animal re-enters Idle,
        /// and StartIdle draws a fresh count from 150 to 299.
        /// </summary>
        protected virtual void UpdateIdle()
        {
            if (_thinkTime < 0)
            {
                _fsm.TranslateState("Idle");
            }
            _thinkTime--;
        }

        protected virtual void OverIdle()
        {
            Rasterize(false);
            RemoveEvents();
        }

        protected virtual void StartIdle()
        {
            _thinkTime = Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle", 0.3f);
            Rasterize(true);
            AddEvents();
        }

        protected BaseState WaitState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Wait";
            _state.onStart += () =>
            {
                StartWait();
            };
            _state.onOver += () =>
            {
                OverWait();
            };
            _state.onUpdate += () =>
            {
                UpdateWait();
            };
            return _state;
        }

        /// <summary>
        /// A target out of reach is chased; only one in reach is attacked once the interval has
        /// passed.
        /// </summary>
        protected virtual void UpdateWait()
        {
            // With no target, the animal falls back to its start state.
            if (_target == null)
            {
                _fsm.TranslateState(_startState);
                return;
            }

            // Example: with _attackInternal 3 and the last attack started at time 10, a target in
            // range is attacked again only after time 13; until then the animal keeps waiting.
            if (Vector3.Distance(transform.position, _target.transform.position) > _status._attackRange)
                _fsm.TranslateState("Chase");
            else if (_status._timer + _status._attackInternal < Time.time)
                _fsm.TranslateState("Attack");
        }

        protected virtual void OverWait()
        {
            Rasterize(false);
            RemoveEvents();
        }

        protected virtual void StartWait()
        {
            _thinkTime = Random.Range(150, 300);
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Idle", 0.3f);
            Rasterize(true);
            AddEvents();
        }

        protected BaseState ObserveState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Observe";
            _state.onStart += () =>
            {
                StartObserve();
            };
            _state.onOver += () =>
            {
                OverObserve();
            };
            _state.onUpdate += () =>
            {
                UpdateObserve();
            };
            return _state;
        }

        /// <summary>
        /// Observing lasts 60 to 119 updates, then returns to the state that was active before
        /// Observe.
        /// </summary>
        protected virtual void UpdateObserve()
        {
            if (_thinkTime <= 0)
                _fsm.TranslateState(_fsm._preState.name);
            _thinkTime--;
        }

        protected virtual void OverObserve()
        {
            Rasterize(false);
            RemoveEvents();
        }

        protected virtual void StartObserve()
        {
            _animation.wrapMode = WrapMode.Loop;
            _thinkTime = Random.Range(60, 120);
            _animation.CrossFade("Observe", 0.3f);
            Rasterize(true);
            AddEvents();
        }

        protected BaseState WalkState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Walk";
            _state.onStart += () =>
            {
                StartWalk();
            };
            _state.onOver += () =>
            {
                OverWalk();
            };
            _state.onUpdate += () =>
            {
                UpdateWalk();
            };
            return _state;
        }

        protected virtual void UpdateWalk()
        {
            _interaction.WalkTimeUpdate();
        }

        protected virtual void OverWalk()
        {
            _interaction.StartNewRequest();
            RemoveEvents();
        }

        protected virtual void StartWalk()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Walk", 0.3f);
            // Walk uses the walk speed and Chase the run speed, and the spawner sets both on the
            // status.
            _steeringAgent.m_maxSpeed = _status._walkSpeed;
            Rasterize(false);
            AddEvents();
        }

        protected BaseState ChaseState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Chase";
            _state.onStart += () =>
            {
                StartChase();
            };
            _state.onOver += () =>
            {
                OverChase();
            };
            _state.onUpdate += () =>
            {
                UpdateChase();
            };
            // Chase also listens for its target disappearing or dying and for a game win. These
            // handlers sit on the state itself, so OverChase puts them back after RemoveAllEvents.
            action = new StateWithEventMap.StateAction(TargetDisappear);
            _state.addAction(EventType.TargetDisappear, action);
            action = new StateWithEventMap.StateAction(TargetDead);
            _state.addAction(EventType.TargetDead, action);
            action = new StateWithEventMap.StateAction(GameWin);
            _state.addAction(EventType.GameWin, action);
            return _state;
        }

        protected virtual void UpdateChase()
        {
            _interaction.ChaseTimeUpdate();
            // A footstep is timed to 60 % of each Run cycle.
            FootStep("Run", 0.6f);
        }

        protected virtual void OverChase()
        {
            _interaction.StartNewRequest();
            RemoveEvents();
            action = new StateWithEventMap.StateAction(TargetDisappear);
            _fsm._curState.addAction(EventType.TargetDisappear, action);
            action = new StateWithEventMap.StateAction(TargetDead);
            _fsm._curState.addAction(EventType.TargetDead, action);
            action = new StateWithEventMap.StateAction(GameWin);
            _fsm._curState.addAction(EventType.GameWin, action);
        }

        protected virtual void StartChase()
        {
            _animation.wrapMode = WrapMode.Loop;
            _animation.CrossFade("Run", 0.3f);
            Rasterize(false);
            _steeringAgent.m_maxSpeed = _status._runSpeed;
            // The chase target goes to Interaction; finalObject is approached to 1.5 units and any
            // other target to 1 unit.
            _interaction.m_chaseObject = _target;
            if (_target == finalObject) _steeringAgent.m_arrivalDistance = 1.5f;
            else _steeringAgent.m_arrivalDistance = 1f;
            AddEvents();
        }
        /// <summary>
        /// index keeps the last attack slot between attacks, so each attack plays the next clip
        /// listed in _attack.
        /// </summary>
        int index;
        protected BaseState AttackState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Attack";
            _state.onStart += () =>
            {
                StartAttack();
            };
            _state.onOver += () =>
            {
                OverAttack();
            };
            _state.onUpdate += () =>
            {
                UpdateAttack();
            };
            // Attack reacts only to a dead target, a game win and a game over, attached here;
            // StartAttack never calls AddEvents, so hits and shots are not handled while
            // attacking.
            action = new StateWithEventMap.StateAction(TargetDead);
            _state.addAction(EventType.TargetDead, action);
            action = new StateWithEventMap.StateAction(GameWin);
            _state.addAction(EventType.GameWin, action);
            action = new StateWithEventMap.StateAction(GameOver);
            _state.addAction(EventType.GameOver, action);
            return _state;
        }


        protected virtual void UpdateAttack()
        {
            if (_target == null)
            {
                _fsm.TranslateState(_startState);
                return;
            }

            // Against finalObject the animal faces the player instead; both cases keep the
            // animal's own height, so it turns only about the vertical axis.
            if (_target != finalObject)
                transform.LookAt(new Vector3(_target.transform.position.x, transform.position.y, _target.transform.position.z));
            else
                transform.LookAt(new Vector3(GameManager.instance.player.transform.position.x, transform.position.y, GameManager.instance.player.transform.position.z));

            // The blow lands once the clip passes _hurtTime of its length (0.5 by default) or has
            // stopped; Mathf.Repeat keeps only the fraction of normalizedTime, so 1.3 counts as
            // 0.3.
            if (Mathf.Repeat(_animation["Attack" + _status._attack[index]].normalizedTime, 1.0f) > _status._hurtTime || !_animation.IsPlaying("Attack" + _status._attack[index]))
            {
                AudioManager.Instance.AddAudio(transform.position, "Dino_Attack");
                // Hitting finalObject sets the global shake flag and hurts the player; any other
                // target is damaged only while still inside attack range, otherwise Chase is
                // requested.
                if (_target == finalObject)
                {
                    Global.isShake = true;
                    GameManager.instance.HurtPlayer(_status._damage);
                }
                else
                {
                    if (Vector3.Distance(transform.position, _target.transform.position) < _status._attackRange)
                        _target.GetComponent<PersonStatus>().ApplyDamage(_status._damage, AS_BulletHiter.BodyRegion.Body, gameObject);
                    else _fsm.TranslateState("Chase");
                }
                // Wait follows each blow, and Wait's interval check spaces attacks by
                // _attackInternal from the time that StartAttack recorded.
                _fsm.TranslateState("Wait");
            }
        }

        protected virtual void OverAttack()
        {
            Rasterize(false);
        }

        protected virtual void StartAttack()
        {
            _animation.wrapMode = WrapMode.Once;
            // With an _attack array of length n, the index cycles through 1 to n-1 and never uses
            // slot 0. For n = 9: 8 gives 8 % 8 + 1 = 1. A length of 1 divides by zero.
            index++;
            index = (index - 1) % (_status._attack.Length - 1) + 1;
            _animation.Stop();
            _animation.CrossFade("Attack" + _status._attack[index], 0.1f, PlayMode.StopAll);
            Rasterize(true);
            // This start time feeds the interval check in UpdateWait.
            _status._timer = Time.time;
        }

        /// <summary>
        /// After 0.1 s, lerps the camera upward by delta over 1/frames of a second: with frames 5
        /// and delta 0.1, that is 0.1 units over 0.2 s. frametime is reset at the end so the next
        /// footstep starts a new shake.
        /// </summary>
        private IEnumerator Shake()
        {
            yield return new WaitForSeconds(0.1f);
            while (frametime < 1.0f / frames)
            {
                frametime += Time.deltaTime;
                GameManager.instance.FPSCamera.transform.localPosition = Vector3.Lerp(GameManager.instance.localCameraPositionTemp, GameManager.instance.localCameraPositionTemp + delta * Vector3.up, frametime / (1.0f / frames));
                yield return null;
            }
            frametime = 0;
        }

        protected BaseState BehitedState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Behited";
            _state.onStart += () =>
            {
                StartBehited();
            };
            _state.onOver += () =>
            {
                OverBehited();
            };
            _state.onUpdate += () =>
            {
                UpdateBehited();
            };
            return _state;
        }

        /// <summary>
        /// The first update after a hit decides: on the first hit _behited is set and the animal
        /// roars, and once it is set, later hits go straight to Chase.
        /// </summary>
        protected virtual void UpdateBehited()
        {
            if (_status._behited) _fsm.TranslateState("Chase");
            else
            {
                _status._behited = true;
                _fsm.TranslateState("Shout");
            }
        }

        protected virtual void OverBehited()
        {
            Rasterize(false);
        }

        protected virtual void StartBehited()
        {
            _animation.wrapMode = WrapMode.Once;
            // Behited only blends to the idle pose; the decision happens on the next update.
            _animation.CrossFade("Idle", 0.1f);
            Rasterize(true);
        }

        protected BaseState ShoutState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Shout";
            _state.onStart += () =>
            {
                StartShout();
            };
            _state.onOver += () =>
            {
                OverShout();
            };
            _state.onUpdate += () =>
            {
                UpdateShout();
            };
            return _state;
        }

        protected virtual void StartShout()
        {
            _animation.wrapMode = WrapMode.Once;
            _animation.CrossFade("Roar", 0.3f);
            // The roar broadcasts EnemyCall through AIContainer, and the enemies' EnemyCall
            // handler points them at finalObject.
            AIContainer.Instance.PlayAudioClip(_status._shoutClip);
            StateEvent evt = new StateEvent();
            evt.msg = EventType.EnemyCall;
            evt.obj = _target;
            AIContainer.Instance.BroadCastToEnemies(evt);
            Rasterize(true);
        }

        protected virtual void UpdateShout()
        {
            // The state is left near the end of the roar, at 90 %, or once the clip has stopped,
            // because a clip that plays once rewinds when it finishes.
            if (_animation["Roar"].normalizedTime > 0.9f || !_animation.IsPlaying("Roar"))
            {
                // With no target after the roar, the animal returns to its start state.
                if (_target != null)
                    _fsm.TranslateState("Chase");
                else _fsm.TranslateState(_startState);
            }
        }

        protected virtual void OverShout()
        {
            Rasterize(false);
        }

        protected BaseState DeathState()
        {
            StateWithEventMap _state = new StateWithEventMap();
            _state.name = "Death";
            _state.onStart += () =>
            {
                StartDeath();
            };
            _state.onOver += () =>
            {
                OverDeath();
            };
            _state.onUpdate += () =>
            {
                UpdateDeath();
            };
            return _state;
        }

        /// <summary>
        /// The death clip is chosen by the free space around the body, and the rigidbody's motion
        /// is zeroed here and on every death update so the body stays still.
        /// </summary>
        protected virtual void StartDeath()
        {
            _animation.wrapMode = WrapMode.Once;
            SelectDeathAnimation();
            _animation.CrossFade("Death" + range, 0.3f, PlayMode.StopAll);
            Rasterize(true);
            AIContainer.Instance.PlayAudioClip("Stegosaurus");
            rgd.velocity = Vector3.zero;
            rgd.angularVelocity = Vector3.zero;
        }

        protected virtual void UpdateDeath()
        {
            rgd.velocity = Vector3.zero;
            rgd.angularVelocity = Vector3.zero;
            // hasblood makes the blood effect spawn once, at 60 % of the death clip or when the
            // clip stops.
            if (hasblood) return;
            if (Mathf.Repeat(_animation["Death" + range].normalizedTime, 1.0f) > 0.6f || !_animation.IsPlaying("Death" + range))
            {
                AIContainer.Instance.blood(root_m);
                hasblood = true;
            }
        }

        protected virtual void OverDeath()
        {
            Rasterize(false);
        }
        #region

        public BaseState GetCurState()
        {
            return _fsm._curState;
        }

        /// <summary>
        /// range is the suffix of the chosen death clip, from 1 to 3, set by SelectDeathAnimation.
        /// </summary>
        private int range;
        /// <summary>
        /// hasStep records that the current animation cycle has already played its footstep.
        /// </summary>
        private bool hasStep;
        private bool hasblood;
        private Transform root_m;
        private Rigidbody rgd;
        [HideInInspector]
        public DinosaurStatus _status;
        [HideInInspector]
        protected FootprintComponent _footprint;
        private StateWithEventMap.StateAction action;
        private float frametime;
        private int frames = 5;
        private float delta = 0.1f;

        /// <summary>
        /// Plays one footstep per cycle: the flag clears while the cycle fraction is below time,
        /// and the first update past time plays the step clip, if there is one, and starts a shake.
        /// Example with time 0.6: at 0.2 the flag clears, at 0.65 the step plays, and at 0.9
        /// nothing more happens. Animals that are not visible make no steps.
        /// </summary>
        private void FootStep(string animationclip, float time = 0)
        {
            if (!_status.isvisible) return;
            if (Mathf.Repeat(_animation[animationclip].normalizedTime, 1.0f) < time) hasStep = false;
            if (hasStep) return;
            if (Mathf.Repeat(_animation[animationclip].normalizedTime, 1.0f) > time)
            {
                if (_audioSource && _status._stepClip) _audioSource.PlayOneShot(_status._stepClip);
                StartCoroutine(Shake());
                hasStep = true;
            }
        }

        /// <summary>
        /// Toggles the footprint component, then re-rasterizes the shared obstacle grid after each
        /// toggle.
        /// </summary>
        public void Rasterize(bool print)
        {
            _footprint.enabled = print;
            _obstacleGrid.Rasterize();
        }

        /// <summary>
        /// Casts a radius-1 sphere up to 4 units from root_m to the left, then right, then forward,
        /// and stops at the first free direction. The list therefore holds at most one value: 1 for
        /// left, 2 for right, 3 for forward. If all three are blocked, the clip defaults to 1.
        /// </summary>
        void SelectDeathAnimation()
        {
            RaycastHit hit;
            List<byte> range = new List<byte>();
            if (!Physics.SphereCast(root_m.position, 1, -transform.right, out hit, 4.0f)) //左
                range.Add(1);
            else if (!Physics.SphereCast(root_m.position, 1, transform.right, out hit, 4.0f)) //右
                range.Add(2);
            else if (!Physics.SphereCast(root_m.position, 1, transform.forward, out hit, 4.0f)) //前
                range.Add(3);
            if (range.Count == 0)
            {
                this.range = 1;
                return;
            }
            this.range = range[Random.Range(0, range.Count)];
        }
        #endregion
    }
}
