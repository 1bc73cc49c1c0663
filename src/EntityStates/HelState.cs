/*
 * On entering, shoves the body backward against its aim and fires one heavy projectile along the
 * aim ray, then waits out the duration before returning to main. Body mass and acceleration are
 * read first because the shove is scaled by both. The shove and the projectile happen only on the
 * authority.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace Chip.EntityStates
{
    public class HelState : BaseSkillState

    {
        public float baseDuration = 1f;
        private float duration;
        public GameObject projectile = Resources.Load<GameObject>("prefabs/projectiles/BellBall");
        public GameObject boomfab = Resources.Load<GameObject>("prefabs/effects/muzzleflashes/TreebotShockwaveEffect");

        public override void OnEnter()

        {
            base.OnEnter();
            // At attack speed 2 the state lasts 1 / 2 = 0.5 seconds.
            duration = baseDuration / attackSpeedStat;
            Util.PlaySound("", gameObject);
            var ray = GetAimRay();
            var aimOrigin = ray.origin;
            var originDistance = aimOrigin.magnitude;
            var originDirection = aimOrigin / originDistance;
            var bodyMass = 1f;



            // Mass stays 1 when the body has no character motor.
            if (characterBody.characterMotor) bodyMass = characterBody.characterMotor.mass;
            var shoveSuitability = global::EntityStates.Treebot.Weapon.FireSonicBoom.shoveSuitabilityCurve.Evaluate(bodyMass);
            // Stats are recalculated before acceleration is read, so the shove uses the current
            // value.
            characterBody.RecalculateStats();
            var bodyAcceleration = characterBody.acceleration;
            var launchVelocity = originDirection;
            var ySpeed = Trajectory.CalculateInitialYSpeedForHeight(Mathf.Abs(10f - originDistance), -bodyAcceleration) *
                       Mathf.Sign(10f - originDistance);
            launchVelocity *= ySpeed;
            launchVelocity.y = 0.02f;
            if (isAuthority && characterBody && characterBody.characterMotor)
            {
                var shoveHeight = characterBody.characterMotor.isGrounded ? 10f : 10f;
                // The shove speed is the initial vertical speed needed to reach a height of 10
                // units, with the body's acceleration acting as gravity.
                var force = Trajectory.CalculateInitialYSpeedForHeight(shoveHeight, -bodyAcceleration);
                // Negating the aim direction pushes the body away from where it aims, and the
                // force is scaled by body mass.
                characterBody.characterMotor.ApplyForce(-force * bodyMass * ray.direction);
            }
            // Fired on the authority alone, at seven times body damage with a force of 5000.
            if (isAuthority) ProjectileManager.instance.FireProjectile(projectile, ray.origin, Util.QuaternionSafeLookRotation(ray.direction), gameObject, characterBody.damage * 7f, 5000f, RollCrit());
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
