/*
 * A leap skill state for a character. On entering, the client with authority launches the body
 * along the aim direction with a raised vertical part, turns off air control and grants immunity
 * to fall damage. FixedUpdate waits for the minimum duration. It then detonates when a movement
 * hit has been flagged or the body has just landed. The detonation is a small stunning blast,
 * followed by a larger blast at five times the damage when the first one hit anything. After that
 * the state machine returns to its main state. OnExit undoes each change made in OnEnter.
 */
using UnityEngine;
using RoR2;
using EntityStates;
using UnityEngine.Networking;

namespace Chip.EntityStates
{
    public class MoveState : BaseCharacterMain
    {
        /// <summary>
        /// Static tuning values are shared by every instance of this state. Changing one affects
        /// all leaps.
        /// </summary>
        public static float minimumDuration = 0.4f;
        public static float blastRadius = 5f;
        public static float airControl = 0f;
        public static float aimVelocity = 1f;
        public static float upwardVelocity = 0.02f;
        public static float forwardVelocity = 16f;
        public static float minimumY = 2f;
        public static float minYVelocityForAnim = 0.5f;
        public static float maxYVelocityForAnim = 10f;
        public static string leapSoundString;
        public Vector3 blastBonusForce;
        public GameObject blastImpactEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/CrocoChainableLeapExplosion");
        public GameObject blastEffectPrefab = Resources.Load<GameObject>("prefabs/effects/impacteffects/CrocoChainableLeapExplosion");
        public GameObject blastEffectPrefab2 = Resources.Load<GameObject>("prefabs/effects/omnieffect/OmniExplosionVFX");
        public static string soundLoopStartEvent;
        public static string soundLoopStopEvent;
        public static NetworkSoundEventDef landingSound;
        /// <summary>
        /// Holds the motor's air control from before the leap, so OnExit can put it back.
        /// </summary>
        private float previousAirControl;
        private bool detonateNextFrame = false;
        protected bool isCritAuthority;


        public override void OnEnter()
        {
            base.OnEnter();

            previousAirControl = characterMotor.airControl;
            characterMotor.airControl = airControl;
            Vector3 aimDirection = base.GetAimRay().direction;

            if (base.isAuthority)
            {
                characterBody.isSprinting = true;
                // The aim ray is a unit vector, so with minimumY at 2 the y part is lifted to 2.
                // For example, a flat aim of (0,0,1) becomes (0,2,1), which normalizes to about
                // (0,0.894,0.447).
                aimDirection.y = Mathf.Max(aimDirection.y, minimumY);
                // With aimVelocity 1 and a move speed of 7, the flat-aim example gives about
                // (0,6.26,3.13). Adding upwardPush and forwardPush brings the launch velocity to
                // about (0,6.28,19.13).
                Vector3 forceVector = aimDirection.normalized * aimVelocity * moveSpeedStat;
                Vector3 upwardPush = Vector3.up * upwardVelocity;
                // The aim is flattened onto the ground plane before normalizing, so the forward
                // push stays horizontal. If the aim points straight up, Unity normalizes the zero
                // vector to zero and there is no forward push.
                Vector3 forwardPush = new Vector3(aimDirection.x, 0f, aimDirection.z).normalized * forwardVelocity;
                // The motor is ungrounded first so that ground snapping does not cancel the new
                // upward velocity.
                characterMotor.Motor.ForceUnground();
                characterMotor.velocity = forceVector + upwardPush + forwardPush;
                // The crit is rolled once and shared by both blasts fired on landing.
                this.isCritAuthority = base.RollCrit();
            }

            // This flag is set on every instance, not only the authority, and OnExit clears it.
            base.characterBody.bodyFlags |= CharacterBody.BodyFlags.IgnoreFallDamage;

            GetModelTransform().GetComponent<AimAnimator>().enabled = true;

            PlayCrossfade("Gesture, Override", "Leap", 0.1f);
            PlayCrossfade("Gesture, AdditiveHigh", "Leap", 0.1f);
            PlayCrossfade("Gesture, Override", "Leap", 0.1f);

            Util.PlaySound(leapSoundString, base.gameObject);

            characterDirection.moveVector = aimDirection;

            if (base.isAuthority)
            {
                // The handler is only attached on authority, which matches the removal in OnExit
                // under the same condition.
                base.characterMotor.onMovementHit += OnMovementHit;
            }

            Util.PlaySound(soundLoopStartEvent, this.gameObject);
        }

        /// <summary>
        /// The hit only sets a flag, so detonation still waits in FixedUpdate for minimumDuration.
        /// A hit that comes earlier stays flagged and fires once that age is reached.
        /// </summary>
        private void OnMovementHit(ref CharacterMotor.MovementHitInfo movementHitInfo)
        {
            detonateNextFrame = true;
        }

        protected override void UpdateAnimationParameters()
        {
            base.UpdateAnimationParameters();

            // The vertical speed is mapped from the 0.5–10 range onto 0–0.97. For example, a y
            // speed of 5.25 gives 0.5 × 0.97 ≈ 0.485, and speeds at or below 0.5 give 0.
            float value = 0.97f * Mathf.Clamp01(Util.Remap(base.estimatedVelocity.y, minYVelocityForAnim, maxYVelocityForAnim, 0f, 1f));
            base.modelAnimator.SetFloat("LeapCycle", value, 0.1f, Time.deltaTime);
        }

        public override void OnExit()
        {
            Util.PlaySound(MoveState.soundLoopStopEvent, this.gameObject);

            if (base.isAuthority)
            {
                base.characterMotor.onMovementHit -= OnMovementHit;
            }

            base.characterBody.bodyFlags &= ~CharacterBody.BodyFlags.IgnoreFallDamage;

            characterMotor.airControl = previousAirControl;
            characterBody.isSprinting = false;
            // GetLayerIndex returns -1 when the animator has no such layer, so the impact
            // animation is skipped in that case.
            int layerIndex = modelAnimator.GetLayerIndex("Impact");
            if (layerIndex >= 0)
            {
                modelAnimator.SetLayerWeight(layerIndex, 2f);
                PlayAnimation("Impact", "LightImpact");
            }
            PlayCrossfade("Gesture, Override", "BufferEmpty", 0.1f);
            PlayCrossfade("Gesture, AdditiveHigh", "BufferEmpty", 0.1f);

            base.OnExit();
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (base.isAuthority && base.characterMotor)
            {
                characterMotor.moveDirection = inputBank.moveVector;
                // The landing test looks for the moment the body goes from not stable on the
                // ground to stable, so standing on the ground does not trigger a detonation every
                // tick.
                if ((base.fixedAge >= minimumDuration) && (detonateNextFrame || (characterMotor.Motor.GroundingStatus.IsStableOnGround && !characterMotor.Motor.LastGroundingStatus.IsStableOnGround)))
                {
                    DoImpactAuthority();
                    BlastAttack.Result result = DetonateAuthority();

                    // The second, wider blast uses the same crit roll and foot position, but only
                    // after the first blast hit at least one target.
                    if (result.hitCount >= 1)
                    {
                        Vector3 footPosition = base.characterBody.footPosition;
                        EffectManager.SpawnEffect(blastEffectPrefab2, new EffectData
                        {
                            origin = footPosition,
                            scale = 15f
                        }, true);

                        new BlastAttack()
                        {
                            attacker = gameObject,
                            baseDamage = characterBody.damage * 5f,
                            baseForce = 5f,
                            bonusForce = blastBonusForce,
                            crit = isCritAuthority,
                            damageType = DamageType.Generic,
                            falloffModel = BlastAttack.FalloffModel.None,
                            procCoefficient = 0.8f,
                            radius = 15f,
                            position = footPosition,
                            attackerFiltering = AttackerFiltering.NeverHitSelf,
                            teamIndex = base.teamComponent.teamIndex
                        }.Fire();
                    }
                    outer.SetNextStateToMain();
                }
            }
        }

        /// <summary>
        /// A virtual hook for the landing feedback. It does nothing when no landing sound is
        /// assigned.
        /// </summary>
        protected virtual void DoImpactAuthority()
        {
            if (landingSound)
            {
                EffectManager.SimpleSoundEffect(landingSound.index, characterBody.footPosition, true);
            }
        }

        protected BlastAttack.Result DetonateAuthority()
        {
            Vector3 footPosition = characterBody.footPosition;
            EffectManager.SpawnEffect(blastEffectPrefab, new EffectData
            {
                origin = footPosition,
                scale = blastRadius
            }, true);

            // The result is returned so FixedUpdate can read hitCount and decide whether to fire
            // the second blast.
            return new BlastAttack()
            {
                attacker = gameObject,
                baseDamage = characterBody.damage,
                baseForce = 5f,
                bonusForce = blastBonusForce,
                crit = isCritAuthority,
                damageType = DamageType.Stun1s,
                falloffModel = BlastAttack.FalloffModel.None,
                procCoefficient = 1f,
                radius = blastRadius,
                position = footPosition,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
                teamIndex = base.teamComponent.teamIndex
            }.Fire();
        }

        /// <summary>
        /// Only interrupts of Skill priority or higher can cut the leap short.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority()
        {
            return InterruptPriority.Skill;
        }
    }
}
