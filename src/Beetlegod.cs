/*
 * Turns a clone of the game's beetle body into a playable survivor and gives some of its skills to
 * ordinary beetles. Awake clones the BeetleBody prefab and strips its GenericSkill components. It
 * adds four new skill slots, each backed by a freshly registered SkillFamily, sets body stats and
 * registers the body and survivor. It then builds one SkillDef per entity state and places them as
 * variants in those families. GiveBeetlesChipsSkills must run afterwards, because it reads skill
 * defs back out of the clone's families, installs them on the stock BeetleBody prefab and adds AI
 * skill drivers to the BeetleMaster prefab.
 */
using BepInEx;
using BepInEx.Configuration;
using System;
using System.Linq;
using RoR2;
using UnityEngine;
using EntityStates;
using BepInEx.Logging;
using System.Collections.Generic;
using R2API.Utils;
using R2API;
using R2API.AssetPlus;
using RoR2.Skills;
using Chip.EntityStates;

namespace Chip
{
        /// <summary>
        /// A hard dependency means BepInEx refuses to load this plugin unless R2API is present, and
        /// the submodule attribute asks R2API to enable the listed modules, whose APIs Awake calls
        /// (LoadoutAPI, SurvivorAPI, PrefabAPI, and the language tokens from AssetPlus).
        /// </summary>
        [BepInDependency(R2API.R2API.PluginGUID, BepInDependency.DependencyFlags.HardDependency)]

        [BepInPlugin("com.TorvoNo.ChiptheBeetle", "Chip the Beetle", "1.1.4")]

        [R2APISubmoduleDependency(new string[]
        {
        "LoadoutAPI",
        "SurvivorAPI",
        "AssetPlus",
        "PrefabAPI"
        })]

        public class Beetlegod : BaseUnityPlugin
        {
            // The cloned survivor body; Awake fills it in, the body catalog delegate adds it, and
            // GiveBeetlesChipsSkills reads its skill families back to copy skill defs onto normal
            // beetles.
            public GameObject myCharacter;
            // Bound in Awake to the config file with a default of false; static, so it can be read
            // without a reference to the plugin instance.
            public static ConfigEntry<bool> Inherit;

            // Runs once when BepInEx creates the plugin component, and does all setup in a fixed
            // order: config, clone, strip old skills, new slots and families, stats, survivor
            // registration, skill defs and variants, then the beetle changes.
            public void Awake()
            {
                // Section "b", key "Allies Inherit Items"; if the entry is absent from the config
                // file it is written with the default false.
                Inherit = base.Config.Bind<bool>(new ConfigDefinition("b", "Allies Inherit Items"), false, new ConfigDescription("Ally beetles spawned will Inherit your items if enabled!", null, new object[]
                {

                }));
                

            // The final true asks PrefabAPI to register the clone for networking, so the copy can
            // be spawned and synced like the stock body while leaving the original prefab's own
            // skills untouched here.
            myCharacter = R2API.PrefabAPI.InstantiateClone(UnityEngine.Resources.Load<GameObject>("prefabs/characterbodies/BeetleBody"), "Chip", true);

            // The model's base object is reused as the character select display prefab further
            // down.
            GameObject model = myCharacter.GetComponent<ModelLocator>().modelBaseTransform.gameObject;

                // Registers display text under a token key; SurvivorDef stores only the key
                // "BeetleDes", so the key here and there must match.
                Languages.AddToken("BeetleDes", "His name is Chip. He has killed many." + Environment.NewLine);

                //Core
                SkillLocator skillLocator = myCharacter.GetComponent<SkillLocator>();
                // DestroyImmediate rather than Destroy, because Destroy waits until the end of the
                // frame and the old skills would still be found alongside the new ones added just
                // below.
                foreach (GenericSkill skill in myCharacter.GetComponentsInChildren<GenericSkill>())
                {
                    UnityEngine.Object.DestroyImmediate(skill);
                }

                // allSkills is private, so it is cleared by reflection; otherwise the locator
                // would keep references to the destroyed components.
                Reflection.SetFieldValue<GenericSkill[]>(skillLocator, "allSkills", new GenericSkill[]
                {
                });


                // Each slot follows the same pattern: add a GenericSkill, create a family with one
                // empty variant, register the family with LoadoutAPI, then attach it; the empty
                // variant is filled once the skill defs exist.
                skillLocator.primary = myCharacter.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyP = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyP.variants = new SkillFamily.Variant[1];
                
                // Registering the family gives it a catalog entry; an unregistered family would
                // not appear in loadouts.
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyP);

                // The skill family field is private, so it is set by reflection. The family must
                // be assigned before skillFamily is read further down, where variants[0] is filled
                // through the skill locator rather than through this local.
                Reflection.SetFieldValue<SkillFamily>(skillLocator.primary, "_skillFamily", LoadoutSkillFamilyP);


                // Secondary slot, built the same way as the primary; its one variant slot grows to
                // three later.
                skillLocator.secondary = myCharacter.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyM = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyM.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyM);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.secondary, "_skillFamily", LoadoutSkillFamilyM);


                // Utility slot; its family later grows from one variant to two.
                skillLocator.utility = myCharacter.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyU = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyU.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyU);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.utility, "_skillFamily", LoadoutSkillFamilyU);



                // Special slot; its family later grows from one variant to two.
                skillLocator.special = myCharacter.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyS = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyS.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyS);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.special, "_skillFamily", LoadoutSkillFamilyS);


                // The delegate runs when the body catalog is built and appends the clone; without
                // it the clone would have no body index and could not be picked or spawned as a
                // survivor.
                BodyCatalog.getAdditionalEntries += delegate (List<GameObject> list)
                {
                    list.Add(myCharacter);
                };


                CharacterBody bodyComponent = myCharacter.GetComponent<CharacterBody>();

                // Per-level values are added for each level above the first, so damage is 12 at
                // the first level and 12 + 4 × 2.7 = 22.8 after four level-ups.
                bodyComponent.baseDamage = 12f;
                bodyComponent.levelDamage = 2.7f;


                bodyComponent.baseCrit = 2f;
                // A zero level value keeps crit at 2% no matter the level.
                bodyComponent.levelCrit = 0f;


                // Health goes 170 at the first level and 170 + 4 × 40 = 330 after four level-ups.
                bodyComponent.baseMaxHealth = 170;
                bodyComponent.levelMaxHealth = 40;


                // The armor gain per level is set further down at 130, so armor is 20 at the first
                // level and 28 after four level-ups.
                bodyComponent.baseArmor = 20f;

                bodyComponent.baseRegen = 2f;
                bodyComponent.levelRegen = 0.4f;


                bodyComponent.baseMoveSpeed = 8;

                // Twice a base of 1, so attack-speed-scaled states play out faster than at a base
                // of 1.
                bodyComponent.baseAttackSpeed = 2f;
                bodyComponent.name = "Chip";
                bodyComponent.baseJumpPower = 17f;

                // A stock crosshair is loaded by resource path, replacing whatever the cloned body
                // used.
                bodyComponent.crosshairPrefab = UnityEngine.Resources.Load<GameObject>("prefabs/crosshair/StandardCrosshair");

                bodyComponent.levelArmor = 2f;

                // Sprinting multiplies move speed by 1.5, so the base 8 becomes 12 while
                // sprinting.
                bodyComponent.sprintingSpeedMultiplier = 1.5f;

                // |= adds this flag on top of the flags the clone already has rather than
                // replacing them; the same holds for the sprint flag below.
                bodyComponent.bodyFlags |= CharacterBody.BodyFlags.ImmuneToExecutes;

                // Picks the navigation hull size used when placing and pathing this body.
                bodyComponent.hullClassification = HullClassification.Golem;

                bodyComponent.bodyFlags |= CharacterBody.BodyFlags.SprintAnyDirection;

                bodyComponent.baseNameToken = "Ch";


                bodyComponent.portraitIcon = IconConvert.chipy;



                Languages.AddToken("Ch", "Chip");

                // descriptionToken and the body prefab tie the survivor entry to the token and
                // clone made above; displayPrefab is the model object found at the start.
                SurvivorDef survivorDef = new SurvivorDef
                {
                    bodyPrefab = myCharacter,
                    descriptionToken = "BeetleDes",
                    displayPrefab = model,
                    primaryColor = new Color(0.8039216f, 0.48235294f, 0.84313726f),
                    name = "Chip",
                    unlockableName = "Chip",
                    survivorIndex = (SurvivorIndex)11
                };
                // Adds the survivor so it shows up on the character select screen.
                SurvivorAPI.AddSurvivor(survivorDef);


                //Head
                R2API.LoadoutAPI.AddSkill(typeof(HeadState));

                // Each skill gets two tokens, a name and a description, and its SkillDef stores
                // only the keys.
                Languages.AddToken("Butt", "Headbutt");
                Languages.AddToken("Butt2", "Headbutt the enemy for 1500% damage and inflict Weaken.");
                // SkillDefs are ScriptableObjects, so they are made with CreateInstance rather
                // than new.
                var HeadDef = ScriptableObject.CreateInstance<SkillDef>();
                HeadDef.activationState = new SerializableEntityStateType(typeof(HeadState));
                // The state runs on the body's "Body" state machine, the one that handles
                // movement, so firing swaps the body into this state until it exits or is
                // interrupted.
                HeadDef.activationStateMachineName = "Body";
                HeadDef.baseMaxStock = 1;
                // With a zero recharge and one stock, the cooldown only matters through
                // beginSkillCooldownOnSkillEnd: the charge comes back as soon as the state ends.
                HeadDef.baseRechargeInterval = 0.0f;
                HeadDef.beginSkillCooldownOnSkillEnd = true;
                HeadDef.canceledFromSprinting = true;
                HeadDef.fullRestockOnAssign = true;
                HeadDef.interruptPriority = InterruptPriority.Any;
                HeadDef.isBullets = false;
                HeadDef.isCombatSkill = false;
                // mustKeyPress false means holding the button keeps firing it again whenever a
                // charge is ready.
                HeadDef.mustKeyPress = false;
                HeadDef.noSprint = true;
                HeadDef.rechargeStock = 1;
                HeadDef.requiredStock = 1;
                HeadDef.shootDelay = 0.1f;
                HeadDef.stockToConsume = 1;
                HeadDef.icon = IconConvert.HeadS;
                HeadDef.skillDescriptionToken = "Butt2";
                HeadDef.skillName = "Butt";
                HeadDef.skillNameToken = "Butt";
                R2API.LoadoutAPI.AddSkillDef(HeadDef);

                // This reads back the same family object attached by reflection earlier, so
                // writing its variants changes what the primary slot offers.
                SkillFamily skillFamilyP = skillLocator.primary.skillFamily;


            // The viewable node uses the skill's name token as its key.
            skillFamilyP.variants[0] = new SkillFamily.Variant
                {
                    skillDef = HeadDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(HeadDef.skillNameToken, false, null)
                };

                //Laser
                R2API.LoadoutAPI.AddSkill(typeof(LaserState));

                Languages.AddToken("LBeam", "Headgun");
                Languages.AddToken("LBeam2", "Fire a shotgun blast for 5x70% damage.");
                var LaserDef = ScriptableObject.CreateInstance<SkillDef>();
                // Headgun is the second primary choice, put in the slot after the family is grown
                // by one below.
                LaserDef.activationState = new SerializableEntityStateType(typeof(LaserState));
                LaserDef.activationStateMachineName = "Body";
                // Holds two charges and regains both with each 0.7 second recharge, so an empty
                // slot is full again 0.7 seconds later.
                LaserDef.baseMaxStock = 2;
                LaserDef.baseRechargeInterval = 0.7f;
                LaserDef.beginSkillCooldownOnSkillEnd = false;
                LaserDef.canceledFromSprinting = true;
                LaserDef.fullRestockOnAssign = false;
                LaserDef.interruptPriority = InterruptPriority.Any;
                LaserDef.isBullets = true;
                LaserDef.isCombatSkill = false;
                LaserDef.mustKeyPress = true;
                LaserDef.noSprint = true;
                LaserDef.rechargeStock = 2;
                LaserDef.requiredStock = 1;
                LaserDef.shootDelay = 0.1f;
                LaserDef.stockToConsume = 1;
                LaserDef.icon = IconConvert.ShotS;
                LaserDef.skillDescriptionToken = "LBeam2";
                LaserDef.skillName = "LBeam";
                LaserDef.skillNameToken = "LBeam";
                R2API.LoadoutAPI.AddSkillDef(LaserDef);

                // Array.Resize replaces the family's array with a copy one longer, keeping
                // Headbutt at index 0; index 1 is then new and empty until set.
                Array.Resize<SkillFamily.Variant>(ref skillFamilyP.variants, skillFamilyP.variants.Length + 1);

                skillFamilyP.variants[1] = new SkillFamily.Variant
                {
                    skillDef = LaserDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(LaserDef.skillNameToken, false, null)
                };


                //Rockets
                R2API.LoadoutAPI.AddSkill(typeof(RocketState));

                Languages.AddToken("Rocket", "Burst-Fire Rockets");
                Languages.AddToken("Rocket2", "Fire a rocket for </style>400%</style> damage, stunning the enemy.");
                var RocketDef = ScriptableObject.CreateInstance<SkillDef>();
                RocketDef.activationState = new SerializableEntityStateType(typeof(RocketState));
                RocketDef.activationStateMachineName = "Body";
                // Holds up to four charges and gains two per 4 second recharge, so from empty it
                // takes 8 seconds to reach four.
                RocketDef.baseMaxStock = 4;
                RocketDef.baseRechargeInterval = 4f;
                RocketDef.beginSkillCooldownOnSkillEnd = false;
                RocketDef.canceledFromSprinting = true;
                RocketDef.fullRestockOnAssign = false;
                // PrioritySkill is higher than Any, so this state is harder to cut short than the
                // primaries set to Any.
                RocketDef.interruptPriority = InterruptPriority.PrioritySkill;
                RocketDef.isBullets = false;
                RocketDef.isCombatSkill = false;
                RocketDef.mustKeyPress = true;
                RocketDef.noSprint = true;
                RocketDef.rechargeStock = 2;
                RocketDef.requiredStock = 1;
                RocketDef.shootDelay = 0.1f;
                RocketDef.stockToConsume = 1;
                RocketDef.icon = IconConvert.RockS;
                RocketDef.skillDescriptionToken = "Rocket2";
                RocketDef.skillName = "Rocket";
                RocketDef.skillNameToken = "Rocket";
                R2API.LoadoutAPI.AddSkillDef(RocketDef);
                // Rockets go at index 0 of the secondary family, which is the variant
                // GiveBeetlesChipsSkills copies to beetles.
                SkillFamily skillFamilyS = skillLocator.secondary.skillFamily;

                skillFamilyS.variants[0] = new SkillFamily.Variant
                {
                    skillDef = RocketDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(RocketDef.skillNameToken, false, null)
                };
                // Vulcan becomes the second secondary choice after the resize at 299.
                R2API.LoadoutAPI.AddSkill(typeof(AntiWispState));

                Languages.AddToken("wisp", "Vulcan");
                Languages.AddToken("wisp2", "Fire a vulcan from your face that deals 40% damage and inflicts Weaken.");
                var wispDef = ScriptableObject.CreateInstance<SkillDef>();
                wispDef.activationState = new SerializableEntityStateType(typeof(AntiWispState));
                wispDef.activationStateMachineName = "Body";
                wispDef.baseMaxStock = 1;
                wispDef.baseRechargeInterval = 4f;
                wispDef.beginSkillCooldownOnSkillEnd = false;
                wispDef.canceledFromSprinting = true;
                wispDef.fullRestockOnAssign = false;
                wispDef.interruptPriority = InterruptPriority.PrioritySkill;
                wispDef.isBullets = false;
                wispDef.isCombatSkill = false;
                wispDef.mustKeyPress = true;
                wispDef.noSprint = true;
                wispDef.rechargeStock = 1;
                wispDef.requiredStock = 1;
                // No shootDelay is set here, so the SkillDef keeps its default.
                wispDef.stockToConsume = 1;
                wispDef.icon = IconConvert.awispS;
                wispDef.skillDescriptionToken = "wisp2";
                wispDef.skillName = "wisp";
                wispDef.skillNameToken = "wisp";
                R2API.LoadoutAPI.AddSkillDef(wispDef);

                // Grows the secondary family from one variant to two; it grows again at 335 to
                // hold three.
                Array.Resize<SkillFamily.Variant>(ref skillFamilyS.variants, skillFamilyS.variants.Length + 1);
                skillFamilyS.variants[1] = new SkillFamily.Variant
                {
                    skillDef = wispDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(wispDef.skillNameToken, false, null)
                };



               // The dash state becomes the third secondary choice.
               R2API.LoadoutAPI.AddSkill(typeof(DState));

                Languages.AddToken("Z", "He Be Zoomin'");
                Languages.AddToken("Z2", "Dash forward for 200% damage, stunning the enemy.");
                var zoomDef = ScriptableObject.CreateInstance<SkillDef>();
                zoomDef.activationState = new SerializableEntityStateType(typeof(DState));
                zoomDef.activationStateMachineName = "Body";
                // Two charges, one regained every 4 seconds, so from empty both return after 8
                // seconds.
                zoomDef.baseMaxStock = 2;
                zoomDef.baseRechargeInterval = 4f;
                zoomDef.beginSkillCooldownOnSkillEnd = false;
                // Unlike the attacks, this skill neither cancels nor blocks sprinting, so it can
                // be used on the run.
                zoomDef.canceledFromSprinting = false;
                zoomDef.fullRestockOnAssign = false;
                zoomDef.interruptPriority = InterruptPriority.PrioritySkill;
                zoomDef.isBullets = false;
                zoomDef.isCombatSkill = false;
                zoomDef.mustKeyPress = true;
                zoomDef.noSprint = false;
                zoomDef.rechargeStock = 1;
                zoomDef.requiredStock = 1;
                zoomDef.stockToConsume = 1;
                zoomDef.icon = IconConvert.zoomS;
                zoomDef.skillDescriptionToken = "Z2";
                zoomDef.skillName = "Z";
                zoomDef.skillNameToken = "Z";
                R2API.LoadoutAPI.AddSkillDef(zoomDef);

                Array.Resize<SkillFamily.Variant>(ref skillFamilyS.variants, skillFamilyS.variants.Length + 1);
                // After two resizes the secondary family holds Rockets at 0, Vulcan at 1 and the
                // dash at 2.
                skillFamilyS.variants[2] = new SkillFamily.Variant
                {
                    skillDef = zoomDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(zoomDef.skillNameToken, false, null)
                };


                // Slam Dunk becomes the default utility choice at index 0.
                R2API.LoadoutAPI.AddSkill(typeof(MoveState));

                Languages.AddToken("Slam", "Slam Dunk");
                Languages.AddToken("Slam2", "Leap for 100% damage, stunning on hit. If you hit an enemy, fire an explosive at your feet for 500% damage.");
                var MoveDef = ScriptableObject.CreateInstance<SkillDef>();
                MoveDef.activationState = new SerializableEntityStateType(typeof(MoveState));
                MoveDef.activationStateMachineName = "Body";
                // Two charges, one per 7 seconds, so from empty the second comes back after 14
                // seconds.
                MoveDef.baseMaxStock = 2;
                MoveDef.baseRechargeInterval = 7f;
                MoveDef.beginSkillCooldownOnSkillEnd = false;
                MoveDef.canceledFromSprinting = false;
                MoveDef.fullRestockOnAssign = false;
                MoveDef.interruptPriority = InterruptPriority.PrioritySkill;
                MoveDef.isBullets = false;
                MoveDef.isCombatSkill = false;
                MoveDef.mustKeyPress = true;
                MoveDef.noSprint = false;
                MoveDef.rechargeStock = 1;
                MoveDef.requiredStock = 1;
                MoveDef.shootDelay = 1f;
                MoveDef.stockToConsume = 1;
                // The icon is loaded from the game's own resources by path instead of from
                // IconConvert like the other skills.
                MoveDef.icon = Resources.Load<Sprite>("textures/achievementicons/texCrocoTotalInfectionsMilestoneIcon");
                MoveDef.skillDescriptionToken = "Slam2";
                MoveDef.skillName = "Slam";
                MoveDef.skillNameToken = "Slam";
                R2API.LoadoutAPI.AddSkillDef(MoveDef);

                // The utility family created earlier; index 0 here is what beetles receive.
                SkillFamily skillFamilyU = skillLocator.utility.skillFamily;
                skillFamilyU.variants[0] = new SkillFamily.Variant
                {
                    skillDef = MoveDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(MoveDef.skillNameToken, false, null)
                };




                //Hel
                R2API.LoadoutAPI.AddSkill(typeof(HelState));

                Languages.AddToken("Hel", "Chip's Big Ball");
                Languages.AddToken("Hel2", "Launch a big spiky ball for 700% damage while launching yourself backwards.");
                var HelDef = ScriptableObject.CreateInstance<SkillDef>();
                HelDef.activationState = new SerializableEntityStateType(typeof(HelState));
                HelDef.activationStateMachineName = "Body";
                // One charge every 5 seconds.
                HelDef.baseMaxStock = 1;
                HelDef.baseRechargeInterval = 5f;
                HelDef.beginSkillCooldownOnSkillEnd = false;
                HelDef.canceledFromSprinting = false;
                HelDef.fullRestockOnAssign = false;
                HelDef.interruptPriority = InterruptPriority.PrioritySkill;
                HelDef.isBullets = false;
                HelDef.isCombatSkill = false;
                HelDef.mustKeyPress = true;
                HelDef.noSprint = false;
                HelDef.rechargeStock = 1;
                HelDef.requiredStock = 1;
                HelDef.shootDelay = 0.5f;
                HelDef.stockToConsume = 1;
                HelDef.icon = IconConvert.ballS;
                HelDef.skillDescriptionToken = "Hel2";
                HelDef.skillName = "Hel";
                HelDef.skillNameToken = "Hel";
                R2API.LoadoutAPI.AddSkillDef(HelDef);

                // Grows the utility family to two, putting the ball launch at index 1.
                Array.Resize<SkillFamily.Variant>(ref skillFamilyU.variants, skillFamilyU.variants.Length + 1);
                skillFamilyU.variants[1] = new SkillFamily.Variant
                {
                    skillDef = HelDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(HelDef.skillNameToken, false, null)
                };

                //Call
                R2API.LoadoutAPI.AddSkill(typeof(Unitedstate));

                // United We Stand becomes the default special choice at index 0.
                Languages.AddToken("United", "United We Stand");
                Languages.AddToken("United2", "With a Ferocious Roar, summon 3 Glacial Beetle Bretheren to assist you in combat. Also gives 100% Barrier.");
                var CallDef = ScriptableObject.CreateInstance<SkillDef>();
                CallDef.activationState = new SerializableEntityStateType(typeof(Unitedstate));
                CallDef.activationStateMachineName = "Body";
                CallDef.baseMaxStock = 1;
                // With beginSkillCooldownOnSkillEnd set, the 20 second cooldown starts only once
                // the state ends, so a long state adds to the wait between uses.
                CallDef.baseRechargeInterval = 20f;
                CallDef.beginSkillCooldownOnSkillEnd = true;
                CallDef.canceledFromSprinting = true;
                CallDef.fullRestockOnAssign = true;
                CallDef.interruptPriority = InterruptPriority.PrioritySkill;
                CallDef.isBullets = false;
                CallDef.isCombatSkill = false;
                CallDef.mustKeyPress = false;
                CallDef.noSprint = true;
                CallDef.rechargeStock = 1;
                CallDef.requiredStock = 1;
                CallDef.shootDelay = 0.1f;
                CallDef.stockToConsume = 1;
                CallDef.icon = IconConvert.BeetS;
                CallDef.skillDescriptionToken = "United2";
                CallDef.skillName = "United";
                CallDef.skillNameToken = "United";
                R2API.LoadoutAPI.AddSkillDef(CallDef);

                // The special family created earlier; it ends up with United We Stand at 0 and
                // Annihilation at 1.
                SkillFamily skillFamilyS2 = skillLocator.special.skillFamily;

                skillFamilyS2.variants[0] = new SkillFamily.Variant
                {
                    skillDef = CallDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(CallDef.skillNameToken, false, null)
                };



                //Anni
                R2API.LoadoutAPI.AddSkill(typeof(Anni));

                Languages.AddToken("Nuke", "Annihilation");
                Languages.AddToken("Nuke2", "Oh, it's going to rain alright... for 130% damage, igniting the enemy.");
                var NukeDef = ScriptableObject.CreateInstance<SkillDef>();
                NukeDef.activationState = new SerializableEntityStateType(typeof(Anni));
                NukeDef.activationStateMachineName = "Body";
                // Holds up to 30 charges and gains 10 per 10 second recharge, so from empty it is
                // full again after 30 seconds.
                NukeDef.baseMaxStock = 30;
                NukeDef.baseRechargeInterval = 10f;
                NukeDef.beginSkillCooldownOnSkillEnd = false;
                NukeDef.canceledFromSprinting = true;
                NukeDef.fullRestockOnAssign = false;
                NukeDef.interruptPriority = InterruptPriority.PrioritySkill;
                NukeDef.isBullets = false;
                NukeDef.isCombatSkill = false;
                // With mustKeyPress false, holding the button keeps firing while charges remain,
                // one charge per use.
                NukeDef.mustKeyPress = false;
                NukeDef.noSprint = true;
                NukeDef.rechargeStock = 10;
                NukeDef.requiredStock = 1;
                NukeDef.shootDelay = 0.1f;
                NukeDef.stockToConsume = 1;
                NukeDef.icon = IconConvert.AnniS;
                NukeDef.skillDescriptionToken = "Nuke2";
                NukeDef.skillName = "Nuke";
                NukeDef.skillNameToken = "Nuke";
                R2API.LoadoutAPI.AddSkillDef(NukeDef);

                // Grows the special family to two; GiveBeetlesChipsSkills takes index 1 from this
                // family.
                Array.Resize<SkillFamily.Variant>(ref skillFamilyS2.variants, skillFamilyS2.variants.Length + 1);
                skillFamilyS2.variants[1] = new SkillFamily.Variant
                {
                    skillDef = NukeDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(NukeDef.skillNameToken, false, null)
                };

                // The families are all filled by now, and Awake runs once, so the beetle skills and
                // drivers are set up here.
                GiveBeetlesChipsSkills();
            }
            // Copies one skill def per slot from the survivor's families onto the stock BeetleBody
            // prefab, then adds four AI skill drivers to the BeetleMaster prefab. Resources.Load
            // hands back the loaded prefab itself, so these changes apply to beetles spawned from
            // it afterwards, not to an independent copy.
            private void GiveBeetlesChipsSkills()
            {
                GameObject beetleBody = UnityEngine.Resources.Load<GameObject>("Prefabs/CharacterBodies/BeetleBody");

                // Clears the stock beetle's skills at once, for the same reason as in Awake, so
                // only the slots added below remain.
                foreach (GenericSkill skill in beetleBody.GetComponentsInChildren<GenericSkill>())
                {
                    UnityEngine.Object.DestroyImmediate(skill);
                }

                //Core
                SkillLocator skillLocator = beetleBody.GetComponent<SkillLocator>();

                // Takes the first primary variant, Headbutt, from the survivor clone; it must be
                // read after Awake has filled that variant.
                var primarySkillDef = this.myCharacter.GetComponentInChildren<SkillLocator>().primary.skillFamily.variants[0].skillDef;

                // Each beetle slot gets its own new one-variant family, so beetles have exactly
                // one choice per slot, using a skill def shared with the survivor.
                skillLocator.primary = beetleBody.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyP = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyP.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyP);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.primary, "_skillFamily", LoadoutSkillFamilyP);
                var skillFamilyP = skillLocator.primary.skillFamily;
                skillFamilyP.variants[0] = new SkillFamily.Variant
                {
                    skillDef = primarySkillDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(primarySkillDef.skillNameToken, false, null)
                };

                // Index 0 of the secondary family is Rockets.
                var secondarySkillDef = this.myCharacter.GetComponentInChildren<SkillLocator>().secondary.skillFamily.variants[0].skillDef;

                skillLocator.secondary = beetleBody.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyS = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyS.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyS);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.secondary, "_skillFamily", LoadoutSkillFamilyS);
                var skillFamilyS = skillLocator.secondary.skillFamily;
                skillFamilyS.variants[0] = new SkillFamily.Variant
                {
                    skillDef = secondarySkillDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(secondarySkillDef.skillNameToken, false, null)
                };

            // Index 0 of the utility family is Slam Dunk.
            var utilitySkillDef = this.myCharacter.GetComponentInChildren<SkillLocator>().utility.skillFamily.variants[0].skillDef;

                skillLocator.utility = beetleBody.AddComponent<GenericSkill>();
            var LoadoutSkillFamilyU = ScriptableObject.CreateInstance<SkillFamily>();
            LoadoutSkillFamilyU.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyU);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.utility, "_skillFamily", LoadoutSkillFamilyU);
                var skillFamilyU = skillLocator.utility.skillFamily;
                skillFamilyU.variants[0] = new SkillFamily.Variant
                {
                    skillDef = utilitySkillDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(utilitySkillDef.skillNameToken, false, null)
                };

                // This slot takes index 1 of the special family, Annihilation, rather than index
                // 0.
                var specialSkillDef = this.myCharacter.GetComponentInChildren<SkillLocator>().special.skillFamily.variants[1].skillDef;

            skillLocator.special = beetleBody.AddComponent<GenericSkill>();
                var LoadoutSkillFamilyS2 = ScriptableObject.CreateInstance<SkillFamily>();
                LoadoutSkillFamilyS2.variants = new SkillFamily.Variant[1];
                LoadoutAPI.AddSkillFamily(LoadoutSkillFamilyS2);
                Reflection.SetFieldValue<SkillFamily>(skillLocator.special, "_skillFamily", LoadoutSkillFamilyS2);
                var skillFamilyS2 = skillLocator.special.skillFamily;
                skillFamilyS2.variants[0] = new SkillFamily.Variant
                {
                    skillDef = specialSkillDef,
                    unlockableName = "",
                    viewableNode = new ViewablesCatalog.Node(specialSkillDef.skillNameToken, false, null)
                };









                // The driver is added to the BeetleMaster prefab, so every beetle master spawned
                // afterwards carries it; AddComponent places it after any drivers the prefab
                // already had.
                var moreAI = UnityEngine.Resources.Load<GameObject>("prefabs/charactermasters/BeetleMaster").AddComponent<RoR2.CharacterAI.AISkillDriver>();

                moreAI.skillSlot = SkillSlot.Secondary;
                // requiredSkill and requireSkillReady together let this driver be picked only when
                // the slot holds Rockets and a charge is ready.
                moreAI.requiredSkill = secondarySkillDef;
                moreAI.requireSkillReady = true;
                moreAI.requireEquipmentReady = false;
                moreAI.moveTargetType = RoR2.CharacterAI.AISkillDriver.TargetType.CurrentEnemy;
                moreAI.minDistance = 0f;
                // A 0 minimum and an infinite maximum mean distance never rules this driver out.
                moreAI.maxDistance = float.PositiveInfinity;
                moreAI.selectionRequiresTargetLoS = false;
                moreAI.activationRequiresTargetLoS = false;
                moreAI.activationRequiresAimConfirmation = false;
                // The beetle moves away from its current enemy while aiming at it as it fires.
                moreAI.movementType = RoR2.CharacterAI.AISkillDriver.MovementType.FleeMoveTarget;
                moreAI.aimType = RoR2.CharacterAI.AISkillDriver.AimType.AtMoveTarget;
                moreAI.ignoreNodeGraph = false;
                // Re-evaluates the choice of driver every 0.2 seconds once this one is picked.
                moreAI.driverUpdateTimerOverride = 0.2f;
                moreAI.noRepeat = false;
                moreAI.shouldSprint = false;
                moreAI.shouldFireEquipment = false;
                // Tapping presses and releases the skill button rather than holding it down.
                moreAI.shouldTapButton = true;
                moreAI.customName = "Rocket";
                moreAI.enabled = true;




                // Second driver, for the utility slot; it matches the rocket driver apart from
                // slot, skill and name.
                var moreAI2 = UnityEngine.Resources.Load<GameObject>("prefabs/charactermasters/BeetleMaster").AddComponent<RoR2.CharacterAI.AISkillDriver>();

                moreAI2.skillSlot = SkillSlot.Utility;
                moreAI2.requiredSkill = utilitySkillDef;
                moreAI2.requireSkillReady = true;
                moreAI2.requireEquipmentReady = false;
                moreAI2.moveTargetType = RoR2.CharacterAI.AISkillDriver.TargetType.CurrentEnemy;
                moreAI2.minDistance = 0f;
                moreAI2.maxDistance = float.PositiveInfinity;
                moreAI2.selectionRequiresTargetLoS = false;
                moreAI2.activationRequiresTargetLoS = false;
                moreAI2.activationRequiresAimConfirmation = false;
                moreAI2.movementType = RoR2.CharacterAI.AISkillDriver.MovementType.FleeMoveTarget;
                moreAI2.aimType = RoR2.CharacterAI.AISkillDriver.AimType.AtMoveTarget;
                moreAI2.ignoreNodeGraph = false;
                moreAI2.driverUpdateTimerOverride = 0.2f;
                moreAI2.noRepeat = false;
                moreAI2.shouldSprint = false;
                moreAI2.shouldFireEquipment = false;
                moreAI2.shouldTapButton = true;
                moreAI2.customName = "BoomJump";

                // Third driver, for the special slot using Annihilation.
                var moreAI3 = UnityEngine.Resources.Load<GameObject>("prefabs/charactermasters/BeetleMaster").AddComponent<RoR2.CharacterAI.AISkillDriver>();
                moreAI3.skillSlot = SkillSlot.Special;
                moreAI3.requiredSkill = specialSkillDef;
                moreAI3.requireSkillReady = true;
                moreAI3.requireEquipmentReady = false;
                moreAI3.moveTargetType = RoR2.CharacterAI.AISkillDriver.TargetType.CurrentEnemy;
                moreAI3.minDistance = 0f;
                moreAI3.maxDistance = float.PositiveInfinity;
                moreAI3.selectionRequiresTargetLoS = false;
                moreAI3.activationRequiresTargetLoS = false;
                moreAI3.activationRequiresAimConfirmation = false;
                moreAI3.movementType = RoR2.CharacterAI.AISkillDriver.MovementType.FleeMoveTarget;
                moreAI3.aimType = RoR2.CharacterAI.AISkillDriver.AimType.AtMoveTarget;
                // Unlike the other three, this driver moves without the node graph.
                moreAI3.ignoreNodeGraph = true;
                moreAI3.driverUpdateTimerOverride = 0.2f;
                moreAI3.noRepeat = false;
                moreAI3.shouldSprint = false;
                moreAI3.shouldFireEquipment = false;
                moreAI3.shouldTapButton = true;
                moreAI3.customName = "RocketS";


            // Fourth driver, for Headbutt in the primary slot; the four are added in the order
            // Secondary, Utility, Special, Primary.
            var moreAI4 = UnityEngine.Resources.Load<GameObject>("prefabs/charactermasters/BeetleMaster").AddComponent<RoR2.CharacterAI.AISkillDriver>();

                moreAI4.skillSlot = SkillSlot.Primary;
                moreAI4.requiredSkill = primarySkillDef;
                moreAI4.requireSkillReady = true;
                moreAI4.requireEquipmentReady = false;
                moreAI4.moveTargetType = RoR2.CharacterAI.AISkillDriver.TargetType.CurrentEnemy;
                moreAI4.minDistance = 0f;
                moreAI4.maxDistance = float.PositiveInfinity;
                moreAI4.selectionRequiresTargetLoS = false;
                moreAI4.activationRequiresTargetLoS = false;
                moreAI4.activationRequiresAimConfirmation = false;
                moreAI4.movementType = RoR2.CharacterAI.AISkillDriver.MovementType.FleeMoveTarget;
                moreAI4.aimType = RoR2.CharacterAI.AISkillDriver.AimType.AtMoveTarget;
                moreAI4.ignoreNodeGraph = false;
                moreAI4.driverUpdateTimerOverride = 0.2f;
                // noRepeat keeps this driver from being picked twice in a row.
                moreAI4.noRepeat = true;
                moreAI4.shouldSprint = false;
                moreAI4.shouldFireEquipment = false;
                moreAI4.shouldTapButton = true;
            }
            }
    }
