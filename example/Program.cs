// Loads the plugin as BepInEx would, prints the survivor and its loadout, then casts the skills
// named on the command line (every skill when none is named) and prints what each one did.
using System;
using System.Linq;
using R2API;
using R2API.AssetPlus;
using RoR2;
using RoR2.CharacterAI;
using RoR2.Projectile;
using UnityEngine;

Host.Load();
var prefab = Host.chipPrefab.GetComponent<CharacterBody>();
var survivor = SurvivorAPI.survivors.First(s => s.bodyPrefab == Host.chipPrefab);
var chip = Host.Stage(Host.beetles);
Console.WriteLine($"{Language.GetString(prefab.baseNameToken)} (body {prefab.name}): {Language.GetString(survivor.descriptionToken).Trim()}");
Console.WriteLine($"  level 1: health {chip.maxHealth}, regen {chip.regen}, damage {chip.damage}, attack speed {chip.attackSpeed}, crit {chip.crit}%, armor {chip.armor}, move speed {chip.moveSpeed}");
Console.WriteLine($"  portrait {prefab.portraitIcon.width}x{prefab.portraitIcon.height}; sound banks: {string.Join(", ", SoundBanks.banks.Select(b => $"id {b.Key}, {b.Value.Length} bytes"))}");

foreach (var (slot, skill) in Enum.GetValues<SkillSlot>().Zip(Host.Slots(Host.chipPrefab)))
{
    Console.WriteLine(slot + ":");
    foreach (var def in skill.skillFamily.variants.Select(v => v.skillDef))
        Console.WriteLine($"  {Language.GetString(def.skillNameToken)} [{def.skillName}]: {Language.GetString(def.skillDescriptionToken)} (icon {def.icon.rect.width}x{def.icon.rect.height})");
}

var skills = Host.Skills();
foreach (var name in args.Length > 0 ? args : skills.Select(s => s.skillName).ToArray())
{
    var skill = skills.FirstOrDefault(s => s.skillName == name);
    if (skill == null)
    {
        Console.Error.WriteLine($"No skill {name}: the loadout has {string.Join(", ", skills.Select(s => s.skillName))}.");
        return 1;
    }

    chip = Host.Stage(Host.beetles);
    var seconds = Host.Cast(chip, skill);
    var damage = chip.damage;
    Console.WriteLine($"\ncast {Language.GetString(skill.skillNameToken)} [{name}]: back to main after {seconds:0.00} s");
    foreach (var bullet in BulletAttack.fired.GroupBy(b => (b.damage, b.bulletCount, b.damageType, b.radius, b.maxDistance)))
        Console.WriteLine($"  {bullet.Count()} bullet attack(s): {bullet.Key.damage / damage:0.##}x, {bullet.Key.bulletCount} pellet(s), {bullet.Key.damageType}, radius {bullet.Key.radius}, range {bullet.Key.maxDistance}");
    foreach (var blast in BlastAttack.fired)
        Console.WriteLine($"  blast: {blast.baseDamage / damage:0.##}x, {blast.damageType}, radius {blast.radius}, at {blast.position}, hit {blast.result.hitCount}");
    foreach (var projectile in ProjectileManager.fired)
    {
        var hit = projectile.GetComponent<ProjectileDamage>();
        Console.WriteLine($"  projectile {projectile.name}: {hit.damage / damage:0.##}x, force {hit.force}, {hit.damageType}, blast radius {projectile.GetComponent<ProjectileImpactExplosion>().blastRadius}");
    }
    var moved = chip.transform.position;
    if (moved.magnitude > 0f)
        Console.WriteLine($"  Chip moved {moved.magnitude:0.##} {(moved.z >= 0f ? "forward" : "back")}, to {moved}");
    foreach (var master in MasterSummon.summoned)
    {
        var body = master.GetBody();
        var items = Enum.GetValues<ItemIndex>().Where(i => body.inventory.GetItemCount(i) > 0).Select(i => $"{i} x{body.inventory.GetItemCount(i)}");
        Console.WriteLine($"  summoned {body.name}: team {body.GetComponent<TeamComponent>().teamIndex}, offset {body.transform.position - chip.transform.position}, equipment {body.inventory.currentEquipmentIndex}, base max health {body.baseMaxHealth}, armor {body.baseArmor}, items [{string.Join(", ", items)}]");
        Console.WriteLine($"    skills: {string.Join(", ", Host.Slots(body.gameObject).Select(s => Language.GetString(s.skillFamily.variants[0].skillDef.skillNameToken)))}");
        Console.WriteLine($"    AI drivers: {string.Join(", ", master.gameObject.GetComponents<AISkillDriver>().Select(d => $"{d.customName ?? "(unnamed)"} ({d.skillSlot}: {d.requiredSkill.skillName})"))}");
    }
    var health = chip.GetComponent<HealthComponent>();
    if (MasterSummon.summoned.Count > 0)
        Console.WriteLine($"  Chip's barrier {health.barrier} of full combined health {health.fullCombinedHealth}, shield {health.shield}");
    if (Util.sounds.Count > 0)
        Console.WriteLine($"  sounds: {string.Join(", ", Util.sounds.GroupBy(s => s).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key))}");
}
return 0;
