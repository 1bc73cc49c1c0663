// The host's part: what BepInEx and the game do around the plugin, and no more.
using System;
using System.Linq;
using Chip;
using EntityStates;
using RoR2;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Some beetles within reach of the headbutt and the blasts, and one far off.
    /// </summary>
    public static readonly Vector3[] beetles = { new Vector3(0f, 0f, 3f), new Vector3(2f, 0f, 5f), new Vector3(0f, 0f, 60f) };

    public static GameObject chipPrefab;

    /// <summary>
    /// What BepInEx does: the plugin on a GameObject, whose Config is its cfg file, and Awake.
    /// Then what the game does after the plugins load: the body catalog gathers its entries.
    /// </summary>
    public static void Load()
    {
        new GameObject("BepInEx_Manager").AddComponent<Beetlegod>().Awake();
        BodyCatalog.Init();
        chipPrefab = BodyCatalog.FindBodyPrefab("Chip");
    }

    /// <summary>
    /// The body's four skill slots, primary to special.
    /// </summary>
    public static GenericSkill[] Slots(GameObject body)
    {
        var locator = body.GetComponent<SkillLocator>();
        return new[] { locator.primary, locator.secondary, locator.utility, locator.special };
    }

    /// <summary>
    /// Every variant of the loadout, slot by slot.
    /// </summary>
    public static SkillDef[] Skills() => Slots(chipPrefab).SelectMany(slot => slot.skillFamily.variants).Select(variant => variant.skillDef).ToArray();

    /// <summary>
    /// A new stage: the old bodies are gone and the records cleared. Chip stands at the origin
    /// facing +z with the items a player picked up, and monster beetles stand where given.
    /// </summary>
    public static CharacterBody Stage(params Vector3[] beetlePositions)
    {
        foreach (var body in CharacterBody.instancesList) Object.DestroyImmediate(body.gameObject);
        BulletAttack.fired.Clear();
        BlastAttack.fired.Clear();
        ProjectileManager.fired.Clear();
        MasterSummon.summoned.Clear();
        Util.sounds.Clear();
        var chip = Spawn("PlayerMaster", chipPrefab, TeamIndex.Player, Vector3.zero);
        chip.inventory.GiveItem(ItemIndex.Syringe, 2);
        chip.inventory.GiveItem(ItemIndex.Hoof);
        foreach (var position in beetlePositions) Spawn("BeetleMaster", null, TeamIndex.Monster, position);
        return chip;
    }

    private static CharacterBody Spawn(string masterName, GameObject bodyPrefab, TeamIndex team, Vector3 position)
    {
        var master = Object.Instantiate(MasterCatalog.FindMasterPrefab(masterName)).GetComponent<CharacterMaster>();
        if (bodyPrefab) master.bodyPrefab = bodyPrefab;
        master.teamIndex = team;
        return master.SpawnBody(position, Quaternion.identity);
    }

    /// <summary>
    /// Puts the skill's activation state on its machine and ticks the machine with the motor
    /// until it is back in its main state. Returns the seconds that took.
    /// </summary>
    public static float Cast(CharacterBody chip, SkillDef skill)
    {
        var machine = chip.gameObject.GetComponents<EntityStateMachine>().First(m => m.customName == skill.activationStateMachineName);
        machine.SetNextState((EntityState)Activator.CreateInstance(skill.activationState.stateType));
        for (var tick = 0; tick < 500; tick++)
        {
            machine.FixedUpdate();
            if (machine.IsInMainState()) return tick * Time.fixedDeltaTime;
            chip.characterMotor.FixedUpdate();
        }
        throw new TimeoutException(skill.skillName + " did not return to its main state");
    }
}
