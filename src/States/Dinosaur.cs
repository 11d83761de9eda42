/*
 * Specializes Animal for dinosaurs that hunt people. It ticks the current state every frame and,
 * while idle, walking or chasing a person, looks for the nearest living person who is within
 * sensing range and in front of it. A newly found person becomes the target and the machine
 * switches to Chase. Walk and Chase rescan on every fifth update using the frames counter; chasing
 * finalObject skips the rescan, and so does chasing after the dinosaur has been hit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace States
{

    public class Dinosaur : Animal
    {
        public GameObject _eyes;//眼睛对象
        public WalkType walktype = WalkType.None;

        private int frames = 5;

        protected override void Awake()
        {
            base.Awake();
            AddStates();
        }

        void Update()
        {
            _fsm._curState.StateUpdate();
        }

        protected override void UpdateIdle()
        {
            base.UpdateIdle();
            StartNewRequest("Chase");
        }

        protected override void StartWalk()
        {
            base.StartWalk();
            _interaction._walkType = walktype;
        }

        protected override void UpdateWalk()
        {
            base.UpdateWalk();
            if (frames <= 0)
            {
                frames = 5;
                StartNewRequest("Chase");
            }
            frames--;
        }

        protected override void UpdateChase()
        {
            base.UpdateChase();
            if (_target == finalObject) return;
            if (!_status._behited && frames <= 0)
            {
                frames = 5;
                StartNewRequest("Chase");
            }
            frames--;
        }

        protected override void OverAttack()
        {
            base.OverAttack();
        }

        /// <summary>
        /// Returns null for a null or empty list, otherwise the persons not in Death and closer
        /// than sensingRange.
        /// </summary>
        List<Person> CheckDistance(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
            {
                return null;
            }
            var result = new List<Person>();
            foreach (var item in persons)
            {
                if (item._fsm.EqualsCurState("Death"))
                {
                    continue;
                }
                if (Vector3.Distance(this.transform.position, item.transform.position) < _status.sensingRange)
                {
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Keeps the closest person ahead of the dinosaur, meaning a positive dot product between
        /// forward and the direction to them; minRange shrinks to each closer match. Returns null
        /// if no person qualifies.
        /// </summary>
        GameObject GetTheNearestPerson(List<Person> persons)
        {
            if (persons == null || persons.Count == 0)
            {
                return null;
            }
            var minRange = _status.sensingRange;
            GameObject person = null;
            foreach (var item in persons)
            {
                if (Vector3.Distance(this.transform.position, item.transform.position) < minRange)
                {
                    if (Vector3.Dot(this.transform.forward, (item.transform.position - this.transform.position).normalized) > 0)
                    {
                        minRange = Vector3.Distance(this.transform.position, item.transform.position);
                        person = item.gameObject;
                    }
                }
            }
            return person;
        }

        protected void StartNewRequest(string nextState)
        {
            var target = GetTheNearestPerson(CheckDistance(AIContainer.Instance.persons));
            // An unchanged target causes no restart, so a chase in progress is not reset on every
            // scan.
            if (target == null || _target == target)
            {
                return;
            }
            _target = target;
            _interaction.StartNewRequest();
            _fsm.TranslateState(nextState);
        }
    }
}
