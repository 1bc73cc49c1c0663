/*
 * Checks what loading the plugin leaves behind. The first test covers Chip's body prefab in the
 * body catalog, with its six base stats, its name and description text and a portrait texture. The
 * second covers the loadout's four slots, with each variant's name, description and icon, and the
 * single registered sound bank. Both tests rely on PluginTest's static constructor, which loads
 * the plugin once before any test runs.
 */
using System.Linq;
using R2API;
using R2API.AssetPlus;
using RoR2;
using Xunit;

public class LoadTests : PluginTest
{
    [Fact]
    public void Awake_registers_Chip_in_the_body_catalog_with_its_stats_and_tokens()
    {
        var body = BodyCatalog.FindBodyPrefab("Chip").GetComponent<CharacterBody>();
        Assert.Equal((12f, 170f, 20f, 2f, 2f, 8f), (body.baseDamage, body.baseMaxHealth, body.baseArmor, body.baseRegen, body.baseAttackSpeed, body.baseMoveSpeed));
        Assert.Equal("Chip", Language.GetString(body.baseNameToken));
        var survivor = SurvivorAPI.survivors.Single(s => s.bodyPrefab == body.gameObject);
        Assert.StartsWith("His name is Chip.", Language.GetString(survivor.descriptionToken));
        Assert.Equal(128, body.portraitIcon.width);
    }

    [Fact]
    public void The_loadout_holds_every_variant_in_order_with_its_text_and_icon()
    {
        // Each slot becomes a list of display names, so the expected array fixes both the order of
        // the slots and the order of the variants within each one.
        var slots = Host.Slots(Host.chipPrefab).Select(slot => slot.skillFamily.variants.Select(v => Language.GetString(v.skillDef.skillNameToken)));
        Assert.Equal(new[]
        {
            new[] { "Headbutt", "Headgun" },
            new[] { "Burst-Fire Rockets", "Vulcan", "He Be Zoomin'" },
            new[] { "Slam Dunk", "Chip's Big Ball" },
            new[] { "United We Stand", "Annihilation" }
        }, slots);
        Assert.All(Host.Skills(), skill =>
        {
            // Text equal to its own token counts as missing here, so each name and description
            // must have registered text.
            Assert.NotEqual(skill.skillNameToken, Language.GetString(skill.skillNameToken));
            Assert.NotEqual(skill.skillDescriptionToken, Language.GetString(skill.skillDescriptionToken));
            Assert.True(skill.icon.rect.width > 0);
        });
        // Exactly one bank passes, so a bank registered twice fails as much as none.
        Assert.Single(SoundBanks.banks);
    }
}
