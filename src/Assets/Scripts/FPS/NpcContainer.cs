/*
 * Scene-wide registry of spawned BaseNPCs that passes their outcomes to GameManager. An enemy kill
 * adds score. A killed hostage or a removed target records a CauseOfLose and calls
 * GameManager.ShowFree. ResetNpcs later uses that cause to decide which NPCs to restore. It also
 * configures newly spawned NPCs and passes chain calls to every member of a group.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class NpcContainer : MonoBehaviour
    {

        private static NpcContainer _instance;
        public static NpcContainer Instance { get { return _instance; } }
        public BaseNPC hostage;
        public List<BaseNPC> npcs = new List<BaseNPC>();
        public string[] EnemyClips;
        public string[] Clips;
        public CauseOfLose cause = CauseOfLose.None;
        private void Awake()
        {
            // Only the first instance to wake becomes Instance; later ones are not reachable
            // through it.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        internal void HurtPlayer(int attackDamage)
        {
            GameManager.instance.HurtPlayer(attackDamage);
        }

        internal void KillEnemy(int score, bool isTarget)
        {
            // The score is added to _CurScore here and also passed on to GameManager.KillEnemy.
            GameManager.instance._CurScore += score;
            GameManager.instance.KillEnemy(score);
        }

        internal void KillHostage(BaseNPC baseNPC)
        {
            cause = CauseOfLose.KillHostage;
            StartCoroutine(ShowFree(baseNPC));
        }

        /// <summary>
        /// Pauses the game at once and calls ShowFree 0.6 s of scaled game time later.
        /// </summary>
        IEnumerator ShowFree(BaseNPC baseNPC)
        {
            GameManager.instance.IsGamePause = true;
            yield return new WaitForSeconds(0.6f);
            GameManager.instance.ShowFree();
        }

        internal void RemoveNpc(BaseNPC baseNPC)
        {
            // Only removing a target counts as a loss, and the NPC is not taken out of npcs here.
            if (baseNPC.isTarget)
            {
                cause = CauseOfLose.RunOut;
                GameManager.instance.ShowFree();
            }
        }

        public enum CauseOfLose
        {
            TimeOut,
            Death,
            RunOut,
            KillHostage,
            None
        }

        public void ResetNpcs()
        {
            // Only RunOut and KillHostage reset NPCs, and both skip dead enemies so they stay
            // dead; any other cause resets none.
            switch (cause)
            {
                case CauseOfLose.RunOut:
                    foreach (BaseNPC baseNPC in npcs)
                    {
                        if (baseNPC.isEnemy && baseNPC.state == BaseNPC.NPCState.Dead)
                        {
                            continue;
                        }
                        baseNPC.ResetNpc();
                    }
                    break;
                case CauseOfLose.KillHostage:
                    foreach (BaseNPC baseNPC in npcs)
                    {
                        if (baseNPC.isEnemy && baseNPC.state == BaseNPC.NPCState.Dead)
                        {
                            continue;
                        }
                        baseNPC.ResetNpc();
                    }
                    break;
            }
            // FindGameObjectWithTag returns a single object, so at most one bullet is destroyed
            // per call.
            Destroy(GameObject.FindGameObjectWithTag("Bullet"));
            cause = CauseOfLose.None;
        }

        internal bool CheckHeroDead()
        {
            if (GameManager.instance.HeroHP <= 0)
                return true;
            return false;
        }

        internal void Chain(int groupIndex)
        {
            // Every registered NPC whose groupIndex equals the given group has its Chain called.
            foreach (BaseNPC baseNPC in npcs)
            {
                if (baseNPC.groupIndex == groupIndex)
                    baseNPC.Chain();
            }
        }

        public void InitNpc(BaseNPC npc, GameObject[] nodes, Line.Mode mode, bool isEnemy, bool haveGun, bool isTarget, bool chain, int group, AudioClip[] shootSounds, AudioClip shoutSound)
        {//初始化
            npc.Init(nodes, mode, isEnemy, haveGun,chain, group,shoutSound);
            // Armed NPCs get the enemy animation clips and the shooting sounds; unarmed ones get
            // the plain clips.
            if (haveGun)
            {
                npc.SetAnimationHash(EnemyClips);
                npc.ShootSounds = shootSounds;
            }
            else
            {
                npc.SetAnimationHash(Clips);
            }
            // isTarget can only be set to true here, never cleared.
            if (isTarget)
            {
                npc.isTarget = isTarget;
            }
        }
    }
}
