using EntityStates;
using RoR2;
using UnityEngine;

namespace Chip.EntityStates
{
    public class DState : BaseSkillState
    {
        public float baseDuration = 0.4f;
        public static float speedCoefficient = 4f;
        public static float blastRadius = 5f;
        private float duration;
        private Vector3 dashVelocity;

        public override void OnEnter()
        {
            base.OnEnter();
            // At 2.0 attack speed the dash lasts 0.2 s.
            duration = baseDuration / attackSpeedStat;
            var aimDirection = GetAimRay().direction;
            // Only the flat part of the aim is kept, so the dash runs along the ground.
            dashVelocity = new Vector3(aimDirection.x, 0f, aimDirection.z).normalized * moveSpeedStat * speedCoefficient;
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!isAuthority) return;
            if (fixedAge < duration)
            {
                characterMotor.velocity = dashVelocity;
                return;
            }

            // Twice body damage where the dash ends, stunning for 1s.
            new BlastAttack()
            {
                attacker = gameObject,
                baseDamage = characterBody.damage * 2f,
                baseForce = 5f,
                crit = RollCrit(),
                damageType = DamageType.Stun1s,
                falloffModel = BlastAttack.FalloffModel.None,
                procCoefficient = 1f,
                radius = blastRadius,
                position = characterBody.footPosition,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                teamIndex = teamComponent.teamIndex
            }.Fire();
            outer.SetNextStateToMain();
        }

        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
