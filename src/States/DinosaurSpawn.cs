/*
 * Spawns one dinosaur after delay seconds. It instantiates the prefab and links its path agent to
 * the PathManager under this spawner's parent. It then creates a hidden health bar that follows
 * the HpSlider child and adds a Dinosaur, copying this spawner's settings onto the dinosaur's
 * status. Finally, the enemy is registered with AIContainer, announced, and a warning sound is
 * played.
 */
using UnityEngine;
using System.Collections;


namespace States
{
    public class DinosaurSpawn : MonoBehaviour
    {
        public string startState;
        public GameObject personPrefab;
        public GameObject finalObject;
        public GameObject[] patrolPoint;
        public GameObject hpSliderPrefab;
        public int hp;
        public int damage;
        public float walkSpeed;
        public float runSpeed;
        public float hearRange;
        public float sensingRange;
        public bool spawnOnce = true;
        public float delay = 5.0f;
        public WalkType walktype = WalkType.None;

        AudioClip WarningClip;
        void Start()
        {
            StartCoroutine(Spawn());
        }

        IEnumerator Spawn()
        {
            yield return new WaitForSeconds(delay);

            GameObject temp = Instantiate(personPrefab, transform.position, transform.rotation) as GameObject;
            temp.GetComponent<PathAgentComponent>().m_pathManager = transform.parent.Find("PathManager").GetComponent<PathManagerComponent>();
            var hpSlider = NGUITools.AddChild(GameManager.instance.enemyHpSliderParent, hpSliderPrefab);
            UISlider slider = hpSlider.GetComponent<UISlider>();
            slider.value = 1.0f;
            UIFollowTarget followTarget = hpSlider.GetComponent<UIFollowTarget>();
            followTarget.target = temp.transform.Find("HpSlider");
            followTarget.uiCamera = GameManager.instance.UICamera;
            followTarget.gameCamera = GameManager.instance.FPSCamera.GetComponent<Camera>();
            hpSlider.SetActive(false);

            // Awake runs inside AddComponent, so _status and _interaction already exist for the
            // assignments below. The status's Start, which records hp as the maximum, and the
            // Dinosaur's Start, which enters startState, both run later.
            Dinosaur enemy = temp.AddComponent<Dinosaur>();
            enemy._status._slider = slider;
            enemy._status.hp = hp;
            enemy._status._damage = damage;
            enemy._status._walkSpeed = walkSpeed;
            enemy._status._runSpeed = runSpeed;
            enemy._status._hearRange = hearRange;
            enemy._status.sensingRange = sensingRange;
            enemy.finalObject = finalObject;
            enemy.walktype = walktype;
            if(walktype == WalkType.Patrol)
                enemy._interaction.m_patrolNodes = patrolPoint;
            enemy._startState = startState;

            // The status needs this link to post hit events and to remove the enemy from
            // AIContainer when destroyed.
            temp.GetComponent<DinosaurStatus>().dinosaur = enemy;
            AIContainer.Instance.enemies.Add(enemy);
            EventsHandle.Instance.EnemyIsComing();

            AIContainer.Instance.PlayAudioClip("Warning");

            Global.gunshooted = false;
        }
    }
}
