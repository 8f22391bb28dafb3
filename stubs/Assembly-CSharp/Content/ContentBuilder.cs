// Stand-in for the game's content: builds the database's assets, one template per kind, with blank art.
using System;
using System.Collections.Generic;
using System.Reflection;
using Landfall.TABS;
using UnityEngine;

namespace DM
{
    internal static class ContentBuilder
    {
        private static readonly string[] UnitBaseNames = { "Humanoid", "Raptor", "Snake", "Dragon" };

        private static readonly string[] MeleeWeaponNames =
        {
            "MinoTaurGrab", "GiantPunch", "shogunSword", "TreeSword", "FanSpear", "Katana", "SwordartistSword",
            "Sword_Squire", "StoneAge_Axe", "Scythe", "KnightSword", "KingSword", "Spear_Greek", "BrawlerAxe",
            "Berserker_axe", "ValkyrieSword", "Jarl_Axe", "MonkStaff", "Rapier", "Halberd", "CaptainSword",
            "PirateQueenSabreOther", "PirateQueenSabre", "Sword_skeleton", "Jester_Dagger_L", "Executioner_Axe",
            "Spear_Vlad", "Guandao_RedJade", "Piratesabre"
        };

        // Ranged weapon -> the projectile it fires.
        private static readonly string[,] RangeWeaponNames =
        {
            { "Throw_Potion", "P_Potion" }, { "HarpoonGun", "P_Harpoon" }, { "Bow", "P_Arrow" },
            { "BowFirework", "P_Arrow" }, { "Bow_Cupid", "P_Arrow" }, { "Chukonu", "P_Arrow" }, { "Throw_Thunderbolt", "P_Arrow" },
            { "Thrown_Spear", "P_Arrow" }, { "Thrower_WheelBarrowApple", "P_Arrow" }
        };

        // Ranged weapons that can also be swung (src tunes their melee parts and hangs blasts on their contact).
        private static readonly string[] SwungRangeWeapons = { "Throw_Potion", "HarpoonGun" };

        private static readonly string[] ProjectileNames = { "P_Potion", "P_Harpoon", "P_Arrow" };

        private static readonly string[] MoveNames =
        {
            "Vampirebite", "Wings", "Move_ReaperWings", "BlockShogun", "SpinToWin_Mace", "FireBreath_Dragon",
            "FireBreath_Wheelbarrow", "Hover", "Halfling_Jump", "Minotaur_headbutt", "Move_SpeedExplosions_Wheelbarrow",
            "Move_SpeedExplosions_Jouster", "Move_Fear", "Move_Shout", "Jump_Berserker", "Jump_BerserkerShort",
            "Kick_Blackbeard_L", "Kick_Captain_R", "MinotaurCharge", "KnightCharge", "CavalryCharge", "SwordArtParry",
            "Jester_Dodge", "Jester_Kick", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowLeft",
            "BarrelArmor_ElbowRight", "BarrelArmor_Hip", "BarrelArmor_Torso"
        };

        private static readonly string[] ClothNames =
        {
            "Ancient_Minotaur_ShoulderPad", "Ancient_Quiver_Snake", "Ancient_Scarf001", "Ancient_SnakeBraclet",
            "Asia_Armor001", "Asia_Helmet003", "Asia_LegWrap001", "Asia_MonkeyKing_Head", "Asia_Pants003",
            "Asia_WristArmor002", "ConanNecklace001", "Crusader_Crown", "Crusader_Jester_Clothes",
            "Crusader_Knight_Helmet", "Crusader_Knight_KneeArmor", "Crusader_Knight_ShoulderPad", "Executioner_pants_01",
            "Farmer_Halfling_Hair001", "Farmer_Hat001", "Halloween_Swordthrower_Collar001", "Halloween_pants002",
            "JesterHat001", "Medieval_Archer_Hood001", "Medieval_Boots002", "Medieval_CalfArmor",
            "Medieval_ChestArmor001", "Medieval_Helmet002", "Medieval_JesterShoes001_Both", "Medieval_ThighArmor002",
            "MiscBowtie", "Pirate_Belt005", "Pirate_Belt007", "SamuraiHelmetMaster", "ScarecrowMask", "TribalHair002",
            "Tribal_Braclet001", "Tribal_HeadBand001", "Tribal_Helmet001", "Tribal_Helmet002", "Tribal_Helmet003",
            "Tribal_ShoulderPad001", "Tribal_Waist003", "Viking_BearCowl", "Viking_Helmet001", "Viking_Pants001",
            "Viking_Pants002", "Viking_ShoulderPelt001", "asia_chukonu_hair001", "asia_kabukimask001",
            "asia_redjade_skirt001", "executionerHood001", "halloween_Death_cape001", "halloween_Death_gown001",
            "halloween_Death_hood001", "misc_artemis_glove001", "misc_artemis_hair001", "zeushairandbeard001"
        };

        // Effects (built before the explosions that link to them) and the components each carries.
        private static readonly Dictionary<string, Type[]> EffectParts = new Dictionary<string, Type[]>
        {
            { "E_Fear", new[] { typeof(FearEffect) } },
            { "8_E_Cupid", new[] { typeof(VapireBite), typeof(DamageOverTimeEffect) } },
            { "E_IceArrowEffect", new[] { typeof(Effect_IceArrow), typeof(PlaySoundEffect) } },
            { "2_E_CandleFirePush", new[] { typeof(DamageOverTimeEffect), typeof(LerpUp) } },
            { "E_PotionEffect", new[] { typeof(PotionEffect), typeof(DodgeMove), typeof(DelayEvent) } }
        };

        // Explosion -> the effect its AddObjectEffect puts on the units it reaches (null: none).
        private static readonly string[,] ExplosionNames =
        {
            { "E_Expotion", "E_PotionEffect" }, { "E_ExplosionIceGiant", "E_IceArrowEffect" }, { "E_ReaperDeath", null },
            { "E_ExplosionCrow", null }, { "E_ExplosionTreeGiant", "E_Fear" }, { "E_FireWork", null }
        };

        // What a few moves carry besides the move template (ParticleSystem and Rope go on their own child).
        private static readonly Dictionary<string, Type[]> MoveParts = new Dictionary<string, Type[]>
        {
            { "Vampirebite", new[] { typeof(VapireBite) } },
            { "Wings", new[] { typeof(Wings) } },
            { "Move_ReaperWings", new[] { typeof(ReaperWings), typeof(Rope) } },
            { "BlockShogun", new[] { typeof(BlockMove) } },
            { "SpinToWin_Mace", new[] { typeof(SpinToWinBehaviour) } },
            { "FireBreath_Dragon", new[] { typeof(AimForUnitTarget), typeof(ParticleSystem) } },
            { "FireBreath_Wheelbarrow", new[] { typeof(ParticleSystem) } }
        };

        // The humanoid rig: AllRigs order, the rig each is jointed to (-1: none) and where it sits.
        private static readonly string[] RigNames =
        {
            "Head", "Torso", "Hip", "Arm_Left", "Elbow_Left", "Arm_Right", "Elbow_Right", "Leg_Left", "Knee_Left",
            "Leg_Right", "Knee_Right"
        };
        private static readonly int[] RigJoints = { 1, 2, -1, 1, 3, 1, 5, 2, 7, 2, 9 };
        private static readonly Vector3[] RigPositions =
        {
            new Vector3(0f, 1.7f, 0f), new Vector3(0f, 1.35f, 0f), new Vector3(0f, 1f, 0f),
            new Vector3(-0.3f, 1.45f, 0f), new Vector3(-0.55f, 1.2f, 0.1f), new Vector3(0.3f, 1.45f, 0f),
            new Vector3(0.55f, 1.2f, 0.1f), new Vector3(-0.15f, 0.7f, 0f), new Vector3(-0.15f, 0.35f, 0f),
            new Vector3(0.15f, 0.7f, 0f), new Vector3(0.15f, 0.35f, 0f)
        };

        private static Dictionary<string, GameObject> s_ByName;
        private static Transform s_Holder;

        internal static LandfallContentDatabase Build()
        {
            LandfallContentDatabase db = new LandfallContentDatabase();
            GameObject holder = new GameObject("ContentDatabase");
            holder.SetActive(false);
            holder.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(holder);
            db.m_Holder = holder;
            s_Holder = holder.transform;
            s_ByName = new Dictionary<string, GameObject>();

            foreach (string name in UnitBaseNames) db.m_UnitBases.Add(MakeUnitBase(name));
            foreach (string name in ProjectileNames) db.m_Projectiles.Add(MakeProjectile(name));
            for (int i = 0; i < MeleeWeaponNames.Length; i++) db.m_Weapons.Add(MakeMelee(MeleeWeaponNames[i]));
            for (int i = 0; i < RangeWeaponNames.GetLength(0); i++)
                db.m_Weapons.Add(MakeRange(RangeWeaponNames[i, 0], s_ByName[RangeWeaponNames[i, 1]]));
            foreach (KeyValuePair<string, Type[]> effect in EffectParts) db.m_Effects.Add(MakeEffect(effect.Key, effect.Value));
            for (int i = 0; i < ExplosionNames.GetLength(0); i++)
                db.m_Explosions.Add(MakeExplosion(ExplosionNames[i, 0], ExplosionNames[i, 1]));
            foreach (string name in MoveNames) db.m_CombatMoves.Add(MakeMove(name));
            foreach (string name in ClothNames) db.m_CharacterProps.Add(MakeCloth(name));

            // Own opponents first: the first blueprint's base is the one a plain humanoid is taken from.
            UnitBlueprint footman = MakeBlueprint(db, "Footman", "Humanoid", 150f, "KnightSword", 1f);
            UnitBlueprint longbowman = MakeBlueprint(db, "Longbowman", "Humanoid", 100f, "Bow", 1f);
            MakeBlueprint(db, "UNIT_SECRET_RAPTOR", "Raptor", 200f, null, 4f);
            MakeBlueprint(db, "UNIT_SUBUNITS_SNAKE", "Snake", 80f, null, 2f);
            UnitBlueprint rider = MakeBlueprint(db, "UNIT_SUBUNITS_CATAPULTRIDER", "Humanoid", 120f, null, 1.5f);
            rider.animationMultiplier = 1.5f;
            rider.stepMultiplier = 1.5f;
            SetPrivate(rider, "footRef", "Footsteps/Catapult");
            UnitBlueprint minotaur = MakeBlueprint(db, "UNIT_ANCIENT_MINOTAUR", "Humanoid", 1200f, "MinoTaurGrab", 1f);
            minotaur.sizeMultiplier = 1.5f;
            SetPrivate(minotaur, "vocalRef", "Vocals/Minotaur");
            SetPrivate(minotaur, "deathRef", "Death/Minotaur");

            Faction guards = ScriptableObject.CreateInstance<Faction>();
            guards.name = "Guards";
            guards.Entity = new DatabaseEntity("Guards");
            guards.Units = new[] { footman, longbowman };
            db.m_Factions.Add(guards);

            LandfallContentDatabase.Instance = db;
            return db;
        }

        // ---------- templates ----------

        private static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(s_Holder, false);
            s_ByName[name] = go;
            return go;
        }

        private static Transform Child(Transform parent, string name)
        {
            Transform t = new GameObject(name).transform;
            t.SetParent(parent, false);
            return t;
        }

        private static Material Plain(Color color)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.color = color;
            return m;
        }

        // The blank art: a child with one renderer of the given kind and one plain material.
        private static T Model<T>(Transform parent, string name, Color color) where T : Renderer
        {
            T r = Child(parent, name).gameObject.AddComponent<T>();
            r.sharedMaterials = new[] { Plain(color) };
            return r;
        }

        // Adds the listed components; a ParticleSystem or a Rope gets its own child with its renderer.
        private static void AddParts(GameObject go, Type[] parts)
        {
            if (parts == null) return;
            foreach (Type part in parts)
            {
                if (part == typeof(ParticleSystem))
                {
                    Model<ParticleSystemRenderer>(go.transform, "Particles", Color.white).gameObject.AddComponent<ParticleSystem>();
                }
                else if (part == typeof(Rope))
                {
                    Model<LineRenderer>(go.transform, "Rope", new Color(0.5f, 0.5f, 0.5f)).gameObject.AddComponent<Rope>();
                }
                else
                {
                    go.AddComponent(part);
                }
            }
        }

        private static GameObject MakeUnitBase(string name)
        {
            GameObject go = Asset(name);
            Unit unit = go.AddComponent<Unit>();
            DataHandler data = go.AddComponent<DataHandler>();
            HealthHandler health = go.AddComponent<HealthHandler>();
            RigidbodyHolder rigHolder = go.AddComponent<RigidbodyHolder>();
            go.AddComponent<Balance>();
            HoldingHandler hands = go.AddComponent<HoldingHandler>();
            go.AddComponent<WeaponHandler>();
            go.AddComponent<UnitSounds>();
            unit.api = go.AddComponent<UnitAPI>();

            Transform rigRoot = Child(go.transform, "Rigidbodies");
            Rigidbody[] rigs = new Rigidbody[RigNames.Length];
            Transform[] bones = new Transform[RigNames.Length];
            for (int i = 0; i < rigs.Length; i++)
            {
                Transform rig = Child(rigRoot, RigNames[i]);
                rig.localPosition = RigPositions[i];
                rigs[i] = rig.gameObject.AddComponent<Rigidbody>();
                rigs[i].mass = 10f;
                rig.gameObject.AddComponent<Collider>();
                bones[i] = Child(rig, "Bone_" + RigNames[i]);
            }
            for (int i = 0; i < rigs.Length; i++)
            {
                if (RigJoints[i] < 0) continue;
                rigs[i].gameObject.AddComponent<ConfigurableJoint>();
            }
            rigHolder.AllRigs = rigs;
            // The dragon's rig ends in 'End' bodies: four carry its seats, one is free.
            if (name == "Dragon")
            {
                Transform dragonRig = Child(Child(rigRoot, "Base"), "Rig");
                for (int i = 0; i < 5; i++)
                {
                    Transform end = Child(dragonRig, "End");
                    end.localPosition = new Vector3(0f, 2f, 1f - i);
                    end.gameObject.AddComponent<Rigidbody>().mass = 10f;
                    if (i < 4) Child(end, "MountPos" + (i + 1)).gameObject.AddComponent<MountPos>();
                }
            }
            unit.data = data;
            data.unit = unit;
            data.mainRig = rigs[2];
            data.head = rigs[0].transform;
            data.healthHandler = health;
            hands.leftHand = rigs[4].transform;
            hands.rightHand = rigs[6].transform;

            Model<MeshRenderer>(rigs[0].transform, "Eyes", new Color(0f, 0f, 0f)).gameObject.AddComponent<EyeSpawner>();
            // The body's parts share its side's material, the one most used across the unit.
            Material red = Plain(new Color(1f, 0f, 0f)), blue = Plain(new Color(0f, 0f, 1f));
            foreach (string part in new[] { "Body", "Body_Hands" })
            {
                SkinnedMeshRenderer skin = Model<SkinnedMeshRenderer>(go.transform, part, Color.white);
                // The mesh is created empty, with no vertices, so each body part renders nothing;
                // it stands in for the game's modelled body and hands, and only its bones and team
                // materials are set.
                skin.sharedMesh = new Mesh();
                skin.bones = bones;
                TeamColor team = skin.gameObject.AddComponent<TeamColor>();
                team.redMaterial = red;
                team.blueMaterial = blue;
            }
            return go;
        }

        // What every held weapon shares: a body, a hold and its item data.
        private static GameObject MakeHeld(string name)
        {
            GameObject go = Asset(name);
            go.AddComponent<Rigidbody>();
            go.AddComponent<Collider>();
            go.AddComponent<CharacterItem>();
            go.AddComponent<Holdable>();
            Model<MeshRenderer>(go.transform, "Model", Color.white);
            return go;
        }

        private static GameObject MakeMelee(string name)
        {
            GameObject go = MakeHeld(name);
            AddMeleeParts(go);
            return go;
        }

        private static void AddMeleeParts(GameObject go)
        {
            // Every melee weapon gets the same fixed range, cooldowns and damage here, whatever
            // its name, where the game's weapons each carry their own values.
            MeleeWeapon melee = go.AddComponent<MeleeWeapon>();
            melee.maxRange = 2f;
            melee.internalCooldown = 1f;
            CollisionWeapon collision = go.AddComponent<CollisionWeapon>();
            collision.damage = 60f;
            collision.cooldown = 0.5f;
            go.AddComponent<MeleeWeaponStick>();
        }

        private static GameObject MakeRange(string name, GameObject projectile)
        {
            GameObject go = MakeHeld(name);
            // Every ranged weapon shares one fixed range, cooldown and single projectile here,
            // whatever its name, where the game's weapons each carry their own values.
            RangeWeapon range = go.AddComponent<RangeWeapon>();
            range.ObjectToSpawn = projectile;
            range.maxRange = 30f;
            range.internalCooldown = 2f;
            range.numberOfObjects = 1;
            // Added after the RangeWeapon, so the held weapon the hand reports stays the ranged one.
            if (Array.IndexOf(SwungRangeWeapons, name) >= 0) AddMeleeParts(go);
            return go;
        }

        private static GameObject MakeProjectile(string name)
        {
            GameObject go = Asset(name);
            go.AddComponent<ProjectileHit>().damage = 40f;
            go.AddComponent<MoveTransform>();
            go.AddComponent<Compensation>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 10f;
            if (name == "P_Harpoon") AddParts(go, new[] { typeof(PullStick), typeof(Rope) });
            Model<MeshRenderer>(go.transform, "Model", Color.white);
            return go;
        }

        private static GameObject MakeEffect(string name, Type[] parts)
        {
            GameObject go = Asset(name);
            AddParts(go, parts);
            AddParts(go, new[] { typeof(ParticleSystem) });
            return go;
        }

        private static GameObject MakeExplosion(string name, string effect)
        {
            GameObject go = Asset(name);
            // All explosions get the same fixed radius, damage and force here; only the linked
            // effect and the reaper's delay differ by name.
            Explosion explosion = go.AddComponent<Explosion>();
            explosion.radius = 3f;
            explosion.damage = 100f;
            explosion.force = 500f;
            AddObjectEffect add = go.AddComponent<AddObjectEffect>();
            if (effect != null) add.EffectPrefab = s_ByName[effect].GetComponent<UnitEffectBase>();
            go.AddComponent<RemoveAfterSeconds>().seconds = 3f;
            if (name == "E_ReaperDeath") go.AddComponent<DelayEvent>().delay = 2f;
            AddParts(go, new[] { typeof(ParticleSystem) });
            return go;
        }

        // A move: one dodge move fired by one conditional event, plus the parts a few moves carry.
        private static GameObject MakeMove(string name)
        {
            GameObject go = Asset(name);
            DodgeMove dodge = go.AddComponent<DodgeMove>();
            dodge.moves = new[]
            {
                new CombatMoveDataInstance
                {
                    rigidbodyToMove = CombatMoveDataInstance.RigidBodyToMove.Body,
                    force = 3000f,
                    forceCurve = AnimationCurve.EaseInOut(0f, 1f, 0.3f, 0f)
                }
            };
            go.AddComponent<ConditionalEvent>().events = new[] { new ConditionalEventInstance { moves = new Move[] { dodge } } };
            Type[] parts;
            if (MoveParts.TryGetValue(name, out parts)) AddParts(go, parts);
            return go;
        }

        private static GameObject MakeCloth(string name)
        {
            GameObject go = Asset(name);
            go.AddComponent<CharacterItem>();
            Model<MeshRenderer>(go.transform, "Model", Color.white);
            return go;
        }

        private static UnitBlueprint MakeBlueprint(LandfallContentDatabase db, string name, string unitBase, float health, string weapon, float turnSpeed)
        {
            UnitBlueprint bp = ScriptableObject.CreateInstance<UnitBlueprint>();
            bp.name = name;
            bp.Entity = new DatabaseEntity(name);
            bp.UnitBase = s_ByName[unitBase];
            bp.health = health;
            bp.RightWeapon = weapon != null ? s_ByName[weapon] : null;
            bp.turnSpeed = turnSpeed;
            bp.turningData = new TurningData();
            bp.turnSpeedCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 1f);
            db.AddBlueprint(bp);
            return bp;
        }

        // The blueprint keeps its sound references private; the game fills them from its data.
        private static void SetPrivate(UnitBlueprint bp, string field, string value)
        {
            typeof(UnitBlueprint).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(bp, value);
        }
    }
}
