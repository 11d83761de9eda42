/*
 * Drives a menu sniper that plays a random attack animation on a fixed timer and provides public
 * methods that spawn a muzzle effect with sound and play a bolt animation. Update compares the
 * time since level load against the time of the last shot, and Shoot cross-fades to one of two
 * attack clips. ShowShootParticle clones the effect at a marker transform and parents it there, so
 * the effect follows the marker.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.SWAT
{
    public class MainMenuSniper : MonoBehaviour
    {
        public Transform ShootParticle;

        public Transform ShootParticlePosition;

        Animation mAnimation;
        /// <summary>
        /// Seconds between shots, limited to 5–1000 in the Inspector.
        /// </summary>
        [Range(5, 1000)]
        public float ShootTime = 10;
        /// <summary>
        /// Time since level load of the last shot; starting at 0 means the first shot waits a full
        /// ShootTime after the level loads.
        /// </summary>
        float LastShootTime;
        AudioSource mAudioSource;
        // Use this for initialization

        void Awake()
        {
            mAnimation = GetComponent<Animation>();
            mAudioSource = GetComponent<AudioSource>();
            LastShootTime = 0;
        }

        string IdleAnimtationStr = "Idle";

        string BoltAnimtationStr = "Add";

        string StandAttackAnimtationStr = "Attack01";

        string KneelAttackAnimtationStr = "Attack02";

        /// <summary>
        /// Plays the bolt clip, then fades back to Idle over one second.
        /// </summary>
        public void Bolt()
        {
            mAnimation.Play(BoltAnimtationStr);
            mAnimation.CrossFade(IdleAnimtationStr, 1);
        }

        // Update is called once per frame
        void Update()
        {
            // With ShootTime 10 a shot fires when more than 10 seconds have passed, at about 10,
            // 20, 30 and so on; the timestamp is reset before shooting.
            if (Time.timeSinceLevelLoad - LastShootTime > ShootTime)
            {
                LastShootTime = Time.timeSinceLevelLoad;
                Shoot();
            }
        }


        void Shoot()
        {
            // The integer Random.Range(0, 2) returns 0 or 1, so the standing and kneeling attacks
            // each come up half the time.
            mAnimation.CrossFade(UnityEngine.Random.Range(0, 2) == 0 ? StandAttackAnimtationStr : KneelAttackAnimtationStr, 0.2f);
        }

        public void ShowShootParticle()
        {
            Transform obj = Instantiate(ShootParticle, ShootParticlePosition.position, ShootParticlePosition.rotation) as Transform;
            // Parented to the marker and zeroed locally, so the effect stays on the marker as it
            // moves.
            obj.parent = ShootParticlePosition;
            obj.transform.localPosition = Vector3.zero;
            mAudioSource.Play();
        }
        public void HideShootParticle()
        {
        }
    }
}
