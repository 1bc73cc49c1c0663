/*
 * Fires one spread-out rocket when the skill starts, then holds the state briefly before returning
 * to main. OnEnter sets the duration and turns the body toward its aim, and on the authority it
 * sets up and fires the projectile. FixedUpdate only waits out the duration.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace Chip.EntityStates
{
    public class Anni : BaseSkillState
    {
        public float baseDuration = 0.15f;
        private float duration;
        public GameObject projectile = Resources.Load<GameObject>("prefabs/projectiles/PaladinRocket");

        public override void OnEnter()
        {
            base.OnEnter();
            // At attack speed 1.5 the state lasts 0.15 / 1.5 = 0.1 seconds.
            duration = baseDuration / attackSpeedStat;
            var aimRay = GetAimRay();
            StartAimMode(aimRay, 0.1f);
            if (isAuthority)
            {
                // The aim direction gets a random spread of at most 7 degrees.
                aimRay.direction = Util.ApplySpread(aimRay.direction, 0, 7, 1f, 1f, 0.0f, 0f);
                var projectileDamage = projectile.GetComponent<ProjectileDamage>();
                // The damage type and blast settings are written onto the prefab's components just
                // before the spawn call below uses that prefab.
                projectileDamage.damageType = DamageType.IgniteOnHit;
                var Explode = projectile.GetComponent<ProjectileImpactExplosion>();
                Explode.blastRadius = 5f;
                Explode.blastProcCoefficient = 0.9f;
                ProjectileManager.instance.FireProjectile(projectile, aimRay.origin, Util.QuaternionSafeLookRotation(aimRay.direction),
                    gameObject, characterBody.damage * 1.3f, 100f, RollCrit());
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            // Only the authority runs the base update and checks the timer to leave.
            if (isAuthority) base.FixedUpdate();
            if (fixedAge >= duration && isAuthority) outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
