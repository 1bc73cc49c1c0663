/*
 * Fires one five-pellet hitscan volley on entering and returns to main after a short wait scaled
 * by attack speed. Only the authority fires and plays the sound. Every side computes the duration,
 * but only the authority ends the state.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace Chip.EntityStates
{
    public class LaserState : BaseSkillState
    {
        public float baseDuration = 0.1f;
        private float duration;
        public GameObject hitEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/SquidTurretHitEffect");
        public GameObject tracerEffectPrefab = Resources.Load<GameObject>("prefabs/effects/tracers/TracerGoldGat");

        public override void OnEnter()
        {
            base.OnEnter();
            // At attack speed 1 the state lasts 0.1 seconds, and at 2 it lasts 0.05.
            duration = baseDuration / attackSpeedStat;
            var aimRay = GetAimRay();
            StartAimMode(aimRay, 0.2f);
            if (isAuthority)
            {
                new BulletAttack
                {
                    owner = gameObject,
                    weapon = gameObject,
                    origin = aimRay.origin,
                    aimVector = aimRay.direction,
                    minSpread = 3.3f,
                    maxSpread = characterBody.spreadBloomAngle,
                    bulletCount = 5,
                    procCoefficient = 0.6f,
                    damage = characterBody.damage * 0.7f,
                    force = 5f,
                    falloffModel = BulletAttack.FalloffModel.DefaultBullet,
                    tracerEffectPrefab = tracerEffectPrefab,
                    hitEffectPrefab = hitEffectPrefab,
                    isCrit = RollCrit(),
                    HitEffectNormal = false,
                    stopperMask = LayerIndex.world.mask,
                    smartCollision = true,
                    maxDistance = 85f
                }.Fire();
                Util.PlaySound("Play_commando_M1", gameObject);
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (fixedAge >= duration && isAuthority) outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
