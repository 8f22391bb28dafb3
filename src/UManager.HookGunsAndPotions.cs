/*
 * Builds pooled variants of the harpoon gun, the harpoon projectile and the thrown potion, each
 * tuned for one named unit, and records which pooled object name belongs to which unit in
 * PerUnitHookGuns, PerUnitSplitProjectiles and PerUnitPotions. BuildPerUnitHookGuns has to run
 * before BuildSplitProjectiles, because the latter finds guns through GetHookGunFor and points
 * their RangeWeapon at the new split projectile; running the hook-gun build again afterwards would
 * reset ObjectToSpawn to the base projectile. A unit to spawn named by a hook-gun profile is
 * parked in PendingUnitToSpawn and bound later by GetHookGunFor, once OwnBlueprints holds that
 * blueprint. Each item is built inside its own try block, so a failing profile is logged and
 * skipped while the others are still built.
 */
using System;
using System.Collections.Generic;
using Landfall.TABS.AI.Components;
using Landfall.TABS;
using SLMA;
using UnityEngine;

public static partial class UManager
{
    // ========== PER-UNIT HOOK GUNS ==========

    private static void BuildPerUnitHookGuns(GameObject baseHookGun)
    {
        // Emptying the map first means a rebuild keeps no stale entries. A unit whose profile
        // fails below gets no entry, so GetHookGunFor falls back to the shared default gun for it.
        PerUnitHookGuns.Clear();
        // These two lookups sit outside the per-profile try block, so an exception here ends the
        // whole method before any gun is built.
        GameObject hookGunPrefab = (GameObject)SLMALoader.SDic["weapons"]["HarpoonGun"];
        Sprite hookGunIcon = LoadIcon("weapon_harpoon");

        // The profiles share one convention: a float set to NaN or an int set to -1 means "keep
        // the prefab's value". For example, Seeker Zombie has RangeInternalCooldown NaN, so its
        // RangeWeapon keeps the prefab cooldown. The Cytokinesis profiles have NumberOfObjects -1,
        // so they keep the prefab's object count while still overriding SpawnDelay to 15. Each
        // profile carries its own Id, which is passed to the pool as the imitation id.
        var profiles = new[]
        {
            new HookGunProfile { UnitName = "Mutated Giant-Seeker Zombie", ObjectName = "僵尸钩爪枪_变异巨寻", Id = 48970041,
                InternalCooldown = 5f, RangeInternalCooldown = 5f, CurveForceMul = 7.5f, YTargetOffset = -5f, UseGiantPunchCurve = true,
                Damage = 500f, OnImpactForceMul = 2f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 5, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 20f, ProjectileSpeedSpread = 5f, MaxProjectilesPerFrame = -1, Charge = float.NaN, MaxRange = float.NaN,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "2nd Evolution Flying-Shouting-Seeker Zombie", ObjectName = "僵尸钩爪枪_二阶飞啸寻", Id = 48970042,
                InternalCooldown = 0.5f, RangeInternalCooldown = 2.5f, CurveForceMul = 2f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 10, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 7.5f, ProjectileSpeedSpread = 5f, MaxProjectilesPerFrame = -1, Charge = float.NaN, MaxRange = float.NaN,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                SetInertiaTensor = true, InertiaTensor = new Vector3(15f, 15f, 15f), FreezeRotation = true, IsKinematic = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "Exploding Host Zombie", ObjectName = "僵尸钩爪枪_自爆宿主_左手", Id = 48970043,
                InternalCooldown = 0.5f, RangeInternalCooldown = 7.5f, CurveForceMul = 1.5f, YTargetOffset = -1.5f, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 1, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 30f, ProjectileSpeedSpread = 1f, MaxProjectilesPerFrame = -1, Charge = 0.15f, MaxRange = 20f,
                PositionOffset = new Vector3(0f, 0f, 0f), HasPositionOffset = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "2nd Evolution Flying-Exploding-Charging Host Zombie", ObjectName = "僵尸钩爪枪_二阶飞自爆_左手", Id = 48970044,
                InternalCooldown = 0.5f, RangeInternalCooldown = 20f, CurveForceMul = 1.5f, YTargetOffset = -1.5f, UseGiantPunchCurve = false,
                Damage = float.NaN, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 10, DelayPerSpawn = 0.1f, SpawnDelay = float.NaN, Spread = 30f, ProjectileSpeedSpread = 1f, MaxProjectilesPerFrame = 1, Charge = 0.75f, MaxRange = 20f,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "Mutated Flying-Cytokinesis Zombie", ObjectName = "僵尸钩爪枪_变异飞细胞_左手", Id = 48970046,
                InternalCooldown = 0.5f, RangeInternalCooldown = 15f, CurveForceMul = 0.5f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = -1, DelayPerSpawn = float.NaN, SpawnDelay = 15f, Spread = float.NaN, ProjectileSpeedSpread = float.NaN, MaxProjectilesPerFrame = -1, Charge = 0.3f, MaxRange = 5f,
                PositionOffset = new Vector3(0f, 0f, 0f), HasPositionOffset = false,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "Cytokinesis Zombie", ObjectName = "僵尸钩爪枪_细胞_左手", Id = 48970045,
                InternalCooldown = 0.5f, RangeInternalCooldown = 15f, CurveForceMul = 0.4f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = -1, DelayPerSpawn = float.NaN, SpawnDelay = 15f, Spread = float.NaN, ProjectileSpeedSpread = float.NaN, MaxProjectilesPerFrame = -1, Charge = 0.3f, MaxRange = 1f,
                PositionOffset = new Vector3(0f, 0f, 0f), HasPositionOffset = false,
                SetInertiaTensor = true, InertiaTensor = new Vector3(10f, 10f, 10f),
                HasRangeFields = true },
            new HookGunProfile { UnitName = "Seeker Zombie", ObjectName = "僵尸钩爪枪_寻猎_左手", Id = 48970047,
                InternalCooldown = 0.5f, RangeInternalCooldown = float.NaN, CurveForceMul = 0.4f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 3, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 7.5f, ProjectileSpeedSpread = 2f, MaxProjectilesPerFrame = -1, Charge = float.NaN, MaxRange = float.NaN,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "Mutated Flying-Seeker Zombie", ObjectName = "僵尸钩爪枪_变异飞寻_左手", Id = 48970048,
                InternalCooldown = 0.5f, RangeInternalCooldown = 10f, CurveForceMul = 0.4f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 3, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 7.5f, ProjectileSpeedSpread = 2f, MaxProjectilesPerFrame = -1, Charge = float.NaN, MaxRange = float.NaN,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                HasRangeFields = true },
            new HookGunProfile { UnitName = "2nd Evolution Flying-Spitting-Cytokinesis Zombie", ObjectName = "僵尸钩爪枪_二阶飞喷_右手", Id = 48970052,
                InternalCooldown = 0.5f, RangeInternalCooldown = 50f, CurveForceMul = 1.5f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.01f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = -1, DelayPerSpawn = float.NaN, SpawnDelay = 30f, Spread = float.NaN, ProjectileSpeedSpread = float.NaN, MaxProjectilesPerFrame = -1, Charge = 1f, MaxRange = 10f,
                PositionOffset = new Vector3(0f, 0f, 0f), HasPositionOffset = false,
                SetInertiaTensor = true, InertiaTensor = new Vector3(15f, 15f, 15f), FreezeRotation = true, IsKinematic = true,
                HasRangeFields = true, UnitToSpawn = "2nd Evolution Flying-Spitting-Cytokinesis Zombie" },
            new HookGunProfile { UnitName = "1st Age Demon", ObjectName = "僵尸钩爪枪_1阶恶魔", Id = 48970061,
                InternalCooldown = 0.5f, RangeInternalCooldown = 2.5f, CurveForceMul = 1.5f, YTargetOffset = float.NaN, UseGiantPunchCurve = false,
                Damage = 1f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true,
                NumberOfObjects = 5, DelayPerSpawn = float.NaN, SpawnDelay = float.NaN, Spread = 15f, ProjectileSpeedSpread = 5f, MaxProjectilesPerFrame = -1, Charge = float.NaN, MaxRange = float.NaN,
                PositionOffset = new Vector3(0f, 1f, 0f), HasPositionOffset = true,
                HasRangeFields = true }
        };

        // Each profile goes through the same fixed sequence: create the pooled copy, hide it, tune
        // its RangeWeapon, Rigidbody, MeleeWeapon and CollisionWeapon, and record it.
        foreach (var p in profiles)
        {
            try
            {
                // A null result or a missing component makes a later call throw. The catch below
                // then logs it, and the unit is never added to PerUnitHookGuns.
                GameObject hookGun = SLMA.UPool.MyPool.AddObject(p.ObjectName, hookGunPrefab, useImitation: true,
                    hide: HideFlags.DontSave, imitationIcon: hookGunIcon, imitationID: p.Id, isWeapon: true);
                SetZombieTag(hookGun);

                // Passing true also collects renderers on inactive children, so the whole gun
                // model is made invisible while its weapon components keep working.
                var renderers = hookGun.GetComponentsInChildren<Renderer>(true);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] != null)
                    {
                        renderers[i].enabled = false;
                    }
                }

                RangeWeapon rw = hookGun.GetComponent<RangeWeapon>();
                if (rw != null)
                {
                    // The projectile always comes from baseHookGun's RangeWeapon. If baseHookGun
                    // or that component is null, this throws, and the profile is skipped through
                    // the catch. BuildSplitProjectiles may later replace this projectile.
                    rw.ObjectToSpawn = baseHookGun.GetComponent<RangeWeapon>().ObjectToSpawn;
                    // This cooldown is applied even when HasRangeFields is false; only a NaN value
                    // skips it.
                    if (!float.IsNaN(p.RangeInternalCooldown)) { rw.internalCooldown = p.RangeInternalCooldown; }
                    // Every profile in the table sets HasRangeFields, so the guarded block runs
                    // for all of them. Each field inside it follows the same NaN or negative
                    // convention.
                    if (p.HasRangeFields)
                    {
                        if (p.NumberOfObjects >= 0) { rw.numberOfObjects = p.NumberOfObjects; }
                        if (!float.IsNaN(p.DelayPerSpawn)) { rw.delayPerSpawn = p.DelayPerSpawn; }
                        if (!float.IsNaN(p.SpawnDelay)) { rw.spawnDelay = p.SpawnDelay; }
                        if (!float.IsNaN(p.Spread)) { rw.spread = p.Spread; }
                        if (!float.IsNaN(p.ProjectileSpeedSpread)) { rw.projectileSpeedSpread = p.ProjectileSpeedSpread; }
                        // The int fields use >= 0 as their test, so 0 is a real override and only
                        // negative values keep the prefab value.
                        if (p.MaxProjectilesPerFrame >= 0) { rw.maxProjectilesPerFrane = p.MaxProjectilesPerFrame; }
                        if (!float.IsNaN(p.Charge)) { rw.charge = p.Charge; }
                        if (!float.IsNaN(p.MaxRange)) { rw.maxRange = p.MaxRange; }
                        // PositionOffset is a struct and cannot be NaN, so a separate flag decides
                        // whether it is written. The Cytokinesis profiles leave the prefab offset
                        // alone this way.
                        if (p.HasPositionOffset) { rw.positionOffset = p.PositionOffset; }
                    }
                    // The key is the RangeWeapon instance. The binding waits because the blueprint
                    // may not exist in OwnBlueprints yet; BindPendingUnitToSpawn resolves it when
                    // the gun is later fetched.
                    if (!string.IsNullOrEmpty(p.UnitToSpawn))
                    {
                        PendingUnitToSpawn[rw] = p.UnitToSpawn;
                    }
                }

                // The Rigidbody is only looked up when at least one flag is set. Each flag is then
                // applied on its own. For example, Cytokinesis Zombie changes only its inertia
                // tensor and does not freeze rotation or become kinematic.
                if (p.SetInertiaTensor || p.FreezeRotation || p.IsKinematic)
                {
                    // GetComponentInChildren returns the first Rigidbody, which can be on the
                    // object itself, so only that one body is changed.
                    Rigidbody rb = hookGun.GetComponentInChildren<Rigidbody>();
                    if (rb != null)
                    {
                        if (p.SetInertiaTensor) { rb.inertiaTensor = p.InertiaTensor; }
                        if (p.FreezeRotation) { rb.freezeRotation = true; }
                        if (p.IsKinematic) { rb.isKinematic = true; }
                    }
                }

                MeleeWeapon melee = hookGun.GetComponent<MeleeWeapon>();
                if (melee != null)
                {
                    if (!float.IsNaN(p.InternalCooldown)) { melee.internalCooldown = p.InternalCooldown; }
                    // This is a multiplier on the prefab's curve force, not a replacement. A
                    // CurveForceMul of 7.5 makes the force 7.5 times the prefab value, and 0.4
                    // makes it 40 percent.
                    if (!float.IsNaN(p.CurveForceMul)) { melee.curveForce *= p.CurveForceMul; }
                    if (!float.IsNaN(p.YTargetOffset)) { melee.yTargetOffset = p.YTargetOffset; }
                    // This is copied without a sentinel check, so the bool in the profile always
                    // wins.
                    melee.canDealDamageOutSideOfSwing = p.CanDealDamageOutsideSwing;
                    if (p.UseGiantPunchCurve)
                    {
                        // Only the Mutated Giant-Seeker profile sets this flag. It borrows the
                        // force curve from the GiantPunch weapon prefab and leaves the curve
                        // unchanged if that prefab has no MeleeWeapon.
                        GameObject giantPunchPrefab = (GameObject)SLMALoader.SDic["weapons"]["GiantPunch"];
                        MeleeWeapon giantPunch = giantPunchPrefab.GetComponent<MeleeWeapon>();
                        if (giantPunch != null)
                        {
                            melee.forceCurve = giantPunch.forceCurve;
                        }
                    }
                }

                CollisionWeapon cw = hookGun.GetComponent<CollisionWeapon>();
                if (cw != null)
                {
                    // These CollisionWeapon settings are the same for every profile and do not
                    // come from the profile. Only damage, impact force and cooldown can vary per
                    // unit.
                    cw.ignoreTeamMates = true;
                    if (!float.IsNaN(p.Damage)) { cw.damage = p.Damage; }
                    // This is also a multiplier: 0.1 leaves a tenth of the prefab's impact force,
                    // and 2 doubles it. The 2nd Evolution Flying-Exploding-Charging profile has
                    // Damage NaN, so it keeps the prefab damage.
                    if (!float.IsNaN(p.OnImpactForceMul)) { cw.onImpactForce *= p.OnImpactForceMul; }
                    if (!float.IsNaN(p.CollisionCooldown)) { cw.cooldown = p.CollisionCooldown; }
                    cw.impactMultiplier = 999999f;
                    cw.onlyCollideWithRigs = true;
                    cw.minVelocity = 0f;
                    cw.screenShakeMultiplier = 0f;
                }

                // The unit is recorded only after every step above has succeeded. A unit whose
                // build threw stays unmapped.
                PerUnitHookGuns[p.UnitName] = p.ObjectName;
            }
            catch (Exception e)
            {
                // Logging the error instead of rethrowing lets the remaining profiles still be
                // built.
                Debug.LogWarning("[ZombieFull] BuildPerUnitHookGuns failed for " + p.ObjectName + ": " + e.Message);
            }
        }

        // restore team color for 1阶恶魔 and 1阶道具 hook guns
        GameObject customHook1st = SLMA.UPool.MyPool.GetObject("僵尸钩爪枪_1阶恶魔");
        // This name is not among the profiles above; it is only read from the pool. If the pool
        // has no such object, the lookup gives null, which RestoreHookGunTeamColor accepts by
        // returning early.
        GameObject customHook1stProp = SLMA.UPool.MyPool.GetObject("僵尸钩爪枪_1阶道具");
        Debug.Log("[ZombieFull] customHook1st=" + (customHook1st != null ? customHook1st.name : "NULL") + ", customHook1stProp=" + (customHook1stProp != null ? customHook1stProp.name : "NULL"));
        RestoreHookGunTeamColor(customHook1st);
        RestoreHookGunTeamColor(customHook1stProp);
    }

    /// <summary>
    /// Gives the gun's materials their own copies and sets their base colour to white. The copies
    /// let these changes stay on this object instead of altering materials that are shared.
    /// Exceptions are logged and not rethrown.
    /// </summary>
    private static void RestoreHookGunTeamColor(GameObject hookGun)
    {
        if (hookGun == null)
        {
            return;
        }

        try
        {
            // Passing true includes inactive children, so TeamColor components on hidden parts are
            // handled too.
            TeamColor[] teamColors = hookGun.GetComponentsInChildren<TeamColor>(true);
            for (int i = 0; i < teamColors.Length; i++)
            {
                if (teamColors[i] == null)
                {
                    continue;
                }
                if (teamColors[i].redMaterial != null)
                {
                    // Each team material is replaced by a new Material built from it, so later
                    // colour changes affect only this gun.
                    teamColors[i].redMaterial = new Material(teamColors[i].redMaterial);
                }
                if (teamColors[i].blueMaterial != null)
                {
                    teamColors[i].blueMaterial = new Material(teamColors[i].blueMaterial);
                }
                // Turning the component off and on makes Unity call its OnDisable and OnEnable, so
                // any logic tied to enabling runs again with the new material copies.
                teamColors[i].enabled = false;
                teamColors[i].enabled = true;
            }

            Renderer[] renderers = hookGun.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i] == null)
                {
                    continue;
                }
                // The sharedMaterials getter returns a copy of the array, so edits to mats only
                // take effect when the array is assigned back below.
                Material[] mats = renderers[i].sharedMaterials;
                if (mats == null || mats.Length == 0)
                {
                    continue;
                }
                bool changed = false;
                for (int j = 0; j < mats.Length; j++)
                {
                    // Null slots and materials that IsOutlineMaterial accepts are left as they
                    // are.
                    if (mats[j] == null || IsOutlineMaterial(mats[j]))
                    {
                        continue;
                    }
                    // The material is copied before its colour is set to white, so the original
                    // shared material is not changed.
                    Material mat = new Material(mats[j]);
                    // The material's colour is set through _Color if it has that property,
                    // otherwise through _BaseColor. A material with neither is left as it is and
                    // does not count as a change.
                    if (mat.HasProperty("_Color"))
                    {
                        mat.color = Color.white;
                    }
                    else if (mat.HasProperty("_BaseColor"))
                    {
                        mat.SetColor("_BaseColor", Color.white);
                    }
                    else
                    {
                        continue;
                    }
                    mats[j] = mat;
                    changed = true;
                }
                // The array is written back only when at least one slot was replaced, so renderers
                // with nothing to recolour are not touched.
                if (changed)
                {
                    renderers[i].sharedMaterials = mats;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] RestoreHookGunTeamColor failed: " + e.Message);
        }
    }

    /// <summary>
    /// For each entry of SplitProjectileTable, builds a pooled copy of the harpoon projectile that
    /// spawns the listed units when it hits. It then points the matching hook gun's RangeWeapon at
    /// that projectile, unless the unit name contains "Spawner".
    /// </summary>
    private static void BuildSplitProjectiles()
    {
        PerUnitSplitProjectiles.Clear();
        // This prefab lookup is outside the per-entry try block, so a failure here stops all
        // entries.
        GameObject harpoonPrefab = (GameObject)SLMALoader.SDic["projectiles"]["P_Harpoon"];

        // Each entry's key is the unit the projectile belongs to, and its value lists the names of
        // the units that should spawn from it.
        foreach (KeyValuePair<string, string[]> entry in SplitProjectileTable)
        {
            string projectileUnit = entry.Key;
            string[] spawnUnits = entry.Value;
            try
            {
                var bps = new List<UnitBlueprint>(spawnUnits.Length);
                for (int i = 0; i < spawnUnits.Length; i++)
                {
                    UnitBlueprint bp = null;
                    // SummonBlueprints is checked first and FindBlueprint second. A name found in
                    // neither is logged and dropped, so an entry with three names and one missing
                    // ends up with two blueprints.
                    SummonBlueprints.TryGetValue(spawnUnits[i], out bp);
                    if (bp == null)
                    {
                        bp = FindBlueprint(spawnUnits[i]);
                    }
                    if (bp == null)
                    {
                        Debug.LogWarning("[ZombieFull] split blueprint not found: " + spawnUnits[i]);
                        continue;
                    }
                    bps.Add(bp);
                }
                // If none of the names resolved, no projectile is created and nothing is recorded
                // for this unit, so its gun keeps the projectile it already had.
                if (bps.Count == 0)
                {
                    continue;
                }

                string objectName = "僵尸分裂弹_" + projectileUnit;
                // The post-increment hands each created object the current seed and then advances
                // it. The seed advances even if AddObject returns null.
                GameObject go = SLMA.UPool.MyPool.AddObject(objectName, harpoonPrefab, useImitation: true,
                    hide: HideFlags.DontSave, imitationIcon: null,
                    imitationID: splitProjectileIdSeed++, isWeapon: false);
                if (go == null)
                {
                    Debug.LogWarning("[ZombieFull] split projectile create failed: " + objectName);
                    continue;
                }

                // Tinting and setting up the projectile component happen before the child
                // components below are looked up.
                TintZombieGreen(go, ZombieHookGreen);
                EnsureProjectileComponent(go, objectName);

                try
                {
                    // This reflection step is best-effort. If the component type, the component or
                    // the field is missing, or anything throws, the value is left as it is and
                    // setup carries on.
                    Component comp = go.GetComponentInChildren(GetCompensationType(), true);
                    if (comp != null)
                    {
                        // The field is looked up by name on the component's runtime type,
                        // including non-public instance fields.
                        System.Reflection.FieldInfo f = comp.GetType().GetField("upwardsRangeCompensation",
                            System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        if (f != null)
                        {
                            f.SetValue(comp, 10f);
                        }
                    }
                }
                catch (Exception) { }

                PullStick[] pulls = go.GetComponentsInChildren<PullStick>(true);
                for (int p = 0; p < pulls.Length; p++)
                {
                    if (pulls[p] != null)
                    {
                        // Both pull values are scaled to 55 percent, so a force of 100 becomes 55.
                        // Each pull is also capped to a maximum distance of 1.5.
                        pulls[p].force *= 0.55f;
                        pulls[p].forceAmount *= 0.55f;
                        pulls[p].useMaxDistance = true;
                        pulls[p].maxDistance = 1.5f;
                    }
                }

                Rope[] ropes = go.GetComponentsInChildren<Rope>(true);
                for (int r = 0; r < ropes.Length; r++)
                {
                    if (ropes[r] != null)
                    {
                        ropes[r].segments = 3;
                    }
                }

                // Multiplying component by component with Vector3.zero always gives a scale of (0,
                // 0, 0), whatever the original scale was.
                go.transform.localScale = Vector3.Scale(go.transform.localScale, Vector3.zero);

                // The ropes are disabled here after their segment count was set above. The
                // LineRenderer on each rope's own object is turned off first, and the sweep below
                // then also turns off any remaining LineRenderer under the projectile.
                Rope[] harpoonRopes = go.GetComponentsInChildren<Rope>(true);
                for (int r = 0; r < harpoonRopes.Length; r++)
                {
                    if (harpoonRopes[r] != null)
                    {
                        LineRenderer lr = harpoonRopes[r].GetComponent<LineRenderer>();
                        if (lr != null) { lr.enabled = false; }
                        harpoonRopes[r].enabled = false;
                    }
                }
                LineRenderer[] lineRenderers = go.GetComponentsInChildren<LineRenderer>(true);
                for (int i = 0; i < lineRenderers.Length; i++)
                {
                    if (lineRenderers[i] != null)
                    {
                        lineRenderers[i].enabled = false;
                    }
                }

                // An existing spawner is reused so that a rebuild does not stack a second one on
                // the same object.
                Zombie.ZombieSplitSpawner spawner = go.GetComponent<Zombie.ZombieSplitSpawner>();
                if (spawner == null)
                {
                    spawner = go.AddComponent<Zombie.ZombieSplitSpawner>();
                }
                // When the projectile hits, it spawns one object chosen from the resolved
                // blueprints, with no start delay and no cooldown.
                spawner.blueprints = bps.ToArray();
                spawner.numOfObjects = 1;
                spawner.startDelay = 0f;
                spawner.cd = 0f;
                spawner.triggerType = TriggerType.Hit;

                // The unit is recorded even when it has no gun to rewire below.
                PerUnitSplitProjectiles[projectileUnit] = objectName;

                // Units whose names contain "Spawner" keep their entry in the map, but no gun is
                // pointed at their projectile.
                if (!projectileUnit.Contains("Spawner"))
                {
                    // If the unit has no per-unit gun, GetHookGunFor returns the shared default
                    // gun, so this line would switch that shared gun's projectile. This is why
                    // BuildPerUnitHookGuns must fill PerUnitHookGuns first.
                    GameObject hookGun = GetHookGunFor(projectileUnit);
                    if (hookGun != null)
                    {
                        RangeWeapon rw = hookGun.GetComponent<RangeWeapon>();
                        if (rw != null)
                        {
                            rw.ObjectToSpawn = go;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("[ZombieFull] BuildSplitProjectiles failed for " + projectileUnit + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Returns the unit's own gun when PerUnitHookGuns maps it and the pool still holds it.
    /// Otherwise it returns the shared default gun, which can also be null. A null unit name goes
    /// straight to the default.
    /// </summary>
    private static GameObject GetHookGunFor(string unitName)
    {
        string perUnitName;
        if (unitName != null && PerUnitHookGuns.TryGetValue(unitName, out perUnitName))
        {
            GameObject perUnit = SLMA.UPool.MyPool.GetObject(perUnitName);
            if (perUnit != null)
            {
                // Binding here, when the gun is fetched, gives the deferred unit blueprint another
                // chance to attach once OwnBlueprints has been filled.
                BindPendingUnitToSpawn(perUnit);
                return perUnit;
            }
        }
        return SLMA.UPool.MyPool.GetObject("僵尸钩爪枪");
    }

    /// <summary>
    /// Attaches the blueprint named in PendingUnitToSpawn to the gun's RangeWeapon. The pending
    /// entry is removed only after a successful bind, so a blueprint that is still missing is tried
    /// again on the next call.
    /// </summary>
    private static void BindPendingUnitToSpawn(GameObject hookGun)
    {
        // When nothing is pending, the method returns before any component lookup, so most calls
        // cost almost nothing.
        if (hookGun == null || PendingUnitToSpawn.Count == 0)
        {
            return;
        }
        RangeWeapon rw = hookGun.GetComponent<RangeWeapon>();
        if (rw == null)
        {
            return;
        }
        string unitName;
        if (!PendingUnitToSpawn.TryGetValue(rw, out unitName))
        {
            return;
        }
        UnitBlueprint bp;
        // Only OwnBlueprints is searched here. The one profile that uses this, 2nd Evolution
        // Flying-Spitting-Cytokinesis, names its own unit.
        if (OwnBlueprints.TryGetValue(unitName, out bp) && bp != null)
        {
            rw.unitToSpawn = bp;
            PendingUnitToSpawn.Remove(rw);
        }
    }

    /// <summary>
    /// Builds one pooled thrown-potion weapon for each profile. Unlike the hook guns, every range
    /// field is written from the profile without any sentinel check, and the rest of the setup is
    /// then copied from basePotion.
    /// </summary>
    private static void BuildPerUnitPotions(GameObject basePotion)
    {
        PerUnitPotions.Clear();
        // The pool copy is built from the Throw_Potion prefab, while the projectile and the melee
        // and collision settings come from the basePotion argument.
        GameObject basePotionPrefab = (GameObject)SLMALoader.SDic["weapons"]["Throw_Potion"];
        Sprite basePotionIcon = LoadIcon("weapon_punch");

        var potionProfiles = new[]
        {
            new PotionProfile { UnitName = "Spitter Zombie", ObjectName = "僵尸药水瓶_喷吐", Id = 48970049,
                NumberOfObjects = 20, DelayPerSpawn = 0.05f, Spread = 50f, ProjectileSpeedSpread = 3f,
                MaxProjectilesPerFrame = 1, MaxRange = 5f, Charge = 0.9f, InternalCooldown = 30f },
            new PotionProfile { UnitName = "Mutated Jumping-Spitter Zombie", ObjectName = "僵尸药水瓶_变异跳喷", Id = 48970050,
                NumberOfObjects = 40, DelayPerSpawn = 0.05f, Spread = 50f, ProjectileSpeedSpread = 3f,
                MaxProjectilesPerFrame = 1, MaxRange = 5f, Charge = 0.9f, InternalCooldown = 30f },
            new PotionProfile { UnitName = "2nd Evolution Flying-Spitting-Cytokinesis Zombie", ObjectName = "僵尸药水瓶_二阶飞喷", Id = 48970051,
                NumberOfObjects = 40, DelayPerSpawn = 0.05f, Spread = 50f, ProjectileSpeedSpread = 3f,
                MaxProjectilesPerFrame = 1, MaxRange = 10f, Charge = 0.9f, InternalCooldown = 30f }
        };

        foreach (var p in potionProfiles)
        {
            try
            {
                GameObject potion = SLMA.UPool.MyPool.AddObject(p.ObjectName, basePotionPrefab, useImitation: true,
                    hide: HideFlags.DontSave, imitationIcon: basePotionIcon, imitationID: p.Id, isWeapon: true);
                SetZombieTag(potion);

                // If basePotion is null, this throws and the profile is skipped through the catch,
                // so that unit gets no potion entry.
                RangeWeapon baseRw = basePotion.GetComponent<RangeWeapon>();
                RangeWeapon rw = potion.GetComponent<RangeWeapon>();
                if (rw != null)
                {
                    // The offset and every field below are always written; the projectile is
                    // copied only when basePotion has a RangeWeapon.
                    if (baseRw != null) { rw.ObjectToSpawn = baseRw.ObjectToSpawn; }
                    rw.positionOffset = new Vector3(0f, 1f, 0f);
                    rw.numberOfObjects = p.NumberOfObjects;
                    rw.delayPerSpawn = p.DelayPerSpawn;
                    rw.spread = p.Spread;
                    rw.projectileSpeedSpread = p.ProjectileSpeedSpread;
                    rw.maxProjectilesPerFrane = p.MaxProjectilesPerFrame;
                    rw.maxRange = p.MaxRange;
                    rw.charge = p.Charge;
                    rw.internalCooldown = p.InternalCooldown;
                }

                // The scale becomes (0, 0, 0) and the model is hidden. CopyPotionSetup runs
                // afterwards and does not touch the RangeWeapon values set above.
                potion.transform.localScale = Vector3.Scale(potion.transform.localScale, Vector3.zero);
                HideWeaponModel(potion);
                CopyPotionSetup(basePotion, potion);

                // The potion is recorded only when all steps have succeeded.
                PerUnitPotions[p.UnitName] = p.ObjectName;
            }
            catch (Exception e)
            {
                Debug.LogWarning("[ZombieFull] BuildPerUnitPotions failed for " + p.ObjectName + ": " + e.Message);
            }
        }
    }

    /// <summary>
    /// Copies the effect, collision, melee, stick and hold settings from the source potion onto the
    /// target, and then turns off ShowProjectile on the target. Each group is copied only when both
    /// objects have that component. The effect component is the only one added to the target when
    /// missing.
    /// </summary>
    private static void CopyPotionSetup(GameObject sourcePotion, GameObject targetPotion)
    {
        if (sourcePotion == null || targetPotion == null)
        {
            return;
        }

        MeleeWeaponAddEffect sourceEffect = sourcePotion.GetComponent<MeleeWeaponAddEffect>();
        if (sourceEffect != null)
        {
            MeleeWeaponAddEffect targetEffect = targetPotion.GetComponent<MeleeWeaponAddEffect>();
            if (targetEffect == null)
            {
                targetEffect = targetPotion.AddComponent<MeleeWeaponAddEffect>();
            }
            // Only the effect prefab is carried over; no other field of MeleeWeaponAddEffect is
            // copied.
            targetEffect.EffectPrefab = sourceEffect.EffectPrefab;
        }

        CollisionWeapon sourceCollision = sourcePotion.GetComponent<CollisionWeapon>();
        CollisionWeapon targetCollision = targetPotion.GetComponent<CollisionWeapon>();
        if (sourceCollision != null && targetCollision != null)
        {
            targetCollision.ignoreTeamMates = sourceCollision.ignoreTeamMates;
            targetCollision.damage = sourceCollision.damage;
            targetCollision.onImpactForce = sourceCollision.onImpactForce;
            targetCollision.impactMultiplier = sourceCollision.impactMultiplier;
            targetCollision.cooldown = sourceCollision.cooldown;
            targetCollision.onlyCollideWithRigs = sourceCollision.onlyCollideWithRigs;
            targetCollision.minVelocity = sourceCollision.minVelocity;
            targetCollision.screenShakeMultiplier = sourceCollision.screenShakeMultiplier;
        }

        MeleeWeapon sourceMelee = sourcePotion.GetComponent<MeleeWeapon>();
        MeleeWeapon targetMelee = targetPotion.GetComponent<MeleeWeapon>();
        if (sourceMelee != null && targetMelee != null)
        {
            targetMelee.internalCooldown = sourceMelee.internalCooldown;
            // Here curveForce is replaced outright rather than multiplied, unlike the hook-gun
            // build.
            targetMelee.curveForce = sourceMelee.curveForce;
            targetMelee.canDealDamageOutSideOfSwing = sourceMelee.canDealDamageOutSideOfSwing;
        }

        MeleeWeaponStick sourceStick = sourcePotion.GetComponent<MeleeWeaponStick>();
        MeleeWeaponStick targetStick = targetPotion.GetComponent<MeleeWeaponStick>();
        if (sourceStick != null && targetStick != null)
        {
            targetStick.time = sourceStick.time;
        }

        Holdable sourceHoldable = sourcePotion.GetComponent<Holdable>();
        Holdable targetHoldable = targetPotion.GetComponent<Holdable>();
        // Both holdableData objects must exist, because the fields are copied into the target's
        // existing data object.
        if (sourceHoldable != null && targetHoldable != null
            && sourceHoldable.holdableData != null && targetHoldable.holdableData != null)
        {
            targetHoldable.holdableData.forwardRotation = sourceHoldable.holdableData.forwardRotation;
            targetHoldable.holdableData.relativePosition = sourceHoldable.holdableData.relativePosition;
            targetHoldable.holdableData.lookAtTargetWhenWithin = sourceHoldable.holdableData.lookAtTargetWhenWithin;
        }

        // Passing true includes inactive children, so every ShowProjectile under the target is
        // disabled.
        ShowProjectile[] showProjectiles = targetPotion.GetComponentsInChildren<ShowProjectile>(true);
        for (int i = 0; i < showProjectiles.Length; i++)
        {
            if (showProjectiles[i] != null)
            {
                showProjectiles[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Copies the blueprint's vocalRef into the soundRef field of the weapon's RangeWeapon. Nothing
    /// is written when vocalRef is null or empty or when the weapon has no RangeWeapon.
    /// </summary>
    private static void ApplyVocalSoundRef(UnitBlueprint blueprint, GameObject weapon)
    {
        if (blueprint == null || weapon == null)
        {
            return;
        }
        try
        {
            // vocalRef is read by name through SLMA.s.GetField. If the value is not a string, the
            // cast throws and the catch logs it.
            string vocal = (string)SLMA.s.GetField<UnitBlueprint>(blueprint, "vocalRef");
            if (!string.IsNullOrEmpty(vocal))
            {
                RangeWeapon bound = weapon.GetComponent<RangeWeapon>();
                if (bound != null)
                {
                    SLMA.s.SetField<RangeWeapon>(bound, "soundRef", vocal);
                }
            }
        }
        catch (Exception e)
        {
            // Failures are only logged, so a caller setting up several weapons carries on after
            // one of them fails.
            Debug.LogWarning("[ZombieFull] ApplyVocalSoundRef failed: " + e.Message);
        }
    }
}
