/*
 * Summons up to three allied beetles around the caster and tops up the caster's defenses, then
 * holds the state for a duration scaled by attack speed. The Inherit setting is read once on entry
 * and decides whether the beetles receive the caster's items.
 */
using EntityStates;
using RoR2;
using UnityEngine.Networking;

namespace Chip.EntityStates
{
    public class Unitedstate : BaseSkillState
    {
        public float baseDuration = 1.5f;
        private float duration;

        public override void OnEnter()
        {
            var inherit = Beetlegod.Inherit.Value;
            base.OnEnter();
            // At attack speed 1 the state lasts 1.5 seconds, and at 1.5 it lasts 1 second.
            duration = baseDuration / attackSpeedStat;
            var aimRay = GetAimRay();
            Util.PlaySound("Roar", gameObject);
            // Summons, barrier and shield are the server's to give, so they happen there.
            if (NetworkServer.active)
            {
                // Three beetles spawn while the team has room, each offset by up to 10 units on x and
                // z from the caster, on the player team.
                for (var i = 0; i < 3; i++)
                {
                    var master = new MasterSummon
                    {
                        masterPrefab = MasterCatalog.FindMasterPrefab("BeetleMaster"),
                        position = characterBody.transform.position - new UnityEngine.Vector3(UnityEngine.Random.Range(-10f, 10f), 0, UnityEngine.Random.Range(-10f, 10f)),
                        rotation = transform.rotation,
                        summonerBodyObject = null,
                        ignoreTeamMemberLimit = false,
                        teamIndexOverride = TeamIndex.Player
                    }.Perform();
                    // A failed summon returns no master and is skipped, so fewer than three
                    // beetles can appear.
                    if (!master) continue;
                    // Each beetle gets the Blackhole equipment, 2.5 times its base max health and
                    // a base armor of 30.
                    master.GetBody().inventory.SetEquipmentIndex(EquipmentIndex.Blackhole);
                    master.GetBody().baseMaxHealth *= 2.5f;
                    master.GetBody().baseArmor = 30;
                    if (inherit)
                    {
                        // The caster's items are added to each beetle's inventory.
                        master.GetBody().inventory.AddItemsFrom(characterBody.inventory);
                    }
                }

                // The barrier equals full combined health.
                healthComponent.AddBarrier(healthComponent.fullCombinedHealth);
                healthComponent.RechargeShieldFull();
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
