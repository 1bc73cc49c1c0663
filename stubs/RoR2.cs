// Stand-in for the game Risk of Rain 2 (its RoR2 and EntityStates namespaces): plain records, no physics, network or rendering.
using System;
using System.Collections.Generic;
using System.Linq;
using EntityStates;
using RoR2;
using RoR2.CharacterAI;
using RoR2.Projectile;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace RoR2
{
    public enum HullClassification
    {
        Golem
    }

    public enum SurvivorIndex
    {
    }

    public enum SkillSlot
    {
        Primary,
        Secondary,
        Utility,
        Special
    }

    public enum TeamIndex
    {
        Player,
        Monster
    }

    public enum EquipmentIndex
    {
        None = -1,
        Blackhole
    }

    public enum ItemIndex
    {
        Syringe,
        Hoof
    }

    [Flags]
    public enum DamageType
    {
        Generic = 0,
        Stun1s = 1,
        IgniteOnHit = 2,
        ApplyMercExpose = 4
    }

    public enum AttackerFiltering
    {
        NeverHitSelf
    }

    public class CharacterBody : NetworkBehaviour
    {
        [Flags]
        public enum BodyFlags
        {
            IgnoreFallDamage = 1,
            ImmuneToExecutes = 2,
            SprintAnyDirection = 4
        }

        /// <summary>
        /// Every body spawned into the scene.
        /// </summary>
        public static readonly List<CharacterBody> instancesList = new List<CharacterBody>();

        public float baseDamage = 12f, levelDamage, baseCrit = 1f, levelCrit, baseMaxHealth = 80f, levelMaxHealth;
        public float baseArmor, levelArmor, baseRegen, levelRegen, baseMoveSpeed = 7f, baseAttackSpeed = 1f;
        public float baseJumpPower = 15f, baseAcceleration = 80f, sprintingSpeedMultiplier = 1.45f;
        public GameObject crosshairPrefab;
        public BodyFlags bodyFlags;
        public HullClassification hullClassification;
        public string baseNameToken;
        public Texture portraitIcon;
        public CharacterMaster master;
        public bool isSprinting;
        public float spreadBloomAngle;

        public float maxHealth, maxShield, damage, crit, armor, regen, moveSpeed, attackSpeed, acceleration;

        public Inventory inventory => master ? master.inventory : null;
        public CharacterMotor characterMotor => GetComponent<CharacterMotor>();
        public Vector3 footPosition => transform.position;

        /// <summary>
        /// Level-1 stats: the base values, no items.
        /// </summary>
        public void RecalculateStats()
        {
            maxHealth = baseMaxHealth;
            damage = baseDamage;
            crit = baseCrit;
            armor = baseArmor;
            regen = baseRegen;
            moveSpeed = baseMoveSpeed;
            attackSpeed = baseAttackSpeed;
            acceleration = baseAcceleration;
        }

        public void SetSpreadBloom(float value)
        {
        }

        public void AddSpreadBloom(float value)
        {
        }

        public void SetAimTimer(float duration)
        {
        }

        internal override void Start()
        {
            instancesList.Add(this);
            RecalculateStats();
        }
    }

    public class SurvivorDef
    {
        public GameObject bodyPrefab;
        public GameObject displayPrefab;
        public string descriptionToken;
        public Color primaryColor;
        public string name;
        public string unlockableName;
        public SurvivorIndex survivorIndex;
    }

    public static class BodyCatalog
    {
        public static event Action<List<GameObject>> getAdditionalEntries;

        public static readonly List<GameObject> bodyPrefabs = new List<GameObject>();

        /// <summary>
        /// Gathers the entries, as the game does once the plugins have loaded.
        /// </summary>
        public static void Init() => getAdditionalEntries?.Invoke(bodyPrefabs);

        public static GameObject FindBodyPrefab(string bodyName) => bodyPrefabs.FirstOrDefault(b => b.name == bodyName);
    }

    public static class MasterCatalog
    {
        public static GameObject FindMasterPrefab(string name) => Resources.Load<GameObject>("prefabs/charactermasters/" + name);
    }

    public static class Language
    {
        internal static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        public static string GetString(string token) => tokens.TryGetValue(token, out var text) ? text : token;
    }

    public static class ViewablesCatalog
    {
        public class Node
        {
            public Node(string name, bool isFolder, Node parent)
            {
            }
        }
    }

    public static class Util
    {
        /// <summary>
        /// Every sound played; an empty name plays nothing.
        /// </summary>
        public static readonly List<string> sounds = new List<string>();

        public static void PlaySound(string soundString, GameObject gameObject)
        {
            if (!string.IsNullOrEmpty(soundString)) sounds.Add(soundString);
        }

        public static bool CheckRoll(float percentChance, CharacterMaster master) => UnityEngine.Random.Range(0f, 100f) < percentChance;

        public static float Remap(float value, float inMin, float inMax, float outMin, float outMax) => outMin + (value - inMin) / (inMax - inMin) * (outMax - outMin);

        public static Quaternion QuaternionSafeLookRotation(Vector3 forward) => forward.magnitude > 0f ? Quaternion.LookRotation(forward) : Quaternion.identity;

        /// <summary>
        /// Turns the direction away from itself by a random angle between the two spreads, in degrees.
        /// </summary>
        public static Vector3 ApplySpread(Vector3 aimDirection, float minSpread, float maxSpread, float spreadYawScale, float spreadPitchScale, float bonusYaw, float bonusPitch)
        {
            var side = Vector3.Cross(Vector3.up, aimDirection).normalized;
            if (side.magnitude == 0f) side = new Vector3(1f, 0f, 0f);
            var upward = Vector3.Cross(aimDirection, side);
            var angle = UnityEngine.Random.Range(minSpread, maxSpread) * Math.PI / 180;
            var roll = UnityEngine.Random.Range(0f, 2f * (float)Math.PI);
            var offset = side * ((float)Math.Cos(roll) * spreadYawScale) + upward * ((float)Math.Sin(roll) * spreadPitchScale);
            return (aimDirection * (float)Math.Cos(angle) + offset * (float)Math.Sin(angle)).normalized;
        }
    }

    public static class Trajectory
    {
        public static float CalculateInitialYSpeedForHeight(float height, float gravity) => (float)Math.Sqrt(2f * height * -gravity);
    }

    public struct LayerIndex
    {
        public static LayerIndex world;
        public int mask;
    }

    public class BulletAttack
    {
        public enum FalloffModel
        {
            None,
            DefaultBullet
        }

        public static readonly List<BulletAttack> fired = new List<BulletAttack>();

        public GameObject owner, weapon, tracerEffectPrefab, hitEffectPrefab;
        public Vector3 origin, aimVector;
        public float minSpread, maxSpread, damage, force, radius, procCoefficient, maxDistance = 200f;
        public int bulletCount, stopperMask;
        public FalloffModel falloffModel;
        public string muzzleName;
        public bool isCrit, smartCollision, HitEffectNormal;
        public DamageType damageType;

        public void Fire() => fired.Add(this);
    }

    public class BlastAttack
    {
        public enum FalloffModel
        {
            None
        }

        public struct Result
        {
            public int hitCount;
        }

        public static readonly List<BlastAttack> fired = new List<BlastAttack>();

        public GameObject attacker;
        public float baseDamage, baseForce, procCoefficient, radius;
        public Vector3 bonusForce, position;
        public bool crit;
        public DamageType damageType;
        public FalloffModel falloffModel;
        public AttackerFiltering attackerFiltering;
        public TeamIndex teamIndex;
        public Result result;

        /// <summary>
        /// Hits the living bodies inside the radius that are not on the attacker's team.
        /// </summary>
        public Result Fire()
        {
            result.hitCount = CharacterBody.instancesList.Count(body => body && body.GetComponent<TeamComponent>().teamIndex != teamIndex
                && Vector3.Distance(body.transform.position, position) <= radius);
            fired.Add(this);
            return result;
        }
    }

    public class EffectData
    {
        public Vector3 origin;
        public float scale;
    }

    public class NetworkSoundEventDef : ScriptableObject
    {
        public uint index;
    }

    public static class EffectManager
    {
        public static void SpawnEffect(GameObject effectPrefab, EffectData effectData, bool transmit)
        {
        }

        public static void SimpleMuzzleFlash(GameObject effectPrefab, GameObject objectIn, string muzzleName, bool transmit)
        {
        }

        public static void SimpleSoundEffect(uint soundEventIndex, Vector3 position, bool transmit)
        {
        }
    }

    public class ModelLocator : MonoBehaviour
    {
        public Transform modelBaseTransform;
        public Transform modelTransform;
    }

    public class AimAnimator : MonoBehaviour
    {
    }

    public class SkillLocator : MonoBehaviour
    {
        public GenericSkill primary, secondary, utility, special;
        internal GenericSkill[] allSkills;
    }

    public class GenericSkill : MonoBehaviour
    {
        private SkillFamily _skillFamily;

        public SkillFamily skillFamily => _skillFamily;
    }

    public class TeamComponent : MonoBehaviour
    {
        public TeamIndex teamIndex;
    }

    public class CharacterDirection : MonoBehaviour
    {
        public Vector3 moveVector;
    }

    public class InputBankTest : MonoBehaviour
    {
        public Vector3 aimDirection = Vector3.forward;
        public Vector3 moveVector;

        public Vector3 aimOrigin => transform.position;
    }

    public class HealthComponent : MonoBehaviour
    {
        public float barrier, shield;

        public CharacterBody body => GetComponent<CharacterBody>();
        public float fullHealth => body.maxHealth;
        public float fullShield => body.maxShield;
        public float fullCombinedHealth => fullHealth + fullShield;

        public void AddBarrier(float value) => barrier = Math.Min(barrier + value, fullCombinedHealth);

        public void RechargeShieldFull() => shield = fullShield;
    }

    /// <summary>
    /// Moves its body by its velocity each tick under gravity, and stands on the ground at y = 0.
    /// The kinematic motor's grounding flags are kept here too.
    /// </summary>
    public class CharacterMotor : MonoBehaviour
    {
        public struct MovementHitInfo
        {
        }

        public struct GroundingReport
        {
            public bool IsStableOnGround;
        }

        public delegate void MovementHitDelegate(ref MovementHitInfo movementHitInfo);

        // Raised on a collision, which the stand-in never has.
        public event MovementHitDelegate onMovementHit;

        public static float gravity = -9.81f;

        public Vector3 velocity, moveDirection;
        public float airControl = 0.25f, mass = 100f;
        public GroundingReport GroundingStatus, LastGroundingStatus;

        public CharacterMotor Motor => this;
        public bool isGrounded => GroundingStatus.IsStableOnGround;

        public void ForceUnground() => GroundingStatus.IsStableOnGround = false;

        public void ApplyForce(Vector3 force) => velocity += force / mass;

        public void FixedUpdate()
        {
            LastGroundingStatus = GroundingStatus;
            if (!isGrounded) velocity.y += gravity * Time.fixedDeltaTime;
            var position = transform.position + velocity * Time.fixedDeltaTime;
            GroundingStatus.IsStableOnGround = position.y <= 0f && velocity.y <= 0f;
            if (isGrounded) position.y = velocity.y = 0f;
            transform.position = position;
        }
    }

    public class Inventory : MonoBehaviour
    {
        private int[] itemStacks = new int[Enum.GetValues(typeof(ItemIndex)).Length];

        public EquipmentIndex currentEquipmentIndex = EquipmentIndex.None;

        public void GiveItem(ItemIndex itemIndex, int count = 1) => itemStacks[(int)itemIndex] += count;

        public int GetItemCount(ItemIndex itemIndex) => itemStacks[(int)itemIndex];

        public void SetEquipmentIndex(EquipmentIndex newEquipmentIndex) => currentEquipmentIndex = newEquipmentIndex;

        public void AddItemsFrom(Inventory other)
        {
            for (var i = 0; i < itemStacks.Length; i++) itemStacks[i] += other.itemStacks[i];
        }
    }

    public class CharacterMaster : MonoBehaviour
    {
        public GameObject bodyPrefab;
        public TeamIndex teamIndex;
        private CharacterBody body;

        public Inventory inventory => GetComponent<Inventory>();

        public CharacterBody GetBody() => body;

        public CharacterBody SpawnBody(Vector3 position, Quaternion rotation)
        {
            var bodyObject = UnityEngine.Object.Instantiate(bodyPrefab);
            bodyObject.transform.position = position;
            bodyObject.transform.rotation = rotation;
            bodyObject.GetComponent<TeamComponent>().teamIndex = teamIndex;
            body = bodyObject.GetComponent<CharacterBody>();
            body.master = this;
            return body;
        }
    }

    public class MasterSummon
    {
        public static readonly List<CharacterMaster> summoned = new List<CharacterMaster>();

        // The most summons that a team holds at once.
        public const int teamMemberLimit = 20;

        public GameObject masterPrefab, summonerBodyObject;
        public Vector3 position;
        public Quaternion rotation;
        public bool ignoreTeamMemberLimit;
        public TeamIndex? teamIndexOverride;

        /// <summary>
        /// Copies the master and spawns a copy of its body on the team and position given. Returns
        /// null when the team is full, unless the summon ignores the limit.
        /// </summary>
        public CharacterMaster Perform()
        {
            var teamIndex = teamIndexOverride ?? masterPrefab.GetComponent<CharacterMaster>().teamIndex;
            if (!ignoreTeamMemberLimit && summoned.Count(m => m.teamIndex == teamIndex) >= teamMemberLimit) return null;
            var master = UnityEngine.Object.Instantiate(masterPrefab).GetComponent<CharacterMaster>();
            if (teamIndexOverride.HasValue) master.teamIndex = teamIndexOverride.Value;
            master.SpawnBody(position, rotation);
            summoned.Add(master);
            return master;
        }
    }

    public class EntityStateMachine : MonoBehaviour
    {
        public string customName;
        public SerializableEntityStateType mainStateType;
        public EntityState state;
        private EntityState nextState;

        public void SetNextState(EntityState newNextState) => nextState = newNextState;

        public void SetNextStateToMain() => SetNextState((EntityState)Activator.CreateInstance(mainStateType.stateType));

        public bool IsInMainState() => state != null && state.GetType() == mainStateType.stateType;

        /// <summary>
        /// Applies the queued state, then ticks the current one.
        /// </summary>
        public void FixedUpdate()
        {
            if (nextState != null)
            {
                state?.OnExit();
                state = nextState;
                nextState = null;
                state.outer = this;
                state.OnEnter();
            }
            state?.FixedUpdate();
        }
    }

    /// <summary>
    /// What Resources.Load finds in the game's prefab folders.
    /// </summary>
    internal static class Prefabs
    {
        internal static GameObject Body(string name)
        {
            var body = new GameObject(name);
            body.AddComponent<CharacterBody>();
            var locator = body.AddComponent<SkillLocator>();
            locator.allSkills = new[] { locator.primary = body.AddComponent<GenericSkill>(), locator.secondary = body.AddComponent<GenericSkill>(),
                locator.utility = body.AddComponent<GenericSkill>(), locator.special = body.AddComponent<GenericSkill>() };
            var modelBase = body.AddChild("ModelBase");
            var model = modelBase.AddChild("Model");
            model.AddComponent<Animator>();
            model.AddComponent<AimAnimator>();
            var modelLocator = body.AddComponent<ModelLocator>();
            modelLocator.modelBaseTransform = modelBase.transform;
            modelLocator.modelTransform = model.transform;
            body.AddComponent<CharacterMotor>();
            body.AddComponent<CharacterDirection>();
            body.AddComponent<InputBankTest>();
            body.AddComponent<TeamComponent>();
            body.AddComponent<HealthComponent>();
            var machine = body.AddComponent<EntityStateMachine>();
            machine.customName = "Body";
            machine.mainStateType = new SerializableEntityStateType(typeof(Idle));
            return body;
        }

        internal static GameObject Master(string name)
        {
            var master = new GameObject(name);
            master.AddComponent<CharacterMaster>().bodyPrefab = Resources.Load<GameObject>("prefabs/characterbodies/BeetleBody");
            master.AddComponent<Inventory>();
            return master;
        }

        internal static GameObject Projectile(string name)
        {
            var projectile = new GameObject(name);
            projectile.AddComponent<ProjectileController>();
            projectile.AddComponent<ProjectileDamage>();
            projectile.AddComponent<ProjectileImpactExplosion>();
            return projectile;
        }
    }
}

namespace RoR2.Skills
{
    public class SkillFamily : ScriptableObject
    {
        public struct Variant
        {
            public SkillDef skillDef;
            public string unlockableName;
            public ViewablesCatalog.Node viewableNode;
        }

        public Variant[] variants;
    }

    public class SkillDef : ScriptableObject
    {
        public SerializableEntityStateType activationState;
        public string activationStateMachineName, skillName, skillNameToken, skillDescriptionToken;
        public int baseMaxStock, rechargeStock, requiredStock, stockToConsume;
        public float baseRechargeInterval, shootDelay;
        public bool beginSkillCooldownOnSkillEnd, canceledFromSprinting, fullRestockOnAssign, isBullets, isCombatSkill, mustKeyPress, noSprint;
        public InterruptPriority interruptPriority;
        public Sprite icon;
    }
}

namespace RoR2.CharacterAI
{
    public class AISkillDriver : MonoBehaviour
    {
        public enum TargetType
        {
            CurrentEnemy
        }

        public enum MovementType
        {
            FleeMoveTarget
        }

        public enum AimType
        {
            AtMoveTarget
        }

        public SkillSlot skillSlot;
        public SkillDef requiredSkill;
        public bool requireSkillReady, requireEquipmentReady, selectionRequiresTargetLoS, activationRequiresTargetLoS, activationRequiresAimConfirmation;
        public bool ignoreNodeGraph, noRepeat, shouldSprint, shouldFireEquipment, shouldTapButton;
        public TargetType moveTargetType;
        public float minDistance, maxDistance, driverUpdateTimerOverride;
        public MovementType movementType;
        public AimType aimType;
        public string customName;
    }
}

namespace RoR2.Projectile
{
    public class ProjectileController : MonoBehaviour
    {
        public GameObject owner;
    }

    public class ProjectileDamage : MonoBehaviour
    {
        public float damage, force;
        public bool crit;
        public DamageType damageType;
    }

    public class ProjectileImpactExplosion : MonoBehaviour
    {
        public float blastRadius, blastProcCoefficient;
    }

    public class ProjectileManager
    {
        public static readonly ProjectileManager instance = new ProjectileManager();

        /// <summary>
        /// Every projectile fired: a copy of its prefab, so it keeps the settings made before the shot.
        /// </summary>
        public static readonly List<GameObject> fired = new List<GameObject>();

        public void FireProjectile(GameObject prefab, Vector3 position, Quaternion rotation, GameObject owner, float damage, float force, bool crit)
        {
            var projectile = UnityEngine.Object.Instantiate(prefab);
            projectile.transform.position = position;
            projectile.transform.rotation = rotation;
            projectile.GetComponent<ProjectileController>().owner = owner;
            var projectileDamage = projectile.GetComponent<ProjectileDamage>();
            projectileDamage.damage = damage;
            projectileDamage.force = force;
            projectileDamage.crit = crit;
            fired.Add(projectile);
        }
    }
}

namespace EntityStates
{
    public enum InterruptPriority
    {
        Any,
        Skill,
        PrioritySkill
    }

    public struct SerializableEntityStateType
    {
        public SerializableEntityStateType(Type stateType) => this.stateType = stateType;

        public Type stateType { get; }
    }

    /// <summary>
    /// Reads its components and stats from the body that its machine sits on. Every state here
    /// runs with authority.
    /// </summary>
    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;

        protected GameObject gameObject => outer.gameObject;
        protected Transform transform => outer.transform;
        protected bool isAuthority => true;
        protected CharacterBody characterBody => outer.GetComponent<CharacterBody>();
        protected CharacterMotor characterMotor => outer.GetComponent<CharacterMotor>();
        protected CharacterDirection characterDirection => outer.GetComponent<CharacterDirection>();
        protected InputBankTest inputBank => outer.GetComponent<InputBankTest>();
        protected HealthComponent healthComponent => outer.GetComponent<HealthComponent>();
        protected TeamComponent teamComponent => outer.GetComponent<TeamComponent>();

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        public virtual void FixedUpdate() => fixedAge += Time.fixedDeltaTime;

        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;

        protected Transform GetModelTransform() => outer.GetComponent<ModelLocator>().modelTransform;

        protected Animator GetModelAnimator() => GetModelTransform().GetComponent<Animator>();

        protected void PlayCrossfade(string layerName, string animationStateName, float crossfadeDuration)
        {
        }

        protected void PlayAnimation(string layerName, string animationStateName)
        {
        }
    }

    public class BaseState : EntityState
    {
        protected float attackSpeedStat, critStat, moveSpeedStat;

        public override void OnEnter()
        {
            base.OnEnter();
            attackSpeedStat = characterBody.attackSpeed;
            critStat = characterBody.crit;
            moveSpeedStat = characterBody.moveSpeed;
        }

        protected Ray GetAimRay() => new Ray(inputBank.aimOrigin, inputBank.aimDirection);

        protected bool RollCrit() => Util.CheckRoll(critStat, characterBody.master);

        protected void StartAimMode(Ray aimRay, float duration)
        {
        }

        protected void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax)
        {
        }
    }

    public class BaseSkillState : BaseState
    {
    }

    public class BaseCharacterMain : BaseState
    {
        protected Animator modelAnimator;

        protected Vector3 estimatedVelocity => characterMotor.velocity;

        public override void OnEnter()
        {
            base.OnEnter();
            modelAnimator = GetModelAnimator();
        }

        protected virtual void UpdateAnimationParameters()
        {
        }
    }

    /// <summary>
    /// The main state of a body's machine: does nothing.
    /// </summary>
    public class Idle : EntityState
    {
    }
}

namespace EntityStates.Treebot.Weapon
{
    public class FireSonicBoom : BaseState
    {
        public static AnimationCurve shoveSuitabilityCurve = new AnimationCurve();
    }
}
