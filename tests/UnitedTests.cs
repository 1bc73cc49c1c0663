/*
 * Covers the United We Stand special. It summons player-team beetles near Chip, built up from the
 * beetle body prefab and given an equipment, and it gives Chip a barrier. It stops summoning at
 * the team member limit, copies Chip's items only when the Allies Inherit Items setting is on, and
 * gives beetle bodies and masters Chip's skills and AI skill drivers. The beetle body loaded
 * through Resources is the reference for the summoned beetles' stats and skill names.
 */
using System.IO;
using System.Linq;
using BepInEx;
using Chip;
using RoR2;
using RoR2.CharacterAI;
using UnityEngine;
using Xunit;

public class UnitedTests : PluginTest
{
    private static readonly CharacterBody beetle = Resources.Load<GameObject>("prefabs/characterbodies/BeetleBody").GetComponent<CharacterBody>();

    /// <summary>
    /// Single throws unless each slot holds exactly one variant; the names come back in slot order.
    /// </summary>
    private static string[] SkillNames(GameObject body) => Host.Slots(body).Select(s => s.skillFamily.variants.Single().skillDef.skillName).ToArray();

    [Fact]
    public void United_summons_3_player_beetles_and_gives_Chip_a_full_barrier()
    {
        var chip = Cast("United");
        Assert.Equal(3, MasterSummon.summoned.Count);
        Assert.All(MasterSummon.summoned.Select(m => m.GetBody()), body =>
        {
            Assert.Equal((TeamIndex.Player, EquipmentIndex.Blackhole), (body.GetComponent<TeamComponent>().teamIndex, body.inventory.currentEquipmentIndex));
            // Summons must have 2.5 times the beetle's base max health, so a beetle base of 100
            // means 250, and armor of exactly 30.
            Assert.Equal((beetle.baseMaxHealth * 2.5f, 30f), (body.baseMaxHealth, body.baseArmor));
            var offset = body.transform.position - chip.transform.position;
            // Each summon must stand within 10 of Chip on both x and z.
            Assert.True(Mathf.Abs(offset.x) <= 10f && Mathf.Abs(offset.z) <= 10f);
        });
        var health = chip.GetComponent<HealthComponent>();
        // The check above 0 keeps a zero barrier from passing against a zero combined health.
        Assert.True(health.barrier > 0f && health.barrier == health.fullCombinedHealth);
        Assert.Contains("Roar", Util.sounds);
    }

    [Fact]
    public void United_summons_no_more_once_the_player_team_is_full()
    {
        var chip = Cast("United");
        var united = Host.Skills().Single(s => s.skillName == "United");
        // Without a cap, the first cast plus six more would summon 21 beetles; the count must
        // instead equal the team member limit.
        for (var i = 0; i < 6; i++) Host.Cast(chip, united);
        Assert.Equal(MasterSummon.teamMemberLimit, MasterSummon.summoned.Count);
    }

    [Fact]
    public void Allies_inherit_Chips_items_only_when_the_setting_is_on()
    {
        // The config file sits under the temporary ConfigPath that PluginTest sets, and the
        // setting must default to false.
        var cfg = File.ReadAllText(Path.Combine(Paths.ConfigPath, "com.TorvoNo.ChiptheBeetle.cfg"));
        Assert.Contains("Allies Inherit Items = false", cfg);
        Cast("United");
        Assert.All(MasterSummon.summoned, m => Assert.Equal(0, m.inventory.GetItemCount(ItemIndex.Syringe)));

        // The setting is static and shared by every test, so the finally block turns it back off
        // even if an assertion fails.
        Beetlegod.Inherit.Value = true;
        try
        {
            var chip = Cast("United");
            Assert.All(MasterSummon.summoned, m => Assert.Equal(
                (chip.inventory.GetItemCount(ItemIndex.Syringe), chip.inventory.GetItemCount(ItemIndex.Hoof)),
                (m.inventory.GetItemCount(ItemIndex.Syringe), m.inventory.GetItemCount(ItemIndex.Hoof))));
            // This keeps the comparison above from passing with zero items on both sides.
            Assert.True(chip.inventory.GetItemCount(ItemIndex.Syringe) > 0);
        }
        finally
        {
            Beetlegod.Inherit.Value = false;
        }
    }

    [Fact]
    public void AI_beetles_get_Chips_skills_and_the_drivers_that_use_them()
    {
        // The beetle body's four slots must each hold exactly one of Chip's skills, in this order.
        Assert.Equal(new[] { "Butt", "Rocket", "Slam", "Nuke" }, SkillNames(beetle.gameObject));
        var drivers = MasterCatalog.FindMasterPrefab("BeetleMaster").GetComponents<AISkillDriver>();
        // Each driver prints as its slot and required skill, and the expected order puts the
        // primary driver last.
        Assert.Equal(new[] { "Secondary Rocket", "Utility Slam", "Special Nuke", "Primary Butt" }, drivers.Select(d => $"{d.skillSlot} {d.requiredSkill.skillName}"));

        Cast("United");
        Assert.All(MasterSummon.summoned, m =>
        {
            // Each summoned master must carry exactly the four drivers and the same skills as the
            // beetle body.
            Assert.Equal(4, m.gameObject.GetComponents<AISkillDriver>().Length);
            Assert.Equal(SkillNames(beetle.gameObject), SkillNames(m.GetBody().gameObject));
        });
    }
}
