/*
 * Adjusts units, their weapons and their projectiles as they are built, by subscribing five
 * handlers to GOSLMA events in RegisterGOSLMAHooks. Each handler reads the unit's blueprint name
 * and chooses a path from substrings or exact names. Demons and age props are styled from
 * DemonWeaponTable and DemonMoveTable. Spawners are hidden, held in place and given long-range
 * volleys, trees and dragonriders get their own melee setup, and named subunits get fixed stats
 * through reflection in ConfigureSubunits3Unit. Nearly every step sits in its own try block, so a
 * failing component logs a warning and the later steps still run.
 */
using System;
using System.Reflection;
using Landfall.TABS;
using UnityEngine;
using Zombie;

public static partial class UManager
{
    /// <summary>
    /// Changes one subunit's movement components from a SubunitMoveSpec. Each flag gates its own
    /// try block, so a failure in one part is logged and the other parts still run. Each part edits
    /// only the first matching component under go, inactive children included. The flags are
    /// applied in this order, so when both hasSpin and disableSpin are set, the spin is switched on
    /// and then off again, and disableSpin wins.
    /// </summary>
    private static void ApplySubunitMove(GameObject go, Unit unit, string unitName, SubunitMoveSpec spec)
    {
        if (spec.hasWings)
        {
            try
            {
                // Scale and flightForce are multiplied, so a multiplier of 1 keeps the prefab
                // value. The other four Wings fields are overwritten outright.
                Wings w = go.GetComponentInChildren<Wings>(true);
                if (w != null)
                {
                    w.transform.localScale *= spec.wingsScaleMul;
                    w.flightForce *= spec.flightForceMul;
                    w.heightVariance = spec.heightVariance;
                    w.legForceMultiplier = spec.legForceMultiplier;
                    w.rotationTorque = spec.rotationTorque;
                    w.variationSpeed = spec.variationSpeed;
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Subunit wings failed(" + unitName + "): " + ex.Message); }
        }
        if (spec.hasSpin)
        {
            try
            {
                SpinToWinBehaviour s = go.GetComponentInChildren<SpinToWinBehaviour>(true);
                if (s != null)
                {
                    s.isOn = true;
                    try
                    {
                        // spinDir is found by reflection and set with Enum.ToObject, which turns
                        // the spec's integer into whatever enum type the field has. If the field
                        // is absent or the set throws, the empty catch skips it and the rest of
                        // the spin setup continues.
                        FieldInfo f = typeof(SpinToWinBehaviour).GetField("spinDir",
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f != null) f.SetValue(s, Enum.ToObject(f.FieldType, spec.spinDir));
                    }
                    catch (Exception) { }
                    s.spinForce *= spec.spinForceMul;
                    // This is overwritten rather than scaled, so every spun subunit gets 0
                    // whatever its prefab had.
                    s.timeToReachFullSpin = 0f;
                    if (spec.setTurnado)
                    {
                        try
                        {
                            // isTurnado is set the same reflective way, and only to true here;
                            // clearing it is left to the disableSpin block below.
                            FieldInfo f2 = typeof(SpinToWinBehaviour).GetField("isTurnado",
                                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                            if (f2 != null) f2.SetValue(s, true);
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Subunit spin failed(" + unitName + "): " + ex.Message); }
        }
        if (spec.disableSpin)
        {
            try
            {
                // The component is looked up again, so this block also works when hasSpin was
                // false. It turns the behaviour off and clears isTurnado, undoing both settings
                // the spin block can make.
                SpinToWinBehaviour s = go.GetComponentInChildren<SpinToWinBehaviour>(true);
                if (s != null)
                {
                    s.isOn = false;
                    try
                    {
                        FieldInfo f3 = typeof(SpinToWinBehaviour).GetField("isTurnado",
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (f3 != null) f3.SetValue(s, false);
                    }
                    catch (Exception) { }
                    Debug.Log("[ZombieFull] Spin disabled for: " + unitName);
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Subunit spin off failed(" + unitName + "): " + ex.Message); }
        }
        if (spec.hasConditional)
        {
            try
            {
                ConditionalEvent c = go.GetComponentInChildren<ConditionalEvent>(true);
                if (c != null)
                {
                    c.extraRange = spec.conditionalExtraRange;
                    c.controllableByPlayer = spec.conditionalControllable;
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Subunit conditional failed(" + unitName + "): " + ex.Message); }
        }
        if (spec.tintParticles)
        {
            try
            {
                // The particle system only gates this block. Once one exists, the tint goes to
                // every renderer under go, not only the particle renderer.
                ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>(true);
                if (ps != null)
                {
                    ps.transform.localScale *= spec.particleScaleMul;
                    ps.playbackSpeed *= spec.particlePlaybackSpeedMul;
                    Renderer[] r = go.GetComponentsInChildren<Renderer>(true);
                    for (int i = 0; i < r.Length; i++)
                    {
                        if (r[i] == null) continue;
                        // Renderer.materials returns per-renderer material instances, so the
                        // colour change stays on this object and does not reach the shared
                        // material asset.
                        Material[] m = r[i].materials;
                        for (int j = 0; j < m.Length; j++)
                        {
                            if (m[j] != null)
                                STools.SafeSetColor(m[j], new Color(0.99609375f, 0.94921875f, 0.27734375f));
                        }
                    }
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Subunit particles failed(" + unitName + "): " + ex.Message); }
        }
        if (spec.hasDodge)
        {
            try
            {
                // The dodge and aim tweaks swallow errors without logging, unlike the blocks
                // above.
                DodgeMove d = go.GetComponentInChildren<DodgeMove>(true);
                if (d != null) d.forceMultiplier = spec.dodgeForceMul;
            }
            catch (Exception) { }
        }
        if (spec.hasAimForUnitTarget)
        {
            try
            {
                AimForUnitTarget a = go.GetComponentInChildren<AimForUnitTarget>(true);
                if (a != null) a.lerpSpeed = spec.aimLerpSpeed;
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// C# events accept the same handler more than once, so a second call would make each handler
    /// run twice per event. The log after each subscription shows how far registration got if one
    /// of them throws, and a throw leaves the earlier subscriptions in place.
    /// </summary>
    private static void RegisterGOSLMAHooks()
    {
        Debug.Log("[ZombieFull] RegisterGOSLMAHooks STARTED");
        try
        {
            GOSLMA.EditWeapons += OnEditWeapons;
            Debug.Log("[ZombieFull] EditWeapons hook added");
            GOSLMA.EditProjectiles += OnEditProjectiles;
            Debug.Log("[ZombieFull] EditProjectiles hook added");
            GOSLMA.CodeAfterSpawn += OnCodeAfterSpawn;
            Debug.Log("[ZombieFull] CodeAfterSpawn hook added");
            GOSLMA.EditCombatMoves += OnEditCombatMoves;
            Debug.Log("[ZombieFull] EditCombatMoves hook added");
            GOSLMA.EditClothes += OnEditClothes;
            Debug.Log("[ZombieFull] EditClothes hook added");
            Debug.Log("[ZombieFull] GOSLMA hooks registered SUCCESS");
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] GOSLMA hook registration FAILED: " + ex.Message);
        }
    }

    /// <summary>
    /// Chooses a weapon edit by the unit's blueprint name. The first matching rule runs and
    /// returns, so the order of the checks sets precedence; for example, a name containing both
    /// "Age Demon" and "Spawner" takes the demon path only. Units without a blueprint, or with an
    /// empty name, are left alone.
    /// </summary>
    private static void OnEditWeapons(GameObject go, Team team, Unit unit, MeleeWeapon melee, RangeWeapon range, DM.LandfallContentDatabase db)
    {
        if (unit == null || unit.unitBlueprint == null)
        {
            return;
        }

        string unitName = unit.unitBlueprint.Entity.Name;
        if (string.IsNullOrEmpty(unitName))
        {
            return;
        }
        if (unitName.Contains("Age Demon") || unitName.Contains("Age Prop"))
        {
            ApplyDemonWeaponStyle(go, team, unit, melee, range, unitName);
            return;
        }
        if (unitName.Contains("Spawner"))
        {
            ApplySpawnerStyle(go, unitName);
            return;
        }
        // Matches "Tree" or "Tree" followed by exactly one character: "Tree3" (length 5) passes,
        // while "Trees2" (length 6) does not.
        if (unitName == "Tree" || (unitName.StartsWith("Tree", StringComparison.Ordinal) && unitName.Length == 5))
        {
            HideTreeWeapons(go, unit, melee, range, unitName);
            ConfigureTreeMelee(go, unit, melee, range, unitName);
            return;
        }
        if (unitName == "Dragonrider2" || unitName == "Dragonrider3")
        {
            ConfigureDragonriderMelee(go, melee, unitName);
            return;
        }
        if (unitName == "2nd Evolution Flying-Exploding-Charging Host Zombie")
        {
            // Only a CollisionWeapon on go itself is looked up, not one on a child.
            CollisionWeapon cw = go.GetComponent<CollisionWeapon>();
            if (cw != null)
            {
                cw.enabled = false;
                Debug.Log("[ZombieFull] Weapon collision disabled for 2nd Evo Flying-Exploding-Charging Host Zombie: " + go.name);
            }
        }
    }

    /// <summary>
    /// Styles one held weapon of a demon or prop from its DemonWeaponTable entry. The melee part
    /// runs for a weapon with a MeleeWeapon, the ranged part for one with a RangeWeapon; a weapon
    /// with both gets both. Names without an entry are left unchanged.
    /// </summary>
    private static void ApplyDemonWeaponStyle(GameObject go, Team team, Unit unit, MeleeWeapon melee, RangeWeapon range, string unitName)
    {
        DemonWeaponSpec spec;
        if (go == null || !DemonWeaponTable.TryGetValue(unitName, out spec))
        {
            return;
        }
        // Each half needs both the weapon component passed in and the table flag, so a spec with
        // only hasRange leaves a melee-only weapon untouched.
        bool doMelee = melee != null && spec.hasMelee;
        bool doRange = range != null && spec.hasRange;
        // hideMeshKind only tells the age groups apart; the two flags decide the hiding.
        if ((doMelee && spec.hideMeshOnMelee) || (doRange && spec.hideMeshOnRange))
        {
            HideWeaponModel(go);
        }
        if (doMelee)
        {
            try
            {
                // An absolute scale wins over the multiplier, since a zero multiplier is also a
                // real value (1st Age Demon collapses its weapon with it).
                if (spec.applyMeleeScale)
                    go.transform.localScale = spec.meleeScaleAbsolute != 0f ? Vector3.one * spec.meleeScaleAbsolute : go.transform.localScale * spec.meleeScaleMul;
                // Cooldown, yTargetOffset and the swing flag overwrite the weapon's values, while
                // curveForce is multiplied; for example, 400 with a curveForceMul of 0.5 gives
                // 200.
                melee.internalCooldown = spec.meleeCooldown;
                melee.curveForce *= spec.curveForceMul;
                melee.yTargetOffset = spec.yTargetOffset;
                melee.canDealDamageOutSideOfSwing = spec.canDealDamageOutSideOfSwing;
                if (spec.requiredPowerToParry > 0f)
                {
                    // As with spinDir in ApplySubunitMove, a missing field is skipped without a log.
                    FieldInfo f = typeof(MeleeWeapon).GetField("requiredPowerToParry",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (f != null) f.SetValue(melee, spec.requiredPowerToParry);
                }
                Holdable hold = go.GetComponent<Holdable>();
                // GiantPunch is fetched only when one of the three copy flags is set. If
                // SafeGetWeapon finds nothing, all three copies are skipped together.
                GameObject giantPunch = (spec.copyGiantPunchForceCurve || spec.copyGiantPunchMaxRange || spec.copyGiantPunchHoldable) ? SafeGetWeapon("GiantPunch") : null;
                if (giantPunch != null)
                {
                    MeleeWeapon giantMelee = giantPunch.GetComponent<MeleeWeapon>();
                    if (giantMelee != null && spec.copyGiantPunchForceCurve) melee.forceCurve = giantMelee.forceCurve;
                    if (giantMelee != null && spec.copyGiantPunchMaxRange) melee.maxRange = giantMelee.maxRange;
                    Holdable src = giantPunch.GetComponent<Holdable>();
                    // The pose copy needs both Holdables and both holdableData objects; if any one
                    // is missing, the copy is skipped without a log.
                    if (spec.copyGiantPunchHoldable && src != null && hold != null && src.holdableData != null && hold.holdableData != null)
                    {
                        hold.holdableData.forwardRotation = src.holdableData.forwardRotation;
                        hold.holdableData.relativePosition = src.holdableData.relativePosition;
                        hold.holdableData.lookAtTargetWhenWithin = src.holdableData.lookAtTargetWhenWithin;
                    }
                }
                // Runs after the GiantPunch copy, so the table's pose replaces the copied one.
                if (spec.applyMeleeHold && hold != null && hold.holdableData != null)
                {
                    hold.holdableData.forwardRotation = spec.meleeHoldForwardRotation;
                    hold.holdableData.relativePosition = spec.meleeHoldRelativePosition;
                    hold.holdableData.lookAtTargetWhenWithin = spec.meleeLookAtWhenWithin;
                }
                // copyVocalRef reads unit.unitBlueprint, which OnEditWeapons has already checked
                // for null before this method is reached.
                if (spec.copyVocalRef) ApplyVocalSoundRef(unit.unitBlueprint, go);

                // The collision part searches children, inactive ones included. When no
                // CollisionWeapon is found, the stats, the zombify effect and the spawns are all
                // skipped, and only a warning is logged.
                CollisionWeapon cw = go.GetComponentInChildren<CollisionWeapon>(true);
                if (cw != null)
                {
                    cw.ignoreTeamMates = spec.ignoreTeamMates;
                    // Damage and cooldown are overwritten, while onImpactForce is scaled by its
                    // multiplier.
                    cw.damage = spec.damage;
                    cw.onImpactForce *= spec.onImpactForceMul;
                    cw.cooldown = spec.collisionCooldown;
                    GameObject host = cw.gameObject;
                    if (spec.zombify)
                    {
                        MeleeWeaponAddEffect add = host.GetComponent<MeleeWeaponAddEffect>();
                        // An existing MeleeWeaponAddEffect is reused, so running this twice on the
                        // same weapon does not stack two effects.
                        if (add == null) add = host.AddComponent<MeleeWeaponAddEffect>();
                        add.EffectPrefab = GetZombificationEffect();
                        add.ignoreTeamMates = spec.ignoreTeamMates;
                        // Added after the weapon was built, so it is registered like a spawn.
                        RegisterCollisionEffect(cw, add);
                    }
                    // 每个计数对应一个 MeleeWeaponSpawn，做法同 ApplyPendingTouchInfect。
                    string[] pools = { "DemonHand", "TouchandInfect", "DemonInfect" };
                    int[] counts = { spec.demonHandCount, spec.touchInfectCount, spec.demonInfectCount };
                    for (int p = 0; p < pools.Length; p++)
                    {
                        if (counts[p] <= 0) continue;
                        // Each pool object is fetched once and shared by every spawn added for
                        // that pool. For example, a demonHandCount of 3 adds three
                        // MeleeWeaponSpawn components to the CollisionWeapon's object, all
                        // pointing at the same DemonHand object. A pool with no object only skips
                        // its own entries.
                        GameObject obj = SLMA.UPool.MyPool.GetObject(pools[p]);
                        if (obj == null)
                        {
                            Debug.LogWarning("[ZombieFull] " + pools[p] + " missing in pool (" + unitName + ")");
                            continue;
                        }
                        for (int k = 0; k < counts[p]; k++)
                        {
                            MeleeWeaponSpawn spawn = host.AddComponent<MeleeWeaponSpawn>();
                            spawn.objectToSpawn = obj;
                            EnsureMeleeSpawnEvent(spawn);
                        }
                    }
                }
                else
                {
                    Debug.LogWarning("[ZombieFull] no CollisionWeapon on demon melee (" + unitName + ")");
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Demon melee style failed(" + unitName + "): " + ex.Message); }
        }
        if (doRange)
        {
            try
            {
                // This follows the same rule as the melee scale: a nonzero absolute value becomes
                // a uniform scale, and otherwise the current scale is multiplied.
                if (spec.applyRangeScale)
                    go.transform.localScale = spec.rangeScaleAbsolute != 0f ? Vector3.one * spec.rangeScaleAbsolute : go.transform.localScale * spec.rangeScaleMul;
                if (!string.IsNullOrEmpty(spec.rangeObjectSource))
                {
                    // The weapon fires the source weapon's projectile; a missing source keeps its own.
                    GameObject source = SafeGetWeapon(spec.rangeObjectSource);
                    RangeWeapon sourceRw = source != null ? source.GetComponent<RangeWeapon>() : null;
                    if (sourceRw != null && sourceRw.ObjectToSpawn != null) range.ObjectToSpawn = sourceRw.ObjectToSpawn;
                }
                // Cooldown, object count, spread and speed spread are overwritten, while charge
                // and maxRange are multiplied. For example, a maxRange of 60 with a
                // rangeMaxRangeMul of 1.5 becomes 90, and a multiplier of 1 keeps it.
                range.internalCooldown = spec.rangeCooldown;
                range.numberOfObjects = spec.rangeNumberOfObjects;
                range.spread = spec.rangeSpread;
                range.projectileSpeedSpread = spec.rangeProjectileSpeedSpread;
                range.charge *= spec.rangeChargeMul;
                range.maxRange *= spec.rangeMaxRangeMul;
                if (spec.applyRangePositionOffset) range.positionOffset = spec.rangePositionOffset;
                // Only the entries that stagger their volley set these two; the others keep the
                // weapon's own values.
                if (spec.rangeMaxProjectilesPerFrame > 0)
                {
                    range.delayPerSpawn = spec.rangeDelayPerSpawn;
                    range.maxProjectilesPerFrane = spec.rangeMaxProjectilesPerFrame;
                }
                // rangeRecolor gives the weapon the demon team colours. rangeRigMode is not read:
                // nothing in the plug-in gives its modes 0/1/2 a meaning yet.
                if (spec.rangeRecolor) TryApplyTeamColor(go);
                Holdable hold = go.GetComponent<Holdable>();
                if (spec.applyRangeHold && hold != null && hold.holdableData != null)
                {
                    hold.holdableData.forwardRotation = spec.rangeHoldForwardRotation;
                    hold.holdableData.relativePosition = spec.rangeHoldRelativePosition;
                    // No entry sets this yet; 0 keeps the weapon's own distance.
                    if (spec.rangeLookAtWhenWithin > 0f) hold.holdableData.lookAtTargetWhenWithin = spec.rangeLookAtWhenWithin;
                }
            }
            catch (Exception ex) { Debug.LogWarning("[ZombieFull] Demon range style failed(" + unitName + "): " + ex.Message); }
        }
    }

    /// <summary>
    /// Only names containing "Destroyable", in any letter case, count as targetable; null or empty
    /// names do not.
    /// </summary>
    private static bool IsTargetableSpawner(string unitName)
    {
        if (string.IsNullOrEmpty(unitName))
        {
            return false;
        }
        if (unitName.IndexOf("Destroyable", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A renderer counts as clothing when a CharacterItem sits on it or on any ancestor.
    /// </summary>
    private static bool IsClothRenderer(Renderer renderer)
    {
        if (renderer == null)
        {
            return false;
        }
        return renderer.GetComponentInParent<CharacterItem>() != null;
    }

    /// <summary>
    /// Hides a spawner's non-clothing renderers and eyes, pins its unit and rigidbodies in place,
    /// and retunes every RangeWeapon under it. The targetable flag decides both whether the spawner
    /// draws any target priority and whether its bodies detect collisions.
    /// </summary>
    private static void ApplySpawnerStyle(GameObject go, string unitName)
    {
        if (go == null)
        {
            return;
        }

        bool targetable = IsTargetableSpawner(unitName);

        // Without the includeInactive argument, renderers on inactive children are not returned
        // and stay as they are.
        Renderer[] rend = go.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rend.Length; i++)
        {
            if (rend[i] != null && !IsClothRenderer(rend[i]))
            {
                rend[i].enabled = false;
            }
        }

        try
        {
            EyeSpawner es = go.GetComponentInChildren<EyeSpawner>();
            if (es != null)
            {
                es.SetEyesVisable(false);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] EyeSpawner hide failed: " + ex.Message);
        }
        try
        {
            Unit u = go.GetComponent<Unit>();
            if (u != null && u.data != null)
            {
                u.data.canFall = false;
                u.unitType = Unit.UnitType.AiPVE;
                // Non-targetable spawners get a multiplier of 0 and targetable ones get 1.
                u.targetingPriorityMultiplier = (targetable ? 1f : 0f);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Spawner unit data failed: " + ex.Message);
        }
        try
        {
            Rigidbody[] rbs = go.GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < rbs.Length; i++)
            {
                if (rbs[i] != null)
                {
                    // Kinematic bodies without gravity stay where they spawned. Collision
                    // detection is kept only for targetable spawners, which matches the target
                    // priority set above.
                    rbs[i].freezeRotation = true;
                    rbs[i].isKinematic = true;
                    rbs[i].detectCollisions = targetable;
                    rbs[i].useGravity = false;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Spawner physics failed: " + ex.Message);
        }
        try
        {
            // Names containing "Insane" or "Evolved", in any letter case, get 5 objects per
            // volley; all others get 10.
            int objectsPerVolley = ((unitName.IndexOf("Insane", StringComparison.OrdinalIgnoreCase) >= 0 || unitName.IndexOf("Evolved", StringComparison.OrdinalIgnoreCase) >= 0) ? 5 : 10);
            RangeWeapon[] rws = go.GetComponentsInChildren<RangeWeapon>(true);
            for (int i = 0; i < rws.Length; i++)
            {
                if (rws[i] == null)
                {
                    continue;
                }
                // Every RangeWeapon gets the same fixed values apart from the volley size. Its
                // scale goes to zero so the weapon model is not seen, and its own Rigidbody stops
                // detecting collisions.
                rws[i].maxRange = 1000f;
                rws[i].numberOfObjects = objectsPerVolley;
                rws[i].delayPerSpawn = 1f;
                rws[i].maxProjectilesPerFrane = 1;
                rws[i].charge = 0.815f;
                rws[i].projectileSpeedSpread = 10f;
                rws[i].spread = 500f;
                rws[i].internalCooldown = 30f;
                rws[i].transform.localScale = Vector3.zero;
                Rigidbody rb = rws[i].GetComponent<Rigidbody>();
                if (rb != null)
                {
                    rb.detectCollisions = false;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Spawner weapon tune failed: " + ex.Message);
        }
    }

    /// <summary>
    /// Styles each projectile as it is built. The infection team is written before any name check,
    /// so spawner and unnamed shooters still pass their team on. Spawners then get no other change,
    /// demons and props go to SetupDemonProjectile, and every other unit goes to
    /// ApplyUnitProjectileStyle.
    /// </summary>
    private static void OnEditProjectiles(GameObject go, ProjectileHit proj, Unit unit, DM.LandfallContentDatabase db)
    {
        if (unit == null || unit.unitBlueprint == null)
        {
            return;
        }
        // The pool's harpoon could not know its shooter, so each one fired takes the shooter's team.
        Zombie.ZombieInfectionEffect infection = go.GetComponent<Zombie.ZombieInfectionEffect>();
        if (infection != null)
            infection.attackerTeam = unit.Team;
        string unitName = unit.unitBlueprint.Entity.Name;
        if (string.IsNullOrEmpty(unitName))
        {
            return;
        }
        if (unitName.Contains("Spawner"))
        {
            return;
        }
        if (unitName.Contains("Age Demon") || unitName.Contains("Age Prop"))
        {
            SetupDemonProjectile(go, proj, unitName, unit.Team, unit);
            return;
        }
        try
        {
            ApplyUnitProjectileStyle(go, unit);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Hook style failed: " + ex.Message);
        }
    }

    /// <summary>
    /// Runs when CodeAfterSpawn fires and applies six independent passes, each in its own try so
    /// one failure does not stop the later ones. Each pass reads the name again through
    /// GetAuthoritativeUnitName.
    /// </summary>
    private static void OnCodeAfterSpawn(Unit unit, DM.LandfallContentDatabase db)
    {
        if (unit == null)
        {
            return;
        }
        try
        {
            string unitName = GetAuthoritativeUnitName(unit);
            if (!string.IsNullOrEmpty(unitName) && unitName.Contains("Spawner"))
            {
                GameObject go = unit.gameObject;
                bool targetable = IsTargetableSpawner(unitName);
                // A lock already on the unit is reused. targetable is set first, so the value is
                // in place when Apply runs.
                SpawnerRuntimeLock sl = go.GetComponent<SpawnerRuntimeLock>();
                if (sl == null)
                {
                    sl = go.AddComponent<SpawnerRuntimeLock>();
                }
                if (sl != null)
                {
                    sl.targetable = targetable;
                    sl.Apply();
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Spawner lock failed: " + ex.Message);
        }
        try { ApplyRigScalesFor(unit); }
        catch (Exception ex) { Debug.LogWarning("[ZombieFull] Rig scaling failed: " + ex.Message); }

        try
        {
            string unitName = GetAuthoritativeUnitName(unit);
            if (!string.IsNullOrEmpty(unitName) &&
                (unitName == "Giant Zombie" || unitName == "Mutated Giant-Seeker Zombie"))
            {
                Balance bal = unit.GetComponentInChildren<Balance>();
                if (bal != null)
                {
                    // Giant Zombie doubles leg angle, torso angle, foot distance and force; for
                    // example, an allowed leg angle of 30 becomes 60. Mutated Giant-Seeker Zombie
                    // keeps its foot distance and gets force times 1.5 instead.
                    if (unitName == "Giant Zombie")
                    {
                        bal.allowedLegAngle *= 2f;
                        bal.allowedTorsoAngle *= 2f;
                        bal.allowedFootDistance *= 2f;
                        bal.forceMultiplier *= 2f;
                    }
                    else
                    {
                        bal.allowedLegAngle *= 2f;
                        bal.allowedTorsoAngle *= 2f;
                        bal.forceMultiplier *= 1.5f;
                    }
                    // The sanity pass and the joint drives run only when a Balance was found, and
                    // only after these multipliers.
                    ApplyBalanceSanityAll(unit, unitName);
                    ApplyLimbJointDrives(unit);
                    Debug.Log("[ZombieFull] Giant balance+jdrives applied: " + unitName);
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Giant balance/jdrives failed: " + ex.Message);
        }
        try
        {
            string unitName = GetAuthoritativeUnitName(unit);
            // This is an exact, case-sensitive match against ZombieSinkUnitNames.
            if (!string.IsNullOrEmpty(unitName) && Array.IndexOf(ZombieSinkUnitNames, unitName) >= 0)
            {
                GameObject go = unit.gameObject;
                if (unitName == "Zombie Snake")
                {
                    // For Zombie Snake, only the first KillAfterSeconds in its hierarchy is
                    // disabled before the sink is set up.
                    KillAfterSeconds kas = unit.gameObject.GetComponentInChildren<KillAfterSeconds>();
                    if (kas != null)
                    {
                        kas.enabled = false;
                    }
                }
                SinkOnDeath s = go.GetComponent<SinkOnDeath>();
                if (s == null)
                {
                    s = go.AddComponent<SinkOnDeath>();
                }
                // An existing SinkOnDeath is reused, and its time is overwritten with 10.
                s.time = 10f;
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Zombie SinkOnDeath failed: " + ex.Message);
        }
        try
        {
            string unitName = GetAuthoritativeUnitName(unit);
            if (!string.IsNullOrEmpty(unitName))
            {
                if (unitName.Contains("Age Demon") || unitName.Contains("Age Prop"))
                {
                    DemonMoveSpec demonSpec;
                    // Only demons and props whose DemonMoveTable entry has hasReaper are touched.
                    // The wings' renderers are disabled, and the ReaperWings component itself
                    // stays in place.
                    if (DemonMoveTable.TryGetValue(unitName, out demonSpec) && demonSpec.hasReaper)
                    {
                        ReaperWings reaperWings = unit.GetComponentInChildren<ReaperWings>(true);
                        if (reaperWings != null)
                        {
                            Renderer[] rends = reaperWings.GetComponentsInChildren<Renderer>(true);
                            for (int i = 0; i < rends.Length; i++)
                            {
                                if (rends[i] != null)
                                {
                                    rends[i].enabled = false;
                                }
                            }
                            Debug.Log("[ZombieFull] ReaperWings hidden for: " + unitName);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] ReaperWings hide failed: " + ex.Message);
        }
        try
        {
            ConfigureSubunits3Unit(unit);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] ConfigureSubunits3Unit failed: " + ex.Message);
        }
    }

    /// <summary>
    /// Gives named subunits their fixed setup. "Age Demon" names are excluded here, but "Age Prop"
    /// names fall through to the default branch. There, prefixes are tested in order (Sword, then
    /// Saber, then the "Age Prop" ending), and names that match none are left unchanged.
    /// </summary>
    private static void ConfigureSubunits3Unit(Unit unit)
    {
        if (unit == null || unit.unitBlueprint == null) return;
        string name = unit.unitBlueprint.Entity.Name;
        if (string.IsNullOrEmpty(name)) return;
        if (name.Contains("Age Demon")) return;
        GameObject go = unit.gameObject;

        // SET FIELD
        Action<string, object> setField = delegate(string fieldName, object value) {
            try
            {
                FieldInfo f = typeof(Unit).GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null) f.SetValue(unit, value);
            }
            catch (Exception) { }
        };

        switch (name)
        {
            case "Fire tornado":
            case "Fire tornado1":
            case "Fire tornado2":
            case "Fire tornado3":
            case "Fire tornado4":
            case "Fire tornado5":
                ConfigureFireTornado(unit, go, name, setField);
                break;
            case "Tree":
            case "Tree1":
            case "Tree2":
            case "Tree3":
            case "Tree4":
            case "Tree5":
                ConfigureTreeUnit(unit, go, name, setField);
                break;
            case "Dragon":
            case "Dragonrider1":
            case "Dragonrider2":
            case "Dragonrider3":
                ConfigureDragonUnit(unit, go, name, setField);
                break;
            default:
                if (name.StartsWith("Sword"))
                {
                    ConfigureSwordUnit(unit, go, name, setField);
                }
                else if (name.StartsWith("Saber"))
                {
                    ConfigureSaberUnit(unit, go, name, setField);
                }
                else if (name.EndsWith("Age Prop"))
                {
                    ConfigureAgePropUnit(unit, go, name, setField);
                }
                break;
        }
    }

    // === Subunit helpers ===

    private static void TryApplyTeamColor(GameObject go)
    {
        try
        {
            TeamColor[] tc = go.GetComponentsInChildren<TeamColor>(true);
            for (int i = 0; i < tc.Length; i++)
            {
                if (tc[i] == null) continue;
                if (tc[i].redMaterial != null)
                {
                    tc[i].redMaterial = new Material(tc[i].redMaterial);
                    STools.SafeSetColor(tc[i].redMaterial, redDemonColor);
                }
                if (tc[i].blueMaterial != null)
                {
                    tc[i].blueMaterial = new Material(tc[i].blueMaterial);
                    STools.SafeSetColor(tc[i].blueMaterial, blueDemonColor);
                }
                tc[i].enabled = false;
                tc[i].enabled = true;
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Overwrites the first Balance found, inactive included, with absolute values rather than
    /// multipliers; errors are swallowed.
    /// </summary>
    private static void TryApplyBalance(GameObject go, float forceMul, float legAngle, float torsoAngle)
    {
        try
        {
            Balance bal = go.GetComponentInChildren<Balance>(true);
            if (bal != null)
            {
                bal.forceMultiplier = forceMul;
                bal.allowedLegAngle = legAngle;
                bal.allowedTorsoAngle = torsoAngle;
            }
        }
        catch (Exception) { }
    }


    /// <summary>
    /// Sets up the six Fire tornado names. It hides their meshes, tints their materials, removes
    /// their wings, lowers their balance, and gives them fixed stats and a 10-second
    /// KillAfterSeconds. Only the exact name "Fire tornado" gets a mass multiplier of 10 and a
    /// speed of 2; the numbered names get 0.1 and 1.
    /// </summary>
    private static void ConfigureFireTornado(Unit unit, GameObject go, string name, Action<string, object> setField)
    {
        // Mesh off
        try
        {
            // Mesh and skinned mesh renderers are hidden, inactive ones included. Particle
            // renderers are neither type, so the particles stay visible.
            MeshRenderer[] mrs = go.GetComponentsInChildren<MeshRenderer>(true);
            SkinnedMeshRenderer[] srs = go.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            for (int i = 0; i < mrs.Length; i++)
            {
                if (mrs[i] != null) mrs[i].enabled = false;
            }
            for (int i = 0; i < srs.Length; i++)
            {
                if (srs[i] != null) srs[i].enabled = false;
            }
        }
        catch (Exception ex) { Debug.LogWarning("[ZombieFull] ConfigureFireTornado hide mesh failed: " + ex.Message); }

        // Particles yellow
        try
        {
            ParticleSystem ps = go.GetComponentInChildren<ParticleSystem>(true);
            if (ps != null)
            {
                ps.transform.localScale *= 1.25f;
                Renderer[] r = go.GetComponentsInChildren<Renderer>(true);
                for (int i = 0; i < r.Length; i++)
                {
                    if (r[i] == null) continue;
                    Material[] m = r[i].materials;
                    for (int j = 0; j < m.Length; j++)
                    {
                        if (m[j] != null)
                            STools.SafeSetColor(m[j], new Color(0.99609375f, 0.94921875f, 0.27734375f));
                    }
                }
            }
        }
        catch (Exception ex) { Debug.LogWarning("[ZombieFull] ConfigureFireTornado tint particles failed: " + ex.Message); }

        // Wings destroy
        try
        {
            Wings[] ws = go.GetComponentsInChildren<Wings>(true);
            for (int i = 0; i < ws.Length; i++)
            {
                // Destroy removes each Wings component at the end of the frame, not at once, and
                // leaves its GameObject in place.
                if (ws[i] != null) UnityEngine.Object.Destroy(ws[i]);
            }
            Debug.Log("[ZombieFull] Wings destroyed for: " + name);
        }
        catch (Exception ex) { Debug.LogWarning("[ZombieFull] Wings destroy failed for " + name + ": " + ex.Message); }

        // Balance reduce
        try
        {
            Balance[] bs = go.GetComponentsInChildren<Balance>(true);
            for (int i = 0; i < bs.Length; i++)
            {
                if (bs[i] != null)
                {
                    // Every Balance gets these values. The TryApplyBalance call below writes the
                    // same values into the first one again.
                    bs[i].forceMultiplier = 0.5f;
                    bs[i].allowedLegAngle = 140f;
                    bs[i].allowedTorsoAngle = 130f;
                }
            }
            Debug.Log("[ZombieFull] Balance reduced for: " + name);
        }
        catch (Exception ex) { Debug.LogWarning("[ZombieFull] Balance reduce failed for " + name + ": " + ex.Message); }

        TryApplyTeamColor(go);
        TryApplyBalance(go, 0.5f, 140f, 130f);

        // Health goes straight into unit.data, while the other stats go through setField on Unit.
        unit.data.health = 1000f;
        setField("massMultiplier", name == "Fire tornado" ? 10f : 0.1f);
        setField("movementSpeedMuiltiplier", name == "Fire tornado" ? 2f : 1f);
        setField("balanceMultiplier", 100000f);
        setField("canFall", false);
        setField("unitType", Unit.UnitType.AiPVE);
        try
        {
            setField("targetingPriorityMultiplier", 0f);
            // A KillAfterSeconds already on the unit is reused with its seconds set to 10;
            // otherwise one is added.
            KillAfterSeconds kas = go.GetComponent<KillAfterSeconds>();
            if (kas == null)
            {
                kas = go.AddComponent<KillAfterSeconds>();
            }
            kas.seconds = 10f;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] Fire tornado KillAfterSeconds failed for " + name + ": " + ex.Message);
        }
    }

    /// <summary>
    /// Sets up Tree and Tree1 to Tree5. It recolours their team materials, hides their skinned
    /// meshes and eyes, and makes them sink 1 second after death. It stops their first Rigidbody
    /// from colliding, sets neverLetGo on their MountPos and gives them a 20-second
    /// KillAfterSeconds, then writes fixed stats through setField. Every step swallows its own
    /// errors.
    /// </summary>
    private static void ConfigureTreeUnit(Unit unit, GameObject go, string name, Action<string, object> setField)
    {
        TryApplyTeamColor(go);

        try
        {
            // There is no includeInactive here, so skinned meshes on inactive children stay
            // enabled.
            SkinnedMeshRenderer[] smrs = go.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < smrs.Length; i++)
            {
                if (smrs[i] != null) smrs[i].enabled = false;
            }
        }
        catch (Exception) { }

        try
        {
            EyeSpawner es = go.GetComponentInChildren<EyeSpawner>(true);
            if (es != null) es.SetEyesVisable(false);
        }
        catch (Exception) { }

        try
        {
            SinkOnDeath s = go.GetComponent<SinkOnDeath>();
            if (s == null) s = go.AddComponent<SinkOnDeath>();
            s.time = 1f;
        }
        catch (Exception) { }

        try
        {
            // Only the first Rigidbody found is changed, not every body in the unit.
            Rigidbody rb = go.GetComponentInChildren<Rigidbody>();
            if (rb != null) rb.detectCollisions = false;
        }
        catch (Exception) { }

        try
        {
            MountPos mp = go.GetComponentInChildren<MountPos>();
            if (mp != null) mp.neverLetGo = true;
        }
        catch (Exception) { }

        try
        {
            KillAfterSeconds kas = go.GetComponent<KillAfterSeconds>();
            if (kas == null) kas = go.AddComponent<KillAfterSeconds>();
            kas.seconds = 20f;
        }
        catch (Exception) { }

        // Health is set through reflection on Unit here, whereas ConfigureFireTornado writes
        // unit.data.health directly.
        setField("health", 100f);
        setField("massMultiplier", 10f);
        setField("movementSpeedMuiltiplier", 5f);
        setField("balanceMultiplier", 500000f);
        setField("canFall", false);
        setField("unitType", Unit.UnitType.AiPVE);
        setField("scaleWeapons", true);
        setField("holdinigWithTwoHands", true);
        setField("targetingPriorityMultiplier", 0.5f);
    }

    // === Tree mesh/weapon hooks ===

    private static void HideTreeWeapons(GameObject go, Unit unit, MeleeWeapon melee, RangeWeapon range, string unitName)
    {
        // Runs only for "Tree" and "Tree" plus one character (the same test OnEditWeapons uses),
        // and only for weapons that IsLeftHandWeapon accepts; any other call returns with nothing
        // changed.
        if (go == null || string.IsNullOrEmpty(unitName))
        {
            return;
        }
        if (!(unitName == "Tree") && (!unitName.StartsWith("Tree", StringComparison.Ordinal) || unitName.Length != 5))
        {
            return;
        }
        if (!IsLeftHandWeapon(go, unit))
        {
            return;
        }
        // Multiplying by zero gives a scale of (0,0,0), whatever the scale was before.
        go.transform.localScale *= 0f;
        try
        {
            if (range != null)
            {
                // A ranged left-hand weapon also has its reach cut to 2.
                range.maxRange = 2f;
            }
        }
        catch (Exception) { }
    }
}
