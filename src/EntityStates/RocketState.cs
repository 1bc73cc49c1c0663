/*
 * Fires one stunning rocket when the skill starts and holds the state for a short time scaled by
 * attack speed. On the authority, OnEnter spreads the aim, sets the prefab's damage type and blast
 * settings, then fires. FixedUpdate only waits out the duration.
 */
using EntityStates;
using RoR2.Projectile;
using RoR2;
using UnityEngine;

namespace Chip.EntityStates
{
  public  class RocketState : BaseSkillState
    {
        public float baseDuration = 0.24f;
        private float duration;
        public GameObject projectile = Resources.Load<GameObject>("prefabs/projectiles/PaladinRocket");

        public override void OnEnter()
        {
            base.OnEnter();
            // At attack speed 1.2 the state lasts 0.24 / 1.2 = 0.2 seconds.
            duration = baseDuration / attackSpeedStat;
            var aimRay = GetAimRay();
            StartAimMode(aimRay, 0.15f);
            if (isAuthority)
            {
                // The spread here is at most 2.2 degrees.
                aimRay.direction = Util.ApplySpread(aimRay.direction, 0, 2.2f, 1f, 1f, 0.0f, 0f);
                var projectileDamage = projectile.GetComponent<ProjectileDamage>();
                projectileDamage.damageType = DamageType.Stun1s;
                var Explode = projectile.GetComponent<ProjectileImpactExplosion>();
                Explode.blastRadius = 5f;
                Explode.blastProcCoefficient = 1f;
                // The rocket deals 4 times body damage with force 500, and its damage type stuns
                // for one second.
                ProjectileManager.instance.FireProjectile(projectile, aimRay.origin, Util.QuaternionSafeLookRotation(aimRay.direction),
                    gameObject, characterBody.damage * 4f, 500f, RollCrit());
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            if (isAuthority) base.FixedUpdate();
            if (fixedAge >= duration && isAuthority) outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
