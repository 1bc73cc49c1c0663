/*
 * Fires a burst of single bullets that apply Expose on hit, then ends after a set time. OnEnter
 * derives the duration, the shot interval and the shot cap from attack speed, and it fires the
 * first bullet. FixedUpdate fires the rest on a fixed cadence while totalBulletsFired is below
 * bulletCount. The authority leaves once fixedAge reaches duration.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace Chip.EntityStates
{
    public class AntiWispState : BaseSkillState
    {
        public static float baseDurationBetweenShots = 0.1f;
        public static float totalDuration = 0.84f;
        public static float bulletRadius = 3.5f;
        public static int baseBulletCount = 15;
        public static string fireBarrageSoundString = "Play_commando_R";
        public static float recoilAmplitude = 1.5f;
        public static GameObject effectPrefab;
        public static float spreadBloomValue;
        private int totalBulletsFired;
        private int bulletCount;
        public float baseDuration = 0.5f;
        private float duration;
        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/HitsparkCommandoShotgun");
        public GameObject tracerEffectPrefab = Resources.Load<GameObject>("prefabs/effects/tracers/TracerCommandoShotgun");
        public float stopwatchBetweenShots;

        private Animator modelAnimator;
        private float durationBetweenShots;

        public override void OnEnter()
        {
            base.OnEnter();
            characterBody.SetSpreadBloom(0.2f);
            // Attack speed is halved here. At attack speed 1 the state lasts 0.84 / 0.5 = 1.68
            // seconds, and at attack speed 2 it lasts 0.84.
            duration = totalDuration / (attackSpeedStat / 2);
            durationBetweenShots = baseDurationBetweenShots / attackSpeedStat;
            // The cap is truncated. At attack speed 1 it is (int)7.5 = 7 bullets, and at 2 it is
            // 15. Below 2/15 it is 0, which leaves only the opening shot.
            bulletCount = (int)(baseBulletCount * (attackSpeedStat/2));
            modelAnimator = GetModelAnimator();
            if (characterBody) characterBody.SetAimTimer(0.35f);
            FireBullet();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            stopwatchBetweenShots += Time.fixedDeltaTime;
            if (stopwatchBetweenShots >= durationBetweenShots && totalBulletsFired < bulletCount)
            {
                // Subtracting the interval, rather than zeroing the stopwatch, keeps the leftover
                // time so the cadence does not drift. At most one bullet fires per tick.
                stopwatchBetweenShots -= durationBetweenShots;
                FireBullet();
            }

            if (fixedAge >= duration && isAuthority) outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }

        private void FireBullet()
        {
            Ray aimRay = GetAimRay();
            var muzzleName = "MuzzleRight";
            if (modelAnimator && effectPrefab)
                EffectManager.SimpleMuzzleFlash(effectPrefab, gameObject, muzzleName, false);
            // Recoil, spread bloom, the shot count and the sound happen on every client. The
            // bullet itself is fired only by the authority.
            AddRecoil(-0.8f * recoilAmplitude, -1f * recoilAmplitude, -0.1f * recoilAmplitude, 0.15f * recoilAmplitude);
            if (isAuthority)
                new BulletAttack
                {
                    owner = gameObject,
                    weapon = gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 0f,
                    maxSpread = 3.1f,
                    bulletCount = 1,
                    damage = characterBody.damage * 0.4f,
                    force = 10f,
                    tracerEffectPrefab = tracerEffectPrefab,
                    muzzleName = muzzleName,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = Util.CheckRoll(critStat, characterBody.master),
                    radius = bulletRadius,
                    smartCollision = true,
                    damageType = DamageType.ApplyMercExpose,
                    procCoefficient = 0.55f
                }.Fire();
            characterBody.AddSpreadBloom(spreadBloomValue);
            totalBulletsFired++;
            Util.PlaySound(fireBarrageSoundString, gameObject);
        }
    }
}
