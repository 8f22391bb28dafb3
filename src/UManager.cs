/*
 * Builds all of the zombie and demon content in one pass. First come a hidden inactive holder,
 * translations and icons. Next, prefabs are taken from game assets in SLMALoader.SDic, registered
 * in SLMA.UPool.MyPool under string keys and tuned in place: the bite move, claws, wings, spit
 * puddle, potion projectile, potion thrower, hook gun, blasts and summon gun. Per-unit weapon
 * builders run only after each base weapon is finished, and the zombie, spawner and demon
 * blueprints then take weapons, bases and child moves from them. State is shared through statics
 * such as MasterObject, ZombieBiteMove, ZombieExplosionPrefab, SummonBlueprints and
 * MotherSummon.ZombieBlueprint. Spawner weapons are rewired to split projectiles and hooks are
 * registered last.
 */
using System;
using UnityEngine;
using Zombie;
using Landfall.TABS;
using SLMA.UPool;
using DM;

public static partial class UManager
{
    /// <summary>
    /// Init runs every step in a fixed order. Each prefab is registered in the pool under a key and
    /// edited, and only then is it passed to the per-unit builders or placed on blueprints. Later
    /// steps fetch earlier results back by the same keys, so a key changed in one place must change
    /// everywhere it is read. Any unchecked GetComponent that returns null throws on its next
    /// member access and ends Init, except inside the try blocks.
    /// </summary>
    public static void Init(LandfallContentDatabase db)
    {
        // The holder is hidden and unsaved, and it is deactivated before anything is parented
        // under it. In Unity a child of an inactive object is inactive in the hierarchy, so
        // prefabs stored under it do not run Awake, Start or Update while they wait there.
        GameObject holder = new GameObject { hideFlags = HideFlags.HideAndDontSave };
        holder.SetActive(false);
        // MasterObject is static and is set before any prefab work, so the zombiebite parenting
        // further down finds a holder to attach to.
        MasterObject = holder;
        Debug.Log("[ZombieFull] ==== INIT BUILD 20261122-1448 demon-global ====");

        // Translations are registered before any faction or unit name is created below.
        RegisterTranslations();

        // Icons are loaded by file key. The sprites kept in locals are reused below as faction,
        // unit and weapon icons.
        Sprite faction_icon = LoadIcon("faction_zombie");
        Sprite zombieIcon = LoadIcon("unit_zombie");
        Sprite fastZombieIcon = LoadIcon("unit_fast_zombie");
        Sprite crawlingZombieIcon = LoadIcon("unit_crawling_zombie");
        Sprite flyingZombieIcon = LoadIcon("unit_fly_zombie");
        Sprite giantZombieIcon = LoadIcon("unit_giant_zombie");
        LoadIcon("unit_mother");
        LoadIcon("unit_fly_mother");
        Sprite clawIcon = LoadIcon("weapon_claw");
        LoadIcon("weapon_punch");
        Sprite harpoonIcon = LoadIcon("weapon_harpoon");
        Sprite biteIcon = LoadIcon("ability_bite");
        Sprite wingsIcon = LoadIcon("ability_wings");

        // Zombie bite, built from the vampire bite move.
        GameObject zombieBite = SLMA.UPool.MyPool.AddObject("僵尸撕咬", (GameObject)SLMALoader.SDic["moves"]["Vampirebite"], true, HideFlags.DontSave, biteIcon, 48970001, true);
        SetZombieTag(zombieBite);
        // The vampire bite's own DodgeMove becomes the backward push. Its first move's force is
        // divided by three (a force of 300 becomes 100) and its direction is set to Backwards. The
        // DodgeMoves added next read this already reduced force and its curve, so this step must
        // stay ahead of them.
        DodgeMove biteBack = zombieBite.GetComponent<DodgeMove>();
        biteBack.moves[0].force = biteBack.moves[0].force / 3f;
        biteBack.moves[0].forceDirection = CombatMoveDataInstance.ForceDirection.Backwards;

        // Each added DodgeMove holds a single move on a different body part: right knee here, then
        // right shoulder and stomach. The push runs along the shared momentum direction as seen
        // from the collision point, with the same force and curve as the backward push.
        DodgeMove biteFront = zombieBite.AddComponent<DodgeMove>();
        // Setting hideFlags on the component itself keeps it out of the inspector and out of saved
        // data, matching the prefab's own flags.
        biteFront.hideFlags = HideFlags.HideAndDontSave;
        biteFront.moves = new[] { new CombatMoveDataInstance { rigidbodyToMove = CombatMoveDataInstance.RigidBodyToMove.RightKnee, forceDirection = CombatMoveDataInstance.ForceDirection.SignedSharedMomentumForwardsAsSeenFromCollisionPoint, force = biteBack.moves[0].force, forceCurve = biteBack.moves[0].forceCurve } };

        DodgeMove bitePositiveOrbit = zombieBite.AddComponent<DodgeMove>();
        bitePositiveOrbit.hideFlags = HideFlags.HideAndDontSave;
        bitePositiveOrbit.moves = new[] { new CombatMoveDataInstance { rigidbodyToMove = CombatMoveDataInstance.RigidBodyToMove.RightShoulder, forceDirection = CombatMoveDataInstance.ForceDirection.SignedSharedMomentumForwardsAsSeenFromCollisionPoint, force = biteBack.moves[0].force, forceCurve = biteBack.moves[0].forceCurve } };

        DodgeMove biteNegativeOrbit = zombieBite.AddComponent<DodgeMove>();
        biteNegativeOrbit.hideFlags = HideFlags.HideAndDontSave;
        biteNegativeOrbit.moves = new[] { new CombatMoveDataInstance { rigidbodyToMove = CombatMoveDataInstance.RigidBodyToMove.Stomach, forceDirection = CombatMoveDataInstance.ForceDirection.SignedSharedMomentumForwardsAsSeenFromCollisionPoint, force = biteBack.moves[0].force, forceCurve = biteBack.moves[0].forceCurve } };

        // Unity defers Object.Destroy to the end of the frame, so the VapireBite component is
        // still attached while the rest of Init runs.
        UnityEngine.Object.Destroy(zombieBite.GetComponent<VapireBite>());
        ConditionalEvent zombieBiteEvent = zombieBite.GetComponent<ConditionalEvent>();
        // The event list is replaced, not extended. The single instance needs momentum greater
        // than 1 and a second condition, whose value type is left at its default, smaller than
        // 1.1. When both hold, the backward, right-shoulder and right-knee pushes are listed as
        // its moves, in that order.
        zombieBiteEvent.events = new ConditionalEventInstance[] { new ConditionalEventInstance { conditions = new EventCondition[] { new EventCondition { valueType = EventCondition.ValueType.Momentum, value = 1f, conditionType = EventCondition.ConditionType.GreaterThan }, new EventCondition { value = 1.1f, conditionType = EventCondition.ConditionType.SmallerThan } }, moves = new Move[] { biteBack, bitePositiveOrbit, biteFront } } };
        StripVampirebiteDamageChildren(zombieBite);
        // The bite rides on the bite move: every unit that spawns "zombiebite" as a child bites.
        zombieBite.AddComponent<ZombieBite>().effect = GetZombificationEffect();
        // A static reference to the finished prefab is kept in ZombieBiteMove. The local
        // zombieBite is also placed in objectsToSpawnAsChildren of most zombie blueprints below.
        ZombieBiteMove = zombieBite;

        // Place the move prefab under MasterObject.
        try
        {
            // SetParent with false keeps the prefab's local position, rotation and scale instead
            // of converting them to world values. Because of the try block, a failure here only
            // logs a warning and Init goes on with the bite possibly unparented or still carrying
            // its old name.
            if (MasterObject != null)
                zombieBite.transform.SetParent(MasterObject.transform, false);
            // The GameObject name is changed after registration, so the object's name and the key
            // passed to AddObject differ.
            zombieBite.name = "zombiebite";
            zombieBite.hideFlags = HideFlags.HideAndDontSave;
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] zombiebite parenting failed: " + e.Message);
        }

        // Zombie
        Unit unit = SLMA.UPool.MyPool.AddObject("Zombie", (GameObject)SLMALoader.SDic["bases"]["Humanoid"], true, HideFlags.DontSave, null, 0, false).GetComponent<Unit>();
        // Color32 channels are bytes, so 120, 170 and 50 become about 0.47, 0.67 and 0.20 when
        // converted to a float Color.
        Color greenColor = new Color32(120, 170, 50, 255);

        // Each zombie component is added only if it is missing, so none is duplicated. They are
        // all in place before the mother unit is built from this object below, so it receives them
        // as well.
        if (unit.gameObject.GetComponent<ZombieVoiceOverride>() == null)
            unit.gameObject.AddComponent<ZombieVoiceOverride>();
        if (unit.gameObject.GetComponent<ZombieRigScaler>() == null)
            unit.gameObject.AddComponent<ZombieRigScaler>();
        if (unit.gameObject.GetComponent<ZombieSpawnBehavior>() == null)
            unit.gameObject.AddComponent<ZombieSpawnBehavior>();
        if (unit.gameObject.GetComponent<ZombieSkinnedShaper>() == null)
            unit.gameObject.AddComponent<ZombieSkinnedShaper>();
        if (unit.gameObject.GetComponent<ZombieCombatMoveTuning>() == null)
            unit.gameObject.AddComponent<ZombieCombatMoveTuning>();

        // Every renderer is visited, including those on inactive children. Each non-null material
        // that is not an outline is replaced by a tinted new Material, so the materials taken from
        // the source are not the ones recolored. In Unity, sharedMaterials returns an array, so
        // edits to it take effect only when the array is assigned back.
        foreach (Renderer renderer in unit.gameObject.GetComponentsInChildren<Renderer>(true))
        {
            if (renderer == null) continue;
            Material[] materials = renderer.sharedMaterials;
            if (materials == null || materials.Length == 0) continue;
            bool changed = false;
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] == null || IsOutlineMaterial(materials[i])) continue;
                Material tinted = new Material(materials[i]);
                STools.SafeSetColor(tinted, greenColor);
                materials[i] = tinted;
                changed = true;
            }
            // The array is written back only when at least one slot was replaced. Renderers
            // holding only outline or null materials keep their original array.
            if (changed) renderer.sharedMaterials = materials;

            // Both team materials point at the tinted material.
            Landfall.TABS.TeamColor teamColor = renderer.GetComponent<Landfall.TABS.TeamColor>();
            if (teamColor == null) teamColor = renderer.gameObject.AddComponent<Landfall.TABS.TeamColor>();
            if (materials.Length > 0)
            {
                teamColor.redMaterial = materials[0];
                teamColor.blueMaterial = materials[0];
            }
        }
        // A second pass takes the first renderer whose first material slot is not null and makes a
        // new Material from it. That material was already tinted by the loop above unless it is an
        // outline material. If no renderer qualifies, greenMaterial stays null, and null is what
        // SkeletonZombieColor.GreenMaterial receives.
        Material greenMaterial = null;
        Renderer[] zombieRenderers = unit.gameObject.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < zombieRenderers.Length; i++)
        {
            Renderer renderer = zombieRenderers[i];
            if (renderer != null && renderer.sharedMaterials != null && renderer.sharedMaterials.Length > 0 && renderer.sharedMaterials[0] != null)
            {
                greenMaterial = new Material(zombieRenderers[i].sharedMaterials[0]);
                break;
            }
        }
        SkeletonZombieColor.GreenMaterial = greenMaterial;

        // The mother unit is built from the finished zombie object, after the tint, the TeamColor
        // setup and the five zombie components. canFall is turned off, and MotherZombie and
        // MotherSummon are added to the returned unit's object only.
        Unit motherUnit = SLMA.UPool.MyPool.AddObject("僵尸母体", unit.gameObject, true, HideFlags.DontSave, null, 0, false).GetComponent<Unit>();
        motherUnit.data.canFall = false;
        motherUnit.gameObject.AddComponent<MotherZombie>();
        motherUnit.gameObject.AddComponent<MotherSummon>();

        // The claws come from the game's MinoTaurGrab weapon, with the claw icon and id 48970002.
        // The melee cooldown is set to 0.5, and curveForce is scaled by 0.4, so a curve force of
        // 10 becomes 4. Damage outside a swing is turned off.
        GameObject claws = SLMA.UPool.MyPool.AddObject("僵尸之爪", (GameObject)SLMALoader.SDic["weapons"]["MinoTaurGrab"], true, HideFlags.DontSave, clawIcon, 48970002, true);
        SetZombieTag(claws);
        claws.GetComponent<MeleeWeapon>().internalCooldown = 0.5f;
        claws.GetComponent<MeleeWeapon>().curveForce = claws.GetComponent<MeleeWeapon>().curveForce * 0.4f;
        claws.GetComponent<MeleeWeapon>().canDealDamageOutSideOfSwing = false;
        // ignoreDissarm is set on the first Holdable found by a children search, which includes
        // the root itself. The holdableData edits further down use the root's Holdable directly.
        claws.GetComponentInChildren<Holdable>().ignoreDissarm = false;
        // The collision weapon ignores teammates, deals 1 damage, keeps a tenth of its impact
        // force (200 becomes 20) and has a 0.2 s cooldown. It collides only with rigs, has no
        // minimum velocity and causes no screen shake. The potion thrower's collision weapon below
        // gets the same values, set separately, so changing one does not change the other.
        CollisionWeapon clawCollision= claws.GetComponent<CollisionWeapon>();
        clawCollision.ignoreTeamMates = true;
        clawCollision.damage = 1f;
        clawCollision.onImpactForce = clawCollision.onImpactForce * 0.1f;
        clawCollision.impactMultiplier = 999999f;
        clawCollision.cooldown = 0.2f;
        clawCollision.onlyCollideWithRigs = true;
        clawCollision.minVelocity = 0f;
        clawCollision.screenShakeMultiplier = 0f;
        // The source weapon may lack MeleeWeaponStick. When one is present, its time is set to
        // zero.
        MeleeWeaponStick claw_stick = claws.GetComponent<MeleeWeaponStick>();
        if (claw_stick != null) claw_stick.time = 0f;

        // An existing MeleeWeaponAddEffect is reused if the source weapon has one; otherwise one
        // is added. GetZombificationEffect is called again for each consumer in Init instead of
        // being held in a local.
        MeleeWeaponAddEffect claw_effect = claws.GetComponent<MeleeWeaponAddEffect>();
        if (claw_effect == null) claw_effect = claws.AddComponent<MeleeWeaponAddEffect>();
        claw_effect.EffectPrefab = GetZombificationEffect();
        claw_effect.ignoreTeamMates = true;
        // Added after the weapon was built, so it is registered like a spawn.
        RegisterCollisionEffect(clawCollision, claw_effect);

        // The holdable is turned so its forward faces local right and is held 0.3 units forward.
        // lookAtTargetWhenWithin is set to 3.
        claws.GetComponent<Holdable>().holdableData.forwardRotation = Vector3.right;
        claws.GetComponent<Holdable>().holdableData.relativePosition = Vector3.forward * 0.3f;
        claws.GetComponent<Holdable>().holdableData.lookAtTargetWhenWithin = 3f;
        // The renderers are disabled, not removed, so the claws have no visible model but keep
        // their colliders and weapon components. Without the includeInactive argument, renderers
        // on inactive children are not found and stay as they were.
        foreach (Renderer item in claws.GetComponentsInChildren<Renderer>())
        {
            item.enabled = false;
        }
        // BuildPerUnitClaws runs only after every claw setting above is in place. The blueprints
        // below then request their claws from GetClawFor by unit name.
        BuildPerUnitClaws(claws);

        // The wings come from the game's Wings move, with id 48970004. They are tagged and tinted
        // with the same green as the zombie body, then placed on the flying blueprints below.
        GameObject zombieWings = SLMA.UPool.MyPool.AddObject("僵尸之翼", (GameObject)SLMALoader.SDic["moves"]["Wings"], true, HideFlags.DontSave, wingsIcon, 48970004, true);
        SetZombieTag(zombieWings);
        TintZombieGreen(zombieWings, greenColor);

        // Spitter's puddle.
        BuildOneDemonExplosion("Spitter Spit", "explosions", "E_Expotion", 48970060, 0.5f, 1.5f, true, 1f, 1.75f, false, null, "__zombification__", false);
        // The explosion just built is read back from the pool by its key "Spitter Spit". If that
        // lookup returns null, nothing is tuned here, and the potion projectile below gets no
        // puddle to spawn.
        GameObject puddle = SLMA.UPool.MyPool.GetObject("Spitter Spit");
        if (puddle != null)
        {
            RemoveAfterSeconds lifetime = puddle.GetComponentInChildren<RemoveAfterSeconds>();
            if (lifetime != null)
            {
                // The puddle lasts 20 seconds. Only the first RemoveAfterSeconds and the first
                // ParticleSystem found are changed; any others keep their values.
                lifetime.seconds = 20f;
            }
            ParticleSystem ps = puddle.GetComponentInChildren<ParticleSystem>();
            if (ps != null)
            {
                // playbackSpeed is multiplied by 0.01, so a speed of 1 becomes 0.01 and the
                // particles play a hundred times slower, which keeps them visible over the longer
                // lifetime.
                ps.playbackSpeed *= 0.01f;
            }
        }

        // The projectile source is whatever the game's Throw_Potion RangeWeapon spawns. The
        // P_Potion projectile is used instead, with a logged warning, when that weapon, its
        // RangeWeapon or its ObjectToSpawn is null.
        GameObject minotaurPotionThrow = (GameObject)SLMALoader.SDic["weapons"]["Throw_Potion"];
        GameObject potionPrefabSource = null;
        if (minotaurPotionThrow != null)
        {
            RangeWeapon rw = minotaurPotionThrow.GetComponent<RangeWeapon>();
            if (rw != null) potionPrefabSource = rw.ObjectToSpawn;
        }
        if (potionPrefabSource == null)
        {
            Debug.LogWarning("[ZombieFull] Throw_Potion.objectToSpawn 为空，喷吐回退 P_Potion");
            potionPrefabSource = (GameObject)SLMALoader.SDic["projectiles"]["P_Potion"];
        }
        // The infection potion is registered under its key with no icon and id 0.
        // EnsureProjectileComponent runs before any of the edits that follow.
        GameObject zombieProjectile = SLMA.UPool.MyPool.AddObject("感染药水", potionPrefabSource, true, HideFlags.DontSave, null, 0, false);
        EnsureProjectileComponent(zombieProjectile, "感染药水");
        // The local scale is set outright, replacing the source's scale: three units wide and
        // deep, a tenth of a unit high.
        zombieProjectile.transform.localScale = new Vector3(3f, 0.1f, 3f);
        // ProjectileHit is optional. When present, it deals 1 damage and ignores teammates. Its
        // objectsToSpawn is replaced by a single entry holding the puddle, so whatever the source
        // spawned on hit is dropped.
        ProjectileHit zombieProjectileHit = zombieProjectile.GetComponent<ProjectileHit>();
        if (zombieProjectileHit != null)
        {
            zombieProjectileHit.damage = 1f;
            zombieProjectileHit.ignoreTeamMates = true;
            // The spitter puddle is spawned where the potion hits.
            GameObject sourcePuddle = SLMA.UPool.MyPool.GetObject("Spitter Spit");
            if (sourcePuddle != null) zombieProjectileHit.objectsToSpawn = new ObjectToSpawn[] { new ObjectToSpawn { objectToSpawn = sourcePuddle } };
        }

        // Add zombification effect to projectile
        ZombieTeamFilteredHitEffect zombieProjectileEffect = zombieProjectile.GetComponent<ZombieTeamFilteredHitEffect>();
        if (zombieProjectileEffect == null) zombieProjectileEffect = zombieProjectile.AddComponent<ZombieTeamFilteredHitEffect>();
        zombieProjectileEffect.EffectPrefab = GetZombificationEffect();
        EnsureHitEffectRegistered(zombieProjectile, zombieProjectileEffect);
        // The spit infects the units it passes near and leaves its green trail.
        zombieProjectile.AddComponent<ZombieSpitInfect>().effect = GetZombificationEffect();
        zombieProjectile.AddComponent<ZombieSpitTrail>();

        // Rotate toward the direction of travel
        MoveTransform moveTransform = zombieProjectile.GetComponentInChildren<MoveTransform>();
        if (moveTransform != null)
        {
            moveTransform.rotationFollowVelocity = true;
        }
        Compensation compensation = zombieProjectile.GetComponentInChildren<Compensation>();
        if (compensation != null)
        {
            compensation.velocityPrediction = 0f;
        }

        // The projectile uses ZombieHookGreen rather than the body's greenColor, for both its
        // materials and its vertex colors.
        TintZombieGreen(zombieProjectile, ZombieHookGreen);
        TintVertexColoredMesh(zombieProjectile, ZombieHookGreen);

        // The potion thrower is built from the same Throw_Potion weapon whose spawn object was
        // read above, with the harpoon icon and id 48970006. Its own RangeWeapon is then pointed
        // at the infection potion.
        GameObject potionThrower = SLMA.UPool.MyPool.AddObject("僵尸药水瓶", (GameObject)SLMALoader.SDic["weapons"]["Throw_Potion"], true, HideFlags.DontSave, harpoonIcon, 48970006, true);
        SetZombieTag(potionThrower);

        RangeWeapon potionRange = potionThrower.GetComponent<RangeWeapon>();
        potionRange.ObjectToSpawn = zombieProjectile;
        // Every ShowProjectile, including those on inactive children, is disabled. Null entries
        // are skipped.
        ShowProjectile[] projectileDisplays = potionThrower.GetComponentsInChildren<ShowProjectile>(true);
        for (int z = 0; z < projectileDisplays.Length; z++) if (projectileDisplays[z] != null) projectileDisplays[z].enabled = false;
        // The spawn point is raised 1 unit, and each volley is 20 objects with 0.05 s between
        // spawns. If the first leaves at once, the last follows 19 × 0.05 = 0.95 s later. Spawning
        // is capped at one object per frame. Spread is 50, speed spread is 3, range is 5, charge
        // is 0.9 and the internal cooldown is 30.
        potionRange.positionOffset = new Vector3(0, 1, 0);
        potionRange.numberOfObjects = 20;
        potionRange.delayPerSpawn = 0.05f;
        potionRange.spread = 50;
        potionRange.projectileSpeedSpread = 3f;
        potionRange.maxProjectilesPerFrane = 1;
        potionRange.maxRange = 5f;
        potionRange.charge = 0.9f;
        potionRange.internalCooldown = 30f;

        // Vector3.Scale with Vector3.zero gives a zero scale whatever the original was.
        // HideWeaponModel is applied on top of that.
        potionThrower.transform.localScale = Vector3.Scale(potionThrower.transform.localScale, Vector3.zero);
        HideWeaponModel(potionThrower);

        MeleeWeaponAddEffect potionAddEffect = potionThrower.GetComponent<MeleeWeaponAddEffect>();
        if (potionAddEffect == null)
            potionAddEffect = potionThrower.AddComponent<MeleeWeaponAddEffect>();
        potionAddEffect.EffectPrefab = GetZombificationEffect();

        // Here the collision weapon is null-checked, unlike the claws'. It gets the same values
        // the claws received.
        CollisionWeapon potionCollision = potionThrower.GetComponent<CollisionWeapon>();
        if (potionCollision != null)
        {
            potionCollision.ignoreTeamMates = true;
            potionCollision.damage = 1f;
            potionCollision.onImpactForce = potionCollision.onImpactForce * 0.1f;
            potionCollision.impactMultiplier = 999999f;
            potionCollision.cooldown = 0.2f;
            potionCollision.onlyCollideWithRigs = true;
            potionCollision.minVelocity = 0f;
            potionCollision.screenShakeMultiplier = 0f;
        }

        // The stick, melee and holdable parts are each null-checked. When present, they get the
        // same cooldown, curve-force factor and holding values as the claws.
        MeleeWeaponStick potionStick = potionThrower.GetComponent<MeleeWeaponStick>();
        if (potionStick != null) potionStick.time = 0f;
        MeleeWeapon potionMelee = potionThrower.GetComponent<MeleeWeapon>();
        if (potionMelee != null)
        {
            potionMelee.internalCooldown = 0.5f;
            potionMelee.curveForce *= 0.4f;
        }

        Holdable potion_holdable = potionThrower.GetComponent<Holdable>();
        if (potion_holdable != null && potion_holdable.holdableData != null)
        {
            potion_holdable.holdableData.forwardRotation = Vector3.right;
            potion_holdable.holdableData.relativePosition = Vector3.forward * 0.3f;
            potion_holdable.holdableData.lookAtTargetWhenWithin = 3f;
        }

        // BuildPerUnitPotions runs after every potion setting above. GetPotionFor is later asked
        // by unit name for the spitting blueprints.
        BuildPerUnitPotions(potionThrower);

        // The hook bullet is built from the game's P_Harpoon projectile with no icon, tinted with
        // ZombieHookGreen and given infection on hit.
        GameObject harpoonBullet = SLMA.UPool.MyPool.AddObject("僵尸钩爪弹", (GameObject)SLMALoader.SDic["projectiles"]["P_Harpoon"], true, HideFlags.DontSave, null, 0, false);
        EnsureProjectileComponent(harpoonBullet, "僵尸钩爪弹");
        TintZombieGreen(harpoonBullet, ZombieHookGreen);
        AddInfectionOnHit(harpoonBullet);

        // Every PullStick, including those on inactive children, gets a maximum pull distance of
        // 1.5 and has that limit turned on.
        PullStick[] pullStickComps = harpoonBullet.GetComponentsInChildren<PullStick>(true);
        for (int i = 0; i < pullStickComps.Length; i++)
        {
            if (pullStickComps[i] != null)
            {
                pullStickComps[i].useMaxDistance = true;
                pullStickComps[i].maxDistance = 1.5f;
            }
        }
        // The hook gun comes from the game's HarpoonGun, with id 48970007. Its RangeWeapon is
        // assumed present and is pointed at the hook bullet before the model is hidden and the
        // per-unit hook guns are built.
        GameObject hookGun = SLMA.UPool.MyPool.AddObject("僵尸钩爪枪", (GameObject)SLMALoader.SDic["weapons"]["HarpoonGun"], true, HideFlags.DontSave, harpoonIcon, 48970007, true);
        SetZombieTag(hookGun);
        hookGun.GetComponent<RangeWeapon>().ObjectToSpawn = harpoonBullet;
        HideWeaponModel(hookGun);
        BuildPerUnitHookGuns(hookGun);
        // The zombie faction is created with id 48974896. The base blueprint is created with a
        // null template and becomes the template for every zombie variant below.
        Faction factionOfZombie = SLMATool.CreateFaction("Zombies", null, faction_icon, 48974896);
        UnitBlueprint unitBlueprint = SLMATool.CreateUnit("Zombie", null, factionOfZombie, zombieIcon);
        // The blueprint returned by RegisterOwnBlueprint replaces the local, so all later edits go
        // to the registered blueprint. Every unit in Init follows this pattern.
        unitBlueprint = RegisterOwnBlueprint("Zombie", unitBlueprint);
        ApplyMinotaurVocals(unitBlueprint);
        unitBlueprint.forceCost = 100;
        unitBlueprint.health = 500f;
        SLMATool.UnitCost(unitBlueprint, 250);
        // The base zombie is fetched back from the pool by key. The right hand holds the per-unit
        // claw, while the left hand holds the shared claws prefab itself.
        unitBlueprint.UnitBase = SLMA.UPool.MyPool.GetObject("Zombie");
        unitBlueprint.RightWeapon = GetClawFor("Zombie");
        unitBlueprint.LeftWeapon = SLMA.UPool.MyPool.GetObject("僵尸之爪");
        unitBlueprint.movementSpeedMuiltiplier = 1f;
        unitBlueprint.balanceMultiplier = 2000f;
        unitBlueprint.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };
        // UnitBlueprint is a reference type (null is passed for it as a template), so
        // MotherSummon.ZombieBlueprint sees any later edit made to this blueprint.
        MotherSummon.ZombieBlueprint = unitBlueprint;

        // The raptor uses the base zombie as its template, with the same per-unit claw in both
        // hands and a base built from the Raptor body. Its movement and turning fields are taken
        // from the game's secret raptor blueprint. It costs 400, has 600 health and moves at four
        // times normal speed.
        UnitBlueprint unitBlueprint_1 = SLMATool.CreateUnit("Zombie Raptor", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_1 = RegisterOwnBlueprint("Zombie Raptor", unitBlueprint_1);
        ApplyMinotaurVocals(unitBlueprint_1);
        unitBlueprint_1.RightWeapon = GetClawFor("Zombie Raptor");
        unitBlueprint_1.LeftWeapon = unitBlueprint_1.RightWeapon;
        unitBlueprint_1.UnitBase = MakeZombieBase("Zombie Raptor", "Raptor");
        unitBlueprint_1.health = 600f;
        UnitBlueprint secretRaptorBlueprint = (UnitBlueprint)SLMALoader.SDic["blueprints"]["UNIT_SECRET_RAPTOR"];
        unitBlueprint_1.MovementComponents = secretRaptorBlueprint.MovementComponents;
        unitBlueprint_1.turningData = secretRaptorBlueprint.turningData;
        unitBlueprint_1.turnSpeed = secretRaptorBlueprint.turnSpeed;
        unitBlueprint_1.turnSpeedCurve = secretRaptorBlueprint.turnSpeedCurve;
        SLMATool.UnitCost(unitBlueprint_1, 400);
        unitBlueprint_1.movementSpeedMuiltiplier = 4f;
        unitBlueprint_1.balanceMultiplier = 2000f;
        unitBlueprint_1.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Halfling_Jump"],
                (GameObject)SLMALoader.SDic["moves"]["Minotaur_headbutt"],
                (GameObject)SLMALoader.SDic["moves"]["Move_SpeedExplosions_Wheelbarrow"]
        };

        // The snake has no weapon in either hand and is left with the bite, a jump and the fear
        // move. Its movement and turning come from the game's snake subunit. It has 100 health and
        // costs 50.
        UnitBlueprint unitBlueprint_2 = SLMATool.CreateUnit("Zombie Snake", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_2 = RegisterOwnBlueprint("Zombie Snake", unitBlueprint_2);
        ApplyMinotaurVocals(unitBlueprint_2);
        unitBlueprint_2.RightWeapon = null;
        unitBlueprint_2.LeftWeapon = null;
        unitBlueprint_2.UnitBase = MakeZombieBase("Zombie Snake", "Snake");
        UnitBlueprint snakeBlueprint = (UnitBlueprint)SLMALoader.SDic["blueprints"]["UNIT_SUBUNITS_SNAKE"];
        unitBlueprint_2.MovementComponents = snakeBlueprint.MovementComponents;
        unitBlueprint_2.turningData = snakeBlueprint.turningData;
        unitBlueprint_2.turnSpeed = snakeBlueprint.turnSpeed;
        unitBlueprint_2.turnSpeedCurve = snakeBlueprint.turnSpeedCurve;
        unitBlueprint_2.health = 100f;
        SLMATool.UnitCost(unitBlueprint_2, 50);
        unitBlueprint_2.movementSpeedMuiltiplier = 1f;
        unitBlueprint_2.balanceMultiplier = 2000f;
        unitBlueprint_2.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Halfling_Jump"],
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"]
        };

        // The small zombie has no MakeZombieBase call, so it keeps whatever UnitBase the template
        // step gave it. It is 0.7 times normal size, animates and moves at double speed, has 250
        // health and costs 125.
        UnitBlueprint unitBlueprint_3 = SLMATool.CreateUnit("Small Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_3 = RegisterOwnBlueprint("Small Zombie", unitBlueprint_3);
        ApplyMinotaurVocals(unitBlueprint_3);
        unitBlueprint_3.RightWeapon = GetClawFor("Small Zombie");
        unitBlueprint_3.LeftWeapon = unitBlueprint_3.RightWeapon;
        unitBlueprint_3.health = 250f;
        SLMATool.UnitCost(unitBlueprint_3, 125);
        unitBlueprint_3.sizeMultiplier = 0.7f;
        unitBlueprint_3.animationMultiplier = 2f;
        unitBlueprint_3.movementSpeedMuiltiplier = 2f;
        unitBlueprint_3.balanceMultiplier = 2000f;
        unitBlueprint_3.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Halfling_Jump"]
        };

        // This variant gets a base built from Humanoid under its own key. It has 6500 health and
        // costs 5000, but moves at half speed. Two berserker jumps are added to its children.
        UnitBlueprint unitBlueprint_4 = SLMATool.CreateUnit("2nd Evolution Small-Crawling-Jumping Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_4 = RegisterOwnBlueprint("2nd Evolution Small-Crawling-Jumping Zombie", unitBlueprint_4);
        unitBlueprint_4.UnitBase = MakeZombieBase("ZombieBase 2nd Evolution Small-Crawling-Jumping Zombie", "Humanoid", "2nd Evolution Small-Crawling-Jumping Zombie");
        ApplyMinotaurVocals(unitBlueprint_4);
        unitBlueprint_4.RightWeapon = GetClawFor("2nd Evolution Small-Crawling-Jumping Zombie");
        unitBlueprint_4.LeftWeapon = unitBlueprint_4.RightWeapon;
        unitBlueprint_4.health = 6500f;
        SLMATool.UnitCost(unitBlueprint_4, 5000);
        unitBlueprint_4.sizeMultiplier = 0.7f;
        unitBlueprint_4.animationMultiplier = 2f;
        unitBlueprint_4.movementSpeedMuiltiplier = 0.5f;
        unitBlueprint_4.balanceMultiplier = 2000f;
        unitBlueprint_4.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Halfling_Jump"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_Berserker"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_BerserkerShort"]
        };

        // The entry is stored in SummonBlueprints right after registration and before the other
        // fields are set. Because it holds the same blueprint object, those later settings are
        // visible through the entry too. Assigning through the indexer replaces any earlier value
        // under the same name.
        UnitBlueprint unitBlueprint_5 = SLMATool.CreateUnit("Exploding Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_5 = RegisterOwnBlueprint("Exploding Zombie", unitBlueprint_5);
        unitBlueprint_5.UnitBase = MakeZombieBase("ZombieBase Exploding Zombie", "Humanoid", "Exploding Zombie");
        SummonBlueprints["Exploding Zombie"] = unitBlueprint_5;
        ApplyMinotaurVocals(unitBlueprint_5);
        unitBlueprint_5.RightWeapon = GetClawFor("Exploding Zombie");
        unitBlueprint_5.LeftWeapon = unitBlueprint_5.RightWeapon;
        unitBlueprint_5.health = 350f;
        SLMATool.UnitCost(unitBlueprint_5, 250);
        unitBlueprint_5.massMultiplier = 1.5f;
        unitBlueprint_5.sizeMultiplier = 1.25f;
        unitBlueprint_5.movementSpeedMuiltiplier = 1f;
        unitBlueprint_5.balanceMultiplier = 2000f;
        unitBlueprint_5.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // The host zombie takes movement, animation and step values from the game's catapult
        // rider. The private footRef field is copied across by name through SLMA.s. Unlike most
        // zombies, its children do not include the zombie bite. It has mass 3, size 2.25 and
        // balance 10000.
        UnitBlueprint unitBlueprint_6 = SLMATool.CreateUnit("Exploding Host Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_6 = RegisterOwnBlueprint("Exploding Host Zombie", unitBlueprint_6);
        unitBlueprint_6.UnitBase = MakeZombieBase("ZombieBase Exploding Host Zombie", "Humanoid", "Exploding Host Zombie");
        ApplyMinotaurVocals(unitBlueprint_6);
        unitBlueprint_6.RightWeapon = GetClawFor("Exploding Host Zombie");
        unitBlueprint_6.LeftWeapon = GetHookGunFor("Exploding Host Zombie");
        unitBlueprint_6.health = 1500f;
        SLMATool.UnitCost(unitBlueprint_6, 1250);
        unitBlueprint_6.massMultiplier = 3f;
        unitBlueprint_6.scaleWeapons = true;
        unitBlueprint_6.removeCloseRangeMiss = true;
        UnitBlueprint catapultRiderBlueprint = (UnitBlueprint)SLMALoader.SDic["blueprints"]["UNIT_SUBUNITS_CATAPULTRIDER"];
        unitBlueprint_6.MovementComponents = catapultRiderBlueprint.MovementComponents;
        unitBlueprint_6.animationMultiplier = catapultRiderBlueprint.animationMultiplier;
        SLMA.s.SetField<UnitBlueprint>(unitBlueprint_6, "footRef", SLMA.s.GetField<UnitBlueprint>(catapultRiderBlueprint, "footRef"));
        unitBlueprint_6.stepMultiplier = catapultRiderBlueprint.stepMultiplier;
        unitBlueprint_6.dragMultiplier = 1f;
        unitBlueprint_6.sizeMultiplier = 2.25f;
        unitBlueprint_6.movementSpeedMuiltiplier = 1f;
        unitBlueprint_6.balanceMultiplier = 10000f;
        unitBlueprint_6.objectsToSpawnAsChildren = new GameObject[]
        {
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["Kick_Blackbeard_L"],
                (GameObject)SLMALoader.SDic["moves"]["Kick_Captain_R"]
        };

        // This host variant reuses the catapult rider values from above. Its size is 3.5, it has
        // 4000 health and costs 7250, and its child moves add two berserker jumps, a charge and
        // the zombie wings.
        UnitBlueprint unitBlueprint_7 = SLMATool.CreateUnit("2nd Evolution Flying-Exploding-Charging Host Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_7 = RegisterOwnBlueprint("2nd Evolution Flying-Exploding-Charging Host Zombie", unitBlueprint_7);
        unitBlueprint_7.UnitBase = MakeZombieBase("ZombieBase 2nd Evolution Flying-Exploding-Charging Host Zombie", "Humanoid", "2nd Evolution Flying-Exploding-Charging Host Zombie");
        ApplyMinotaurVocals(unitBlueprint_7);
        unitBlueprint_7.RightWeapon = GetClawFor("2nd Evolution Flying-Exploding-Charging Host Zombie");
        unitBlueprint_7.LeftWeapon = GetHookGunFor("2nd Evolution Flying-Exploding-Charging Host Zombie");
        unitBlueprint_7.health = 4000f;
        SLMATool.UnitCost(unitBlueprint_7, 7250);
        unitBlueprint_7.massMultiplier = 4.5f;
        unitBlueprint_7.MovementComponents = catapultRiderBlueprint.MovementComponents;
        unitBlueprint_7.animationMultiplier = catapultRiderBlueprint.animationMultiplier;
        SLMA.s.SetField<UnitBlueprint>(unitBlueprint_7, "footRef", SLMA.s.GetField<UnitBlueprint>(catapultRiderBlueprint, "footRef"));
        unitBlueprint_7.stepMultiplier = catapultRiderBlueprint.stepMultiplier;
        unitBlueprint_7.removeCloseRangeMiss = true;
        unitBlueprint_7.dragMultiplier = 1f;
        unitBlueprint_7.sizeMultiplier = 3.5f;
        unitBlueprint_7.movementSpeedMuiltiplier = 1f;
        unitBlueprint_7.balanceMultiplier = 10000f;
        unitBlueprint_7.objectsToSpawnAsChildren = new GameObject[]
        {
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["Kick_Blackbeard_L"],
                (GameObject)SLMALoader.SDic["moves"]["Kick_Captain_R"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_Berserker"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_BerserkerShort"],
                (GameObject)SLMALoader.SDic["moves"]["MinotaurCharge"],
                zombieWings
        };

        // The chained assignment stores the infecting blast in both the local and the static
        // ZombieExplosionPrefab. ignoreTeamMates is set only if an Explosion is found. The
        // ExplosionAddEffect is added unconditionally.
        GameObject infectingBlast = ZombieExplosionPrefab = SLMA.UPool.MyPool.AddObject("僵尸爆炸", (GameObject)SLMALoader.SDic["explosions"]["E_ExplosionIceGiant"], true, HideFlags.DontSave, null, 0, false);
        Explosion zombieExplosion = infectingBlast.GetComponentInChildren<Explosion>();
        if (zombieExplosion != null) zombieExplosion.ignoreTeamMates = true;
        infectingBlast.AddComponent<ExplosionAddEffect>().EffectPrefab = GetZombificationEffect();

        // Visual-only copy of the blast: no damage and no zombification effect.
        GameObject visualBlast = null;
        try
        {
            // The visual blast is built from the original game explosion, not from infectingBlast,
            // so it does not carry the effect added just above. Any ExplosionAddEffect the source
            // already has is cleared and disabled, and its damage is set to 0.
            GameObject sourceBlast = (GameObject)SLMALoader.SDic["explosions"]["E_ExplosionIceGiant"];
            visualBlast = SLMA.UPool.MyPool.AddObject("僵尸爆炸_视觉", sourceBlast, true, HideFlags.DontSave, null, 48970043, false);
            Explosion visualExplosion = visualBlast.GetComponentInChildren<Explosion>(true);
            if (visualExplosion != null)
            {
                visualExplosion.damage = 0f;
                visualExplosion.ignoreTeamMates = true;
            }
            ExplosionAddEffect[] visualEffects = visualBlast.GetComponentsInChildren<ExplosionAddEffect>(true);
            for (int ef = 0; ef < visualEffects.Length; ef++)
                if (visualEffects[ef] != null)
                {
                    visualEffects[ef].EffectPrefab = null;
                    visualEffects[ef].enabled = false;
                }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] visual blast setup failed: " + e.Message);
            // On any failure, visualBlast is reset to null, so only the infecting blast is
            // attached below.
            visualBlast = null;
        }
        // AttachMeleeSpawn refers to weapons by pool key, so the per-unit builders that register
        // those keys ran earlier in Init. Only the key "僵尸之爪_巨型" gets the infecting blast. The
        // other four get the visual blast, and only when it was built.
        AttachMeleeSpawn("僵尸之爪_巨型", infectingBlast);
        if (visualBlast != null)
        {
            AttachMeleeSpawn("僵尸之爪_冲锋", visualBlast);
            AttachMeleeSpawn("僵尸之爪_变异坦克", visualBlast);
            AttachMeleeSpawn("僵尸之爪_变异坦克_左手", visualBlast);
            AttachMeleeSpawn("僵尸钩爪枪_变异巨寻", visualBlast);
        }

        // Small and big infection blasts.
        try
        {
            // The small blast is built from E_Expotion with id 48970323. Its force is halved and
            // its radius multiplied by 2.5 (a radius of 4 becomes 10). It deals 1 damage and
            // ignores teammates.
            GameObject srcE = (GameObject)SLMALoader.SDic["explosions"]["E_Expotion"];
            GameObject infectBlast = SLMA.UPool.MyPool.AddObject("ExplodeInfect", srcE, true, HideFlags.DontSave, null, 48970323, false);
            ExplodeInfectPrefab = infectBlast;
            Explosion infectExpl = infectBlast.GetComponentInChildren<Explosion>();
            if (infectExpl != null) { infectExpl.force   *= 0.5f; infectExpl.radius   *= 2.5f; infectExpl.damage = 1f; infectExpl.ignoreTeamMates = true; }

            // An existing AddObjectEffect in the children is given the zombification effect;
            // otherwise a new one is added to the root.
            AddObjectEffect infectAdd = infectBlast.GetComponentInChildren<AddObjectEffect>();
            if (infectAdd != null) infectAdd.EffectPrefab = GetZombificationEffect();
            else infectBlast.AddComponent<AddObjectEffect>().EffectPrefab = GetZombificationEffect();

            RemoveAfterSeconds infectExpiry = infectBlast.GetComponentInChildren<RemoveAfterSeconds>();
            if (infectExpiry != null) infectExpiry.seconds = 20f;
            ParticleSystem infectParticles = infectBlast.GetComponentInChildren<ParticleSystem>();
            if (infectParticles != null) infectParticles.playbackSpeed *= 0.01f;

            // The object is scaled up 3.25 times after the explosion values are set. As with the
            // puddle, it lasts 20 seconds and its particles play at a hundredth of their speed.
            infectBlast.transform.localScale *= 3.25f;

            // The big blast uses the same source with id 48970324. Its radius grows 3.5 times (4
            // becomes 14) and its scale 3.75 times. Both blasts share one try block, so a failure
            // while building the small one also skips the big one and leaves
            // ExplodeInfectBigPrefab unset.
            GameObject bigInfectBlast = SLMA.UPool.MyPool.AddObject("ExplodeInfectBig", srcE, true, HideFlags.DontSave, null, 48970324, false);
            ExplodeInfectBigPrefab = bigInfectBlast;
            Explosion bigExpl = bigInfectBlast.GetComponentInChildren<Explosion>();
            if (bigExpl != null) { bigExpl.force   *= 1f; bigExpl.radius   *= 3.5f; bigExpl.damage = 1f; bigExpl.ignoreTeamMates = true; }
            AddObjectEffect bigInfectAdd = bigInfectBlast.GetComponentInChildren<AddObjectEffect>();
            if (bigInfectAdd != null) bigInfectAdd.EffectPrefab = GetZombificationEffect();
            else bigInfectBlast.AddComponent<AddObjectEffect>().EffectPrefab = GetZombificationEffect();
            RemoveAfterSeconds bigExpiry = bigInfectBlast.GetComponentInChildren<RemoveAfterSeconds>();
            if (bigExpiry != null) bigExpiry.seconds = 20f;
            ParticleSystem bigParticles = bigInfectBlast.GetComponentInChildren<ParticleSystem>();
            if (bigParticles != null) bigParticles.playbackSpeed *= 0.01f;
            bigInfectBlast.transform.localScale *= 3.75f;
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] ExplodeInfect prefab build failed: " + e.Message);
        }

        GameObject GiantPunch = (GameObject)SLMALoader.SDic["weapons"]["GiantPunch"];

        // The summon gun comes from HarpoonGun, with id 48970005. Only renderers on active
        // children are found and disabled.
        GameObject summonGun = SLMA.UPool.MyPool.AddObject("母体召唤枪", (GameObject)SLMALoader.SDic["weapons"]["HarpoonGun"], true, HideFlags.DontSave, harpoonIcon, 48970005, true);
        SetZombieTag(summonGun);
        foreach (Renderer summonGunRenderer in summonGun.GetComponentsInChildren<Renderer>())
        {
            summonGunRenderer.enabled = false;
        }
        GameObject infectedHarpoon = SLMA.UPool.MyPool.AddObject("感染鱼叉", (GameObject)SLMALoader.SDic["projectiles"]["P_Harpoon"], true, HideFlags.DontSave, null, 0, false);
        EnsureProjectileComponent(infectedHarpoon, "感染鱼叉");
        // The infected harpoon goes through the same tint step as the zombie body, but only for
        // MeshRenderers and with no TeamColor setup.
        foreach (MeshRenderer harpoonRenderer in infectedHarpoon.GetComponentsInChildren<MeshRenderer>(true))
        {
            if (harpoonRenderer == null) continue;
            Material[] mats = harpoonRenderer.sharedMaterials;
            if (mats == null || mats.Length == 0) continue;
            bool changed = false;
            for (int i = 0; i < mats.Length; i++)
            {
                if (mats[i] == null || IsOutlineMaterial(mats[i])) continue;
                Material mat = new Material(mats[i]);
                STools.SafeSetColor(mat, greenColor);
                mats[i] = mat;
                changed = true;
            }
            if (changed) harpoonRenderer.sharedMaterials = mats;
        }

        // The summon gun's RangeWeapon is fetched three times without a null check. Its internal
        // cooldown and internal counter are both set to 2.5.
        summonGun.GetComponent<RangeWeapon>().ObjectToSpawn = infectedHarpoon;
        summonGun.GetComponent<RangeWeapon>().internalCooldown = 2.5f;
        summonGun.GetComponent<RangeWeapon>().internalCounter = 2.5f;

        // A single array instance is assigned to both giant blueprints below, so changing an
        // element through one blueprint changes it for the other.
        GameObject[] giantChildMoves = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_ArmLeft"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_ArmRight"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_ElbowRight"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_ElbowLeft"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_Hip"],
                (GameObject)SLMALoader.SDic["moves"]["BarrelArmor_Torso"],
                (GameObject)SLMALoader.SDic["moves"]["Kick_Blackbeard_L"],
                (GameObject)SLMALoader.SDic["moves"]["KnightCharge"],
                (GameObject)SLMALoader.SDic["moves"]["Halfling_Jump"],
                (GameObject)SLMALoader.SDic["moves"]["Move_SpeedExplosions_Jouster"]
        };
        // The giant is five times normal size, with scaled weapons. It has 6500 health, mass 10,
        // drag 1.25 and costs 20000. Its balance multiplier is 1, against 2000 for most zombies.
        // Its movement comes from the catapult rider.
        UnitBlueprint unitBlueprint_8 = SLMATool.CreateUnit("Giant Zombie", unitBlueprint, factionOfZombie, giantZombieIcon);
        unitBlueprint_8 = RegisterOwnBlueprint("Giant Zombie", unitBlueprint_8);
        unitBlueprint_8.UnitBase = MakeZombieBase("ZombieBase Giant Zombie", "Humanoid", "Giant Zombie");
        ApplyMinotaurVocals(unitBlueprint_8);
        unitBlueprint_8.forceCost = 100;
        unitBlueprint_8.RightWeapon = GetClawFor("Giant Zombie");
        unitBlueprint_8.LeftWeapon = unitBlueprint_8.RightWeapon;
        unitBlueprint_8.health = 6500f;
        unitBlueprint_8.sizeMultiplier = 5f;
        unitBlueprint_8.scaleWeapons = true;
        unitBlueprint_8.MovementComponents = catapultRiderBlueprint.MovementComponents;
        unitBlueprint_8.animationMultiplier = catapultRiderBlueprint.animationMultiplier;
        SLMA.s.SetField<UnitBlueprint>(unitBlueprint_8, "footRef", SLMA.s.GetField<UnitBlueprint>(catapultRiderBlueprint, "footRef"));
        unitBlueprint_8.stepMultiplier = catapultRiderBlueprint.stepMultiplier;
        SLMATool.UnitCost(unitBlueprint_8, 20000);
        unitBlueprint_8.massMultiplier = 10f;
        unitBlueprint_8.dragMultiplier = 1.25f;
        unitBlueprint_8.movementSpeedMuiltiplier = 1f;
        unitBlueprint_8.balanceMultiplier = 1f;
        unitBlueprint_8.objectsToSpawnAsChildren = giantChildMoves;

        // The giant seeker matches the giant except for hook guns in both hands,
        // removeCloseRangeMiss and a cost of 25000.
        UnitBlueprint unitBlueprint_9 = SLMATool.CreateUnit("Mutated Giant-Seeker Zombie", unitBlueprint, factionOfZombie, giantZombieIcon);
        unitBlueprint_9 = RegisterOwnBlueprint("Mutated Giant-Seeker Zombie", unitBlueprint_9);
        unitBlueprint_9.UnitBase = MakeZombieBase("ZombieBase Mutated Giant-Seeker Zombie", "Humanoid", "Mutated Giant-Seeker Zombie");
        ApplyMinotaurVocals(unitBlueprint_9);
        unitBlueprint_9.forceCost = 100;
        unitBlueprint_9.RightWeapon = GetHookGunFor("Mutated Giant-Seeker Zombie");
        unitBlueprint_9.LeftWeapon = unitBlueprint_9.RightWeapon;
        unitBlueprint_9.health = 6500f;
        unitBlueprint_9.sizeMultiplier = 5f;
        unitBlueprint_9.scaleWeapons = true;
        unitBlueprint_9.MovementComponents = catapultRiderBlueprint.MovementComponents;
        unitBlueprint_9.animationMultiplier = catapultRiderBlueprint.animationMultiplier;
        SLMA.s.SetField<UnitBlueprint>(unitBlueprint_9, "footRef", SLMA.s.GetField<UnitBlueprint>(catapultRiderBlueprint, "footRef"));
        unitBlueprint_9.stepMultiplier = catapultRiderBlueprint.stepMultiplier;
        unitBlueprint_9.removeCloseRangeMiss = true;
        SLMATool.UnitCost(unitBlueprint_9, 25000);
        unitBlueprint_9.massMultiplier = 10f;
        unitBlueprint_9.dragMultiplier = 1.25f;
        unitBlueprint_9.movementSpeedMuiltiplier = 1f;
        unitBlueprint_9.balanceMultiplier = 1f;
        unitBlueprint_9.objectsToSpawnAsChildren = giantChildMoves;

        // The cytokinesis zombie is stored in SummonBlueprints under its name, as the exploding
        // zombie was. It carries a claw and a hook gun.
        UnitBlueprint unitBlueprint_10 = SLMATool.CreateUnit("Cytokinesis Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_10 = RegisterOwnBlueprint("Cytokinesis Zombie", unitBlueprint_10);
        unitBlueprint_10.UnitBase = MakeZombieBase("ZombieBase Cytokinesis Zombie", "Humanoid", "Cytokinesis Zombie");
        SummonBlueprints["Cytokinesis Zombie"] = unitBlueprint_10;
        ApplyMinotaurVocals(unitBlueprint_10);
        unitBlueprint_10.forceCost = 100;
        unitBlueprint_10.RightWeapon = GetClawFor("Cytokinesis Zombie");
        unitBlueprint_10.LeftWeapon = GetHookGunFor("Cytokinesis Zombie");
        unitBlueprint_10.health = 550f;
        SLMATool.UnitCost(unitBlueprint_10, 600);
        unitBlueprint_10.removeCloseRangeMiss = true;
        unitBlueprint_10.movementSpeedMuiltiplier = 1f;
        unitBlueprint_10.balanceMultiplier = 2000f;
        unitBlueprint_10.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // This flying variant is also stored in SummonBlueprints. It moves at double speed and
        // adds fear and the zombie wings to its bite.
        UnitBlueprint unitBlueprint_11 = SLMATool.CreateUnit("Mutated Flying-Cytokinesis Zombie", unitBlueprint, factionOfZombie, flyingZombieIcon);
        unitBlueprint_11 = RegisterOwnBlueprint("Mutated Flying-Cytokinesis Zombie", unitBlueprint_11);
        unitBlueprint_11.UnitBase = MakeZombieBase("ZombieBase Mutated Flying-Cytokinesis Zombie", "Humanoid", "Mutated Flying-Cytokinesis Zombie");
        SummonBlueprints["Mutated Flying-Cytokinesis Zombie"] = unitBlueprint_11;
        ApplyMinotaurVocals(unitBlueprint_11);
        unitBlueprint_11.forceCost = 100;
        unitBlueprint_11.RightWeapon = GetClawFor("Mutated Flying-Cytokinesis Zombie");
        unitBlueprint_11.LeftWeapon = GetHookGunFor("Mutated Flying-Cytokinesis Zombie");
        unitBlueprint_11.health = 650f;
        SLMATool.UnitCost(unitBlueprint_11, 1050);
        unitBlueprint_11.removeCloseRangeMiss = true;
        unitBlueprint_11.sizeMultiplier = 1f;
        unitBlueprint_11.movementSpeedMuiltiplier = 2f;
        unitBlueprint_11.balanceMultiplier = 2000f;
        unitBlueprint_11.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                zombieWings
        };

        // This unit carries a hook gun on the right and a potion thrower on the left. It has 3500
        // health, costs 10000 and has balance 10000.
        UnitBlueprint unitBlueprint_12 = SLMATool.CreateUnit("2nd Evolution Flying-Spitting-Cytokinesis Zombie", unitBlueprint, factionOfZombie, flyingZombieIcon);
        unitBlueprint_12 = RegisterOwnBlueprint("2nd Evolution Flying-Spitting-Cytokinesis Zombie", unitBlueprint_12);
        unitBlueprint_12.UnitBase = MakeZombieBase("ZombieBase 2nd Evolution Flying-Spitting-Cytokinesis Zombie", "Humanoid", "2nd Evolution Flying-Spitting-Cytokinesis Zombie");
        ApplyMinotaurVocals(unitBlueprint_12);

        unitBlueprint_12.forceCost = 100;
        unitBlueprint_12.RightWeapon = GetHookGunFor("2nd Evolution Flying-Spitting-Cytokinesis Zombie");
        unitBlueprint_12.LeftWeapon = GetPotionFor("2nd Evolution Flying-Spitting-Cytokinesis Zombie");
        // ApplyVocalSoundRef receives the left weapon, so it must run after LeftWeapon is
        // assigned.
        ApplyVocalSoundRef(unitBlueprint_12, unitBlueprint_12.LeftWeapon);
        unitBlueprint_12.health = 3500f;
        SLMATool.UnitCost(unitBlueprint_12, 10000);
        unitBlueprint_12.movementSpeedMuiltiplier = 2f;
        unitBlueprint_12.removeCloseRangeMiss = true;
        unitBlueprint_12.balanceMultiplier = 10000f;
        unitBlueprint_12.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                zombieWings,
                (GameObject)SLMALoader.SDic["moves"]["Jump_Berserker"],
                (GameObject)SLMALoader.SDic["moves"]["MinotaurCharge"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_BerserkerShort"]
        };

        // The spitter pairs a claw with the potion thrower. It is 1.35 times normal size, has 500
        // health and costs 1500.
        UnitBlueprint unitBlueprint_13 = SLMATool.CreateUnit("Spitter Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_13 = RegisterOwnBlueprint("Spitter Zombie", unitBlueprint_13);
        unitBlueprint_13.UnitBase = MakeZombieBase("ZombieBase Spitter Zombie", "Humanoid", "Spitter Zombie");
        ApplyMinotaurVocals(unitBlueprint_13);

        unitBlueprint_13.forceCost = 100;
        unitBlueprint_13.RightWeapon = GetClawFor("Spitter Zombie");
        unitBlueprint_13.LeftWeapon = GetPotionFor("Spitter Zombie");
        ApplyVocalSoundRef(unitBlueprint_13, unitBlueprint_13.LeftWeapon);
        unitBlueprint_13.health = 500f;
        SLMATool.UnitCost(unitBlueprint_13, 1500);
        unitBlueprint_13.sizeMultiplier = 1.35f;
        unitBlueprint_13.removeCloseRangeMiss = true;
        unitBlueprint_13.movementSpeedMuiltiplier = 1f;
        unitBlueprint_13.balanceMultiplier = 2000f;
        unitBlueprint_13.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // UnitBase is not assigned here, unlike the variants that call MakeZombieBase. The flying
        // zombie has the bite and the wings, size 0.95 and double speed.
        UnitBlueprint unitBlueprint_14 = SLMATool.CreateUnit("Flying Zombie", unitBlueprint, factionOfZombie, flyingZombieIcon);
        unitBlueprint_14 = RegisterOwnBlueprint("Flying Zombie", unitBlueprint_14);
        ApplyMinotaurVocals(unitBlueprint_14);
        unitBlueprint_14.forceCost = 100;

        unitBlueprint_14.RightWeapon = GetClawFor("Flying Zombie");
        unitBlueprint_14.LeftWeapon = unitBlueprint_14.RightWeapon;
        unitBlueprint_14.health = 350f;
        SLMATool.UnitCost(unitBlueprint_14, 250);
        unitBlueprint_14.sizeMultiplier = 0.95f;
        unitBlueprint_14.movementSpeedMuiltiplier = 2f;
        unitBlueprint_14.balanceMultiplier = 2000f;
        unitBlueprint_14.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                zombieWings
        };

        // The right and left claws are requested from GetClawFor with the extra arguments 1 and 2.
        // The charger has mass 1.5, size 1.35, speed 1.5 and the charge move.
        UnitBlueprint unitBlueprint_15 = SLMATool.CreateUnit("Charger Zombie", unitBlueprint, factionOfZombie, fastZombieIcon);
        unitBlueprint_15 = RegisterOwnBlueprint("Charger Zombie", unitBlueprint_15);
        unitBlueprint_15.UnitBase = MakeZombieBase("ZombieBase Charger Zombie", "Humanoid", "Charger Zombie");
        ApplyMinotaurVocals(unitBlueprint_15);
        unitBlueprint_15.forceCost = 100;

        unitBlueprint_15.RightWeapon = GetClawFor("Charger Zombie", 1);
        unitBlueprint_15.LeftWeapon = GetClawFor("Charger Zombie", 2);
        unitBlueprint_15.health = 650f;
        SLMATool.UnitCost(unitBlueprint_15, 500);
        unitBlueprint_15.sizeMultiplier = 1.35f;
        unitBlueprint_15.massMultiplier = 1.5f;
        unitBlueprint_15.movementSpeedMuiltiplier = 1.5f;
        unitBlueprint_15.balanceMultiplier = 2000f;
        unitBlueprint_15.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["MinotaurCharge"]
        };

        // The seeker pairs a claw with a hook gun. It has 400 health and costs 350.
        UnitBlueprint unitBlueprint_16 = SLMATool.CreateUnit("Seeker Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_16 = RegisterOwnBlueprint("Seeker Zombie", unitBlueprint_16);
        ApplyMinotaurVocals(unitBlueprint_16);
        unitBlueprint_16.forceCost = 100;

        unitBlueprint_16.RightWeapon = GetClawFor("Seeker Zombie");
        unitBlueprint_16.LeftWeapon = GetHookGunFor("Seeker Zombie");
        unitBlueprint_16.health = 400f;
        SLMATool.UnitCost(unitBlueprint_16, 350);
        unitBlueprint_16.removeCloseRangeMiss = true;
        unitBlueprint_16.movementSpeedMuiltiplier = 1f;
        unitBlueprint_16.balanceMultiplier = 2000f;
        unitBlueprint_16.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // The crawling zombie moves at 0.15 times normal speed. It has 500 health and costs 300.
        UnitBlueprint unitBlueprint_17 = SLMATool.CreateUnit("Crawling Zombie", unitBlueprint, factionOfZombie, crawlingZombieIcon);
        unitBlueprint_17 = RegisterOwnBlueprint("Crawling Zombie", unitBlueprint_17);
        unitBlueprint_17.UnitBase = MakeZombieBase("ZombieBase Crawling Zombie", "Humanoid", "Crawling Zombie");
        ApplyMinotaurVocals(unitBlueprint_17);
        unitBlueprint_17.forceCost = 100;

        unitBlueprint_17.RightWeapon = GetClawFor("Crawling Zombie");
        unitBlueprint_17.LeftWeapon = unitBlueprint_17.RightWeapon;
        unitBlueprint_17.health = 500f;
        SLMATool.UnitCost(unitBlueprint_17, 300);
        unitBlueprint_17.animationMultiplier = 1f;
        unitBlueprint_17.movementSpeedMuiltiplier = 0.15f;
        unitBlueprint_17.balanceMultiplier = 2000f;
        unitBlueprint_17.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // The shouting zombie adds Move_Shout to the bite.
        UnitBlueprint unitBlueprint_18 = SLMATool.CreateUnit("Shouting Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_18 = RegisterOwnBlueprint("Shouting Zombie", unitBlueprint_18);
        ApplyMinotaurVocals(unitBlueprint_18);
        unitBlueprint_18.forceCost = 100;

        unitBlueprint_18.RightWeapon = GetClawFor("Shouting Zombie");
        unitBlueprint_18.LeftWeapon = unitBlueprint_18.RightWeapon;
        unitBlueprint_18.health = 500f;
        SLMATool.UnitCost(unitBlueprint_18, 400);
        unitBlueprint_18.movementSpeedMuiltiplier = 1f;
        unitBlueprint_18.balanceMultiplier = 2000f;
        unitBlueprint_18.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Shout"]
        };

        // The running zombie moves at three times normal speed. It has 500 health and costs 300.
        UnitBlueprint unitBlueprint_19 = SLMATool.CreateUnit("Running Zombie", unitBlueprint, factionOfZombie, fastZombieIcon);
        unitBlueprint_19 = RegisterOwnBlueprint("Running Zombie", unitBlueprint_19);
        ApplyMinotaurVocals(unitBlueprint_19);
        unitBlueprint_19.forceCost = 100;

        unitBlueprint_19.RightWeapon = GetClawFor("Running Zombie");
        unitBlueprint_19.LeftWeapon = unitBlueprint_19.RightWeapon;
        unitBlueprint_19.health = 500f;
        SLMATool.UnitCost(unitBlueprint_19, 300);
        unitBlueprint_19.movementSpeedMuiltiplier = 3f;
        unitBlueprint_19.balanceMultiplier = 2000f;
        unitBlueprint_19.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // The tank zombie has 1500 health, mass 2.5, size 1.75 and costs 1000.
        UnitBlueprint unitBlueprint_20 = SLMATool.CreateUnit("Tank Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_20 = RegisterOwnBlueprint("Tank Zombie", unitBlueprint_20);
        ApplyMinotaurVocals(unitBlueprint_20);
        unitBlueprint_20.forceCost = 100;

        unitBlueprint_20.RightWeapon = GetClawFor("Tank Zombie");
        unitBlueprint_20.LeftWeapon = unitBlueprint_20.RightWeapon;
        unitBlueprint_20.health = 1500f;
        SLMATool.UnitCost(unitBlueprint_20, 1000);
        unitBlueprint_20.movementSpeedMuiltiplier = 1f;
        unitBlueprint_20.massMultiplier = 2.5f;
        unitBlueprint_20.sizeMultiplier = 1.75f;
        unitBlueprint_20.balanceMultiplier = 2000f;
        unitBlueprint_20.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite
        };

        // This variant pairs a claw with the potion thrower and adds fear and a berserker jump. It
        // has 1000 health and costs 2500.
        UnitBlueprint unitBlueprint_21 = SLMATool.CreateUnit("Mutated Jumping-Spitter Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_21 = RegisterOwnBlueprint("Mutated Jumping-Spitter Zombie", unitBlueprint_21);
        unitBlueprint_21.UnitBase = MakeZombieBase("ZombieBase Mutated Jumping-Spitter Zombie", "Humanoid", "Mutated Jumping-Spitter Zombie");
        ApplyMinotaurVocals(unitBlueprint_21);

        unitBlueprint_21.forceCost = 100;
        unitBlueprint_21.RightWeapon = GetClawFor("Mutated Jumping-Spitter Zombie");
        unitBlueprint_21.LeftWeapon = GetPotionFor("Mutated Jumping-Spitter Zombie");
        ApplyVocalSoundRef(unitBlueprint_21, unitBlueprint_21.LeftWeapon);
        unitBlueprint_21.health = 1000f;
        SLMATool.UnitCost(unitBlueprint_21, 2500);
        unitBlueprint_21.removeCloseRangeMiss = true;
        unitBlueprint_21.sizeMultiplier = 1.35f;
        unitBlueprint_21.movementSpeedMuiltiplier = 1f;
        unitBlueprint_21.balanceMultiplier = 2000f;
        unitBlueprint_21.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["Jump_Berserker"]
        };

        // This variant pairs a claw with a hook gun. It moves at double speed and adds fear and
        // wings.
        UnitBlueprint unitBlueprint_22 = SLMATool.CreateUnit("Mutated Flying-Seeker Zombie", unitBlueprint, factionOfZombie, flyingZombieIcon);
        unitBlueprint_22 = RegisterOwnBlueprint("Mutated Flying-Seeker Zombie", unitBlueprint_22);
        unitBlueprint_22.UnitBase = MakeZombieBase("ZombieBase Mutated Flying-Seeker Zombie", "Humanoid", "Mutated Flying-Seeker Zombie");
        ApplyMinotaurVocals(unitBlueprint_22);
        unitBlueprint_22.forceCost = 100;

        unitBlueprint_22.RightWeapon = GetClawFor("Mutated Flying-Seeker Zombie");
        unitBlueprint_22.LeftWeapon = GetHookGunFor("Mutated Flying-Seeker Zombie");
        unitBlueprint_22.health = 800f;
        SLMATool.UnitCost(unitBlueprint_22, 1000);
        unitBlueprint_22.sizeMultiplier = 1f;
        unitBlueprint_22.massMultiplier = 1f;
        unitBlueprint_22.removeCloseRangeMiss = true;
        unitBlueprint_22.movementSpeedMuiltiplier = 2f;
        unitBlueprint_22.balanceMultiplier = 2000f;
        unitBlueprint_22.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                zombieWings
        };

        // Both hands hold the same per-unit hook gun. It has 3500 health and costs 7500, with
        // balance 100000 and speed 2.5.
        UnitBlueprint unitBlueprint_23 = SLMATool.CreateUnit("2nd Evolution Flying-Shouting-Seeker Zombie", unitBlueprint, factionOfZombie, flyingZombieIcon);
        unitBlueprint_23 = RegisterOwnBlueprint("2nd Evolution Flying-Shouting-Seeker Zombie", unitBlueprint_23);
        unitBlueprint_23.UnitBase = MakeZombieBase("ZombieBase 2nd Evolution Flying-Shouting-Seeker Zombie", "Humanoid", "2nd Evolution Flying-Shouting-Seeker Zombie");
        ApplyMinotaurVocals(unitBlueprint_23);
        unitBlueprint_23.forceCost = 100;

        unitBlueprint_23.RightWeapon = GetHookGunFor("2nd Evolution Flying-Shouting-Seeker Zombie");
        unitBlueprint_23.LeftWeapon = unitBlueprint_23.RightWeapon;
        unitBlueprint_23.health = 3500f;
        SLMATool.UnitCost(unitBlueprint_23, 7500);
        unitBlueprint_23.sizeMultiplier = 1.35f;
        unitBlueprint_23.removeCloseRangeMiss = true;
        unitBlueprint_23.massMultiplier = 1.5f;
        unitBlueprint_23.movementSpeedMuiltiplier = 2.5f;
        unitBlueprint_23.balanceMultiplier = 100000f;
        unitBlueprint_23.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["MinotaurCharge"],
                zombieWings,
                (GameObject)SLMALoader.SDic["moves"]["Move_Shout"]
        };

        // The claws on this variant come from the 1 and 2 variants of GetClawFor. It has 4000
        // health and costs 3500, with mass 5, size 1.9 and balance 100000.
        UnitBlueprint unitBlueprint_24 = SLMATool.CreateUnit("Mutated Tank-Charger Zombie", unitBlueprint, factionOfZombie, zombieIcon);
        unitBlueprint_24 = RegisterOwnBlueprint("Mutated Tank-Charger Zombie", unitBlueprint_24);
        unitBlueprint_24.UnitBase = MakeZombieBase("ZombieBase Mutated Tank-Charger Zombie", "Humanoid", "Mutated Tank-Charger Zombie");
        ApplyMinotaurVocals(unitBlueprint_24);
        unitBlueprint_24.forceCost = 100;

        unitBlueprint_24.RightWeapon = GetClawFor("Mutated Tank-Charger Zombie", 1);
        unitBlueprint_24.LeftWeapon = GetClawFor("Mutated Tank-Charger Zombie", 2);
        unitBlueprint_24.health = 4000f;
        SLMATool.UnitCost(unitBlueprint_24, 3500);
        unitBlueprint_24.movementSpeedMuiltiplier = 1f;
        unitBlueprint_24.massMultiplier = 5f;
        unitBlueprint_24.sizeMultiplier = 1.9f;
        unitBlueprint_24.balanceMultiplier = 100000f;
        unitBlueprint_24.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Move_Fear"],
                (GameObject)SLMALoader.SDic["moves"]["MinotaurCharge"]
        };

        // The jumping zombie has the highest balance multiplier in this file, 2000000. It adds a
        // berserker jump to the bite.
        UnitBlueprint unitBlueprint_25 = SLMATool.CreateUnit("Jumping Zombie", unitBlueprint, factionOfZombie, fastZombieIcon);
        unitBlueprint_25 = RegisterOwnBlueprint("Jumping Zombie", unitBlueprint_25);
        ApplyMinotaurVocals(unitBlueprint_25);
        unitBlueprint_25.forceCost = 100;
        unitBlueprint_25.RightWeapon = GetClawFor("Jumping Zombie");
        unitBlueprint_25.LeftWeapon = unitBlueprint_25.RightWeapon;
        unitBlueprint_25.health = 400f;
        SLMATool.UnitCost(unitBlueprint_25, 325);
        unitBlueprint_25.animationMultiplier = 1f;
        unitBlueprint_25.movementSpeedMuiltiplier = 1f;
        unitBlueprint_25.balanceMultiplier = 2000000f;
        unitBlueprint_25.objectsToSpawnAsChildren = new GameObject[]
        {
                zombieBite,
                (GameObject)SLMALoader.SDic["moves"]["Jump_Berserker"]
        };

        // The demon effect pool is built after every zombie blueprint and before the spawner and
        // demon sections.
        BuildDemonEffectPool();

        // Spawner units.
        Faction zombieSpawnerFaction = SLMATool.CreateFaction("Spawners", null, LoadIcon("unit_spawner"), 48974897);

        // (name, health, cost, balanceMultiplier, excludeFromWinCondition, hatNames)
        var spawnerConfigs = new ( string name, float health, int cost, float balanceMultiplier, bool excludeFromWinCondition, string[] hats )[]
        {
            ("Zombie Infinite Random Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 50000, 10f, false,
                new[] { "Crusader_Crown" }),
            ("Zombie Finite Destroyable Random Spawner(20 seconds cooldown)",
                10000f, 50000, 100f, false,
                new[] { "Crusader_Crown", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Easy Zombie Destroyable Spawner(20 seconds cooldown)",
                1000f, 10000, 100f, false,
                new[] { "Farmer_Hat001", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Easy Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 14500, 100f, true,
                new[] { "Farmer_Hat001" }),
            ("Medium Zombie Destroyable Spawner(20 seconds cooldown)",
                2000f, 20000, 100f, false,
                new[] { "Medieval_Helmet002", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Medium Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 25000, 100f, true,
                new[] { "Medieval_Helmet002" }),
            ("Hard Zombie Destroyable Spawner(20 seconds cooldown)",
                3000f, 27500, 100f, false,
                new[] { "Crusader_Knight_Helmet", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Hard Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 30500, 100f, true,
                new[] { "Crusader_Knight_Helmet" }),
            ("Insane Zombie Destroyable Spawner(20 seconds cooldown)",
                4000f, 35000, 100f, false,
                new[] { "Viking_BearCowl", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Insane Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 39500, 100f, true,
                new[] { "Viking_BearCowl" }),
            ("Mutant Zombie Destroyable Spawner(20 seconds cooldown)",
                5000f, 40000, 100f, false,
                new[] { "ScarecrowMask", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Mutant Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 45000, 100f, true,
                new[] { "ScarecrowMask" }),
            ("Evolved Zombie Destroyable Spawner(20 seconds cooldown)",
                6000f, 50000, 100f, false,
                new[] { "Tribal_Helmet001", "Tribal_HeadBand001", "Crusader_Knight_ShoulderPad", "Medieval_ChestArmor001" }),
            ("Evolved Zombie Infinite Spawner(20 seconds cooldown)",
                float.PositiveInfinity, 55000, 100f, true,
                new[] { "Tribal_Helmet001", "Tribal_HeadBand001" }),
        };

        // The array is sized to the config list and filled in config order. The spawner blueprints
        // are created with a null template and no icon, use the base zombie as UnitBase, and pass
        // their resolved hats to SetupSpawner.
        UnitBlueprint[] zombieSpawners = new UnitBlueprint[spawnerConfigs.Length];
        for (int i = 0; i < spawnerConfigs.Length; i++)
        {
            var cfg = spawnerConfigs[i];
            UnitBlueprint spawnerBp = SLMATool.CreateUnit(cfg.name, null, zombieSpawnerFaction, null);
            spawnerBp = RegisterOwnBlueprint(cfg.name, spawnerBp);
            spawnerBp.UnitBase = SLMA.UPool.MyPool.GetObject("Zombie");
            spawnerBp.forceCost = 100;
            SetupSpawner(spawnerBp, cfg.health, SafeGetClothes(cfg.hats), cfg.cost, cfg.balanceMultiplier, cfg.excludeFromWinCondition);
            zombieSpawners[i] = spawnerBp;

            // Hidden spear in the right hand.
            GameObject spearPrefab = SafeGetWeapon("Thrown_Spear");
            if (spearPrefab != null)
            {
                // Each spawner gets its own key and id: for i = 3, the key is "SpawnerSpear_3" and
                // the id is 48970203. When SafeGetWeapon returns null, no spear is made for that
                // spawner.
                string spearKey = "SpawnerSpear_" + i;
                GameObject spearClone = SLMA.UPool.MyPool.AddObject(spearKey, spearPrefab, true, HideFlags.DontSave, null, 48970200 + i, false);

                if (spearClone != null)
                {
                    // The spear's model is hidden, and every Rope and LineRenderer, including
                    // those on inactive children, is disabled. SpawnerSpearHider is then added.
                    HideWeaponModel(spearClone);
                    Rope[] spearRopes = spearClone.GetComponentsInChildren<Rope>(true);
                    for (int r = 0; r < spearRopes.Length; r++)
                        if (spearRopes[r] != null) spearRopes[r].enabled = false;
                    LineRenderer[] spearLines = spearClone.GetComponentsInChildren<LineRenderer>(true);
                    for (int ln = 0; ln < spearLines.Length; ln++)
                        if (spearLines[ln] != null) spearLines[ln].enabled = false;
                    spearClone.AddComponent<SpawnerSpearHider>();
                    spawnerBp.RightWeapon = spearClone;
                    // The left hand is cleared only when a spear was made. Otherwise both hands
                    // keep what SetupSpawner left.
                    spawnerBp.LeftWeapon = null;
                }
            }
        }

        // Demon units and prop units on a shared demon base.
        Sprite demonIcon = LoadIcon("unit_demon");
        // When the demon icon cannot be loaded, the zombie unit icon is used instead.
        if (demonIcon == null)
            demonIcon = LoadIcon("unit_zombie");
        Faction demonFaction = SLMATool.CreateFaction("Demons", null, demonIcon, 48974898);
        // A single demon base is used as UnitBase by every demon and prop blueprint, and is passed
        // on to BuildDemonSubunits.
        GameObject demonBase = MakeDemonBase();
        // d runs from 1 to 12 and reads DemonSpecs from index 0 to 11. Each unit has its own try
        // block, so an error, including an index past the end, logs that unit's 1-based number and
        // the loop goes on. A unit that fails after RegisterOwnBlueprint stays registered with
        // only the fields set before the failure.
        for (int d = 1; d <= 12; d++)
        {
            try
            {
                DemonSpec spec = DemonSpecs[d - 1];
                UnitBlueprint demonBp = SLMATool.CreateUnit(spec.name, null, demonFaction, null);
                demonBp = RegisterOwnBlueprint(spec.name, demonBp);
                demonBp.UnitBase = demonBase;
                demonBp.forceCost = 100u;
                ApplyMinotaurVocals(demonBp);
                // The weapon, clothing and move names in each spec are resolved through the
                // SafeGet helpers. Demons have 20000 health, size 1.35, mass 15 and balance
                // 100000.
                demonBp.RightWeapon = SafeGetWeapon(spec.rightWeapon);
                demonBp.LeftWeapon = SafeGetWeapon(spec.leftWeapon);
                demonBp.health = 20000f;
                demonBp.sizeMultiplier = 1.35f;
                demonBp.scaleWeapons = true;
                demonBp.stepMultiplier = 2.5f;
                demonBp.removeCloseRangeMiss = true;
                SLMATool.UnitCost(demonBp, spec.cost);
                demonBp.massMultiplier = 15f;
                demonBp.dragMultiplier = 1f;
                demonBp.movementSpeedMuiltiplier = 1f;
                demonBp.balanceMultiplier = 100000f;
                demonBp.m_props = SafeGetClothes(spec.clothes);
                demonBp.objectsToSpawnAsChildren = SafeGetMoves(spec.moves);
            }
            catch (Exception demonError)
            {
                Debug.LogWarning("[ZombieFull] Failed to create demon unit " + d + ": " + demonError.Message);
            }
        }
        // pIdx runs from 1 to 11 and reads PropSpecs from index 0 to 10, with the same per-unit
        // error handling as the demons. Props have 5000 health and half the demon size (0.675
        // against 1.35).
        for (int pIdx = 1; pIdx <= 11; pIdx++)
        {
            try
            {
                DemonSpec prop = PropSpecs[pIdx - 1];
                UnitBlueprint propBp = SLMATool.CreateUnit(prop.name, null, demonFaction, null);
                propBp = RegisterOwnBlueprint(prop.name, propBp);
                propBp.UnitBase = demonBase;
                propBp.forceCost = 100u;
                ApplyMinotaurVocals(propBp);
                propBp.RightWeapon = SafeGetWeapon(prop.rightWeapon);
                propBp.LeftWeapon = SafeGetWeapon(prop.leftWeapon);
                propBp.health = 5000f;
                propBp.scaleWeapons = true;
                propBp.sizeMultiplier = 0.675f;
                propBp.stepMultiplier = 2.5f;
                propBp.removeCloseRangeMiss = true;
                SLMATool.UnitCost(propBp, prop.cost);
                propBp.massMultiplier = 15f;
                propBp.dragMultiplier = 1f;
                propBp.movementSpeedMuiltiplier = 1f;
                propBp.balanceMultiplier = 100000f;
                propBp.m_props = SafeGetClothes(prop.clothes);
                propBp.objectsToSpawnAsChildren = SafeGetMoves(prop.moves);
            }
            catch (Exception propError)
            {
                Debug.LogWarning("[ZombieFull] Failed to create age prop " + pIdx + ": " + propError.Message);
            }
        }

        // The subunits are built only after all demon and prop blueprints exist.
        BuildDemonSubunits(demonBase);

        // BuildSplitProjectiles must run before the loop below, which reads
        // PerUnitSplitProjectiles and fetches each projectile from the pool.
        BuildSplitProjectiles();
        if (zombieSpawners != null)
        {
            foreach (UnitBlueprint spawnerBp in zombieSpawners)
            {
                if (spawnerBp == null) continue;
                // Each spawner's projectile key is looked up by its entity name. A spawner is
                // skipped when it has no entry or when the pool returns null for the key.
                string spawnerName = spawnerBp.Entity.Name;
                string projKey = null;
                if (!PerUnitSplitProjectiles.TryGetValue(spawnerName, out projKey)) continue;
                GameObject projPrefab = SLMA.UPool.MyPool.GetObject(projKey);
                if (projPrefab == null) continue;
                // The projectile goes to the RangeWeapon of each hand that has one. When a spear
                // was made, the right hand is the spear and the left hand is null.
                GameObject rightWeapon = spawnerBp.RightWeapon;
                RangeWeapon rightRange = rightWeapon != null ? rightWeapon.GetComponent<RangeWeapon>() : null;
                if (rightRange != null) rightRange.ObjectToSpawn = projPrefab;
                GameObject leftWeapon = spawnerBp.LeftWeapon;
                RangeWeapon leftRange = leftWeapon != null ? leftWeapon.GetComponent<RangeWeapon>() : null;
                if (leftRange != null) leftRange.ObjectToSpawn = projPrefab;
            }
        }
        // The hooks are registered last, after every prefab and blueprint above exists.
        RegisterGOSLMAHooks();
    }

}
