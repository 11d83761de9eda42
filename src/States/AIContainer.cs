/*
 * Scene-wide hub for the state-machine AI. It keeps lists of persons and enemy animals and
 * forwards StateEvents to each of their FSMs. Each frame it marks only the nearest enemy inside
 * the camera view as visible. It also attaches blood effects to hit transforms and plays one-shot
 * sounds through its own AudioSource.
 */
using UnityEngine;
using System.Collections.Generic;

namespace States
{
    public class AIContainer : MonoBehaviour
    {
		public GameObject[] safeAreas; 
		public bool CanTouch = false;
        public GameObject bloodProject;
        private static AIContainer _instance;
		public AudioSource audiosource;
        public static AIContainer Instance { get { return _instance; } }

        public List<Person> persons = new List<Person>();
        public List<Animal> enemies = new List<Animal>();

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
			
			// The camera and player are looked up by tag once, here, so both tagged objects must
			// exist when this wakes.
			FPSCamera = GameObject.FindGameObjectWithTag("FPSCamera").GetComponent<Camera>();
			player = GameObject.FindGameObjectWithTag("MainPlayer");
			audiosource = GetComponent<AudioSource>();

			if (audiosource) {
				// The stored Sound setting is doubled and capped at 1: 0.3 gives 0.6, and 0.7
				// gives 1.
				audiosource.volume = Mathf.Min(PlayerPrefs.GetFloat("Sound", 1f) * 2.0f, 1.0f);
			}
        }

        public void RemovePerson(Person person)
        {
            // Enemies are told the person has gone before it leaves the list.
            StateEvent evt = new StateEvent();
            evt.msg = EventType.TargetDisappear;
            evt.obj = person;
            BroadCastToEnemies(evt);
            persons.Remove(person);
        }

        public void RemoveEnemy(Dinosaur enemy)
        {
            enemies.Remove(enemy);
        }

        public void BroadCastToPersons(StateEvent evt)
        {
            foreach (var person in persons)
            {
                person._fsm.PostEvent(evt);
            }
        }

        public void BroadCastToEnemies(StateEvent evt)
        {
            foreach (var enemy in enemies)
            {
                enemy._fsm.PostEvent(evt);
            }
        }

        float minDistance = float.MaxValue;
        Animal enemy;
		private Camera FPSCamera;
		private GameObject player;
        void Update()
        {
			// Every enemy is first marked not visible. At most one ends up visible: the one
			// nearest the player among those whose first child renderer's bounds touch the camera
			// frustum.
			minDistance = float.MaxValue;
			enemy = null;
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes(FPSCamera);  
			foreach (var obj in enemies) {
				obj._status.isvisible = false;
				if (GeometryUtility.TestPlanesAABB(planes, obj.GetComponentInChildren<Renderer> ().bounds)) {
					if (Vector3.Distance (obj.transform.position, player.transform.position) < minDistance) {
						minDistance = Vector3.Distance (obj.transform.position, player.transform.position);
						enemy = obj;
					}
				}
			}
			if (enemy != null) {
				enemy._status.isvisible = true;
			}
		}

        public void blood(Transform trans)
        {
            if (bloodProject)
            {
                GameObject bloodClone = (GameObject)GameObject.Instantiate(bloodProject);
                bloodClone.transform.position = trans.position;
                bloodClone.transform.LookAt(trans.transform);
                // Parenting keeps the effect attached to the hit transform as it moves.
                bloodClone.transform.parent = trans;
            }
        }

		//清晰问题描述播放音效接口 封装 写出来方便修改
		public void PlayAudioClip(string clipname) {
			// Loads from an Audio folder under Resources; a missing clip loads as null and nothing
			// plays.
			AudioClip clip = Resources.Load<AudioClip> ("Audio/" + clipname);
			PlayAudioClip (clip);
		}

		public void PlayAudioClip(AudioClip clip) {
			if (audiosource && clip) {
				audiosource.PlayOneShot (clip);
			}
		}
    }
}
