using EntityStates;
using RoR2;
using UnityEngine;

namespace Chip.EntityStates
{
    public class HeadState : BaseSkillState
    {
        public float baseDuration = 0.5f;
        public static float reach = 2f;
        public static float blastRadius = 3f;
        private float duration;

        public override void OnEnter()
        {
            base.OnEnter();
            // At 2.0 attack speed the state lasts 0.25 s.
            duration = baseDuration / attackSpeedStat;
            var aimRay = GetAimRay();
            StartAimMode(aimRay, 0.2f);
            if (isAuthority)
            {
                // A melee hit just in front of the head, along the aim. Fifteen times body damage,
                // inflicting Weaken.
                new BlastAttack()
                {
                    attacker = gameObject,
                    baseDamage = characterBody.damage * 15f,
                    baseForce = 500f,
                    crit = RollCrit(),
                    damageType = DamageType.ApplyMercExpose,
                    falloffModel = BlastAttack.FalloffModel.None,
                    procCoefficient = 1f,
                    radius = blastRadius,
                    position = aimRay.origin + aimRay.direction * reach,
                    attackerFiltering = AttackerFiltering.NeverHitSelf,
                    teamIndex = teamComponent.teamIndex
                }.Fire();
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
