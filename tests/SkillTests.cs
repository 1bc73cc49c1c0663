/*
 * Casts each of Chip's skills by its internal skill name on a new stage and checks the attack that
 * cast records. That record is the BlastAttack, BulletAttack or fired projectile, with damage
 * expected as a multiple of Chip's damage stat, plus force, damage type, radius and hit count
 * where they matter. The records live in static lists that the tests read after the cast.
 * Assert.Single and index 0 hold only if those lists contain nothing but the current cast's
 * attacks, and this shared state is why the tests run one at a time.
 */
using System.Linq;
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using Xunit;

public class SkillTests : PluginTest
{
    /// <summary>
    /// Expects exactly one projectile and compares its prefab name, damage, force and damage type
    /// as one tuple. For example, Rockets pass 4 and 500, so a Chip with damage 12 needs a
    /// projectile hit of 48 with force 500.
    /// </summary>
    private static void AssertProjectile(CharacterBody chip, string prefab, float multiple, float force, DamageType damageType)
    {
        var projectile = Assert.Single(ProjectileManager.fired);
        var hit = projectile.GetComponent<ProjectileDamage>();
        Assert.Equal((prefab, chip.damage * multiple, force, damageType), (projectile.name, hit.damage, hit.force, hit.damageType));
    }

    [Fact]
    public void Headbutt_hits_in_front_for_15x_and_weakens()
    {
        var chip = Cast("Butt");
        var blast = Assert.Single(BlastAttack.fired);
        Assert.Equal((chip.damage * 15f, DamageType.ApplyMercExpose), (blast.baseDamage, blast.damageType));
        // Exactly one of the default beetles must fall inside the headbutt's blast.
        Assert.Equal(1, blast.result.hitCount);
    }

    [Fact]
    public void Headgun_fires_5_pellets_of_0_7x_to_85()
    {
        var chip = Cast("LBeam");
        var bullet = Assert.Single(BulletAttack.fired);
        Assert.Equal((5, chip.damage * 0.7f, 85f), (bullet.bulletCount, bullet.damage, bullet.maxDistance));
    }

    [Fact]
    public void Rockets_fire_a_4x_stunning_PaladinRocket_of_radius_5()
    {
        var chip = Cast("Rocket");
        AssertProjectile(chip, "PaladinRocket", 4f, 500f, DamageType.Stun1s);
        Assert.Equal(5f, ProjectileManager.fired[0].GetComponent<ProjectileImpactExplosion>().blastRadius);
    }

    [Fact]
    public void Vulcan_fires_15_weakening_bullets_of_0_4x_at_attack_speed_2()
    {
        var chip = Cast("wisp");
        // Attack speed is read after the cast and must be 2, the base attack speed LoadTests
        // expects.
        Assert.Equal(2f, chip.attackSpeed);
        Assert.Equal(15, BulletAttack.fired.Count);
        Assert.All(BulletAttack.fired, b => Assert.Equal((chip.damage * 0.4f, DamageType.ApplyMercExpose), (b.damage, b.damageType)));
    }

    [Fact]
    public void Zoom_dashes_forward_and_stuns_for_2x_where_it_ends()
    {
        var chip = Cast("Z");
        var blast = Assert.Single(BlastAttack.fired);
        // The blast ends beyond z 1 while Chip's x stays 0, which shows the dash went straight
        // ahead along z.
        Assert.True(blast.position.z > 1f && chip.transform.position.x == 0f);
        Assert.Equal((chip.damage * 2f, DamageType.Stun1s), (blast.baseDamage, blast.damageType));
        // Two of the default beetles must be caught where the dash ends.
        Assert.Equal(2, blast.result.hitCount);
    }

    [Fact]
    public void Slam_Dunk_leaps_and_stuns_for_1x_in_radius_5_on_landing()
    {
        var chip = Host.Stage(Host.beetles);
        // Host.Cast returns the cast's duration, which is needed here to check the time spent in
        // the air.
        var seconds = Host.Cast(chip, Host.Skills().Single(s => s.skillName == "Slam"));
        // The stun blast is the first record; a second blast follows only when the stun hits
        // something.
        var stun = BlastAttack.fired[0];
        // Over 0.4 seconds in the air, a landing more than 5 ahead and y exactly 0 together show a
        // leap that comes down on the ground.
        Assert.True(seconds > 0.4f && stun.position.z > 5f && stun.position.y == 0f);
        Assert.Equal((chip.damage, DamageType.Stun1s, 5f), (stun.baseDamage, stun.damageType, stun.radius));
    }

    [Fact]
    public void Slam_Dunk_fires_the_5x_blast_of_radius_15_only_when_the_stun_blast_hit()
    {
        // A lone beetle 50 behind Chip is out of reach of the landing, so only the stun blast
        // fires and it hits nothing.
        var chip = Cast("Slam", new Vector3(0f, 0f, -50f));
        var landing = Assert.Single(BlastAttack.fired).position;
        Assert.Equal(0, BlastAttack.fired[0].result.hitCount);

        // The second stage puts a beetle exactly where the first cast landed, which relies on the
        // leap landing at the same point each time, so the stun hits and the big blast follows.
        chip = Cast("Slam", landing);
        Assert.Equal(2, BlastAttack.fired.Count);
        Assert.Equal((chip.damage * 5f, 15f), (BlastAttack.fired[1].baseDamage, BlastAttack.fired[1].radius));
    }

    [Fact]
    public void Big_Ball_launches_a_7x_BellBall_and_shoves_Chip_back()
    {
        var chip = Cast("Hel");
        AssertProjectile(chip, "BellBall", 7f, 5000f, DamageType.Generic);
        // Chip's z ending below 0 means it moved backward along z during the cast.
        Assert.True(chip.transform.position.z < 0f);
    }

    [Fact]
    public void Annihilation_fires_a_1_3x_igniting_PaladinRocket()
    {
        var chip = Cast("Nuke");
        AssertProjectile(chip, "PaladinRocket", 1.3f, 100f, DamageType.IgniteOnHit);
    }
}
