/*
 * Styles the projectiles fired by zombie units. ApplyUnitProjectileStyle looks up a per-name
 * UnitProjectileProfile and then calls, in order, the helpers that rescale the projectile, wire a
 * hit cloud and unit spawns through USpawner or ProjectileHit, adjust pull sticks, ropes, movement
 * and lifetime, and tint materials green. Shared state comes from elsewhere in UManager: the
 * TeamCloudTemplates cache, OwnBlueprints, and the ZombieRigAlias dictionary with its ordered key
 * list. The remaining helpers hide renderers, scale child meshes, add particle emitters, recolour
 * vertex-coloured meshes, and append an infection effect to ProjectileHit's private hitEffects
 * array by reflection.
 */
using System;
using System.Collections.Generic;
using HarmonyLib;
using UnityEngine;
using UnityEngine.Rendering;
using BepInEx;
using SLMA;
using SLMA.UPool;
using Landfall.TABS;
using Landfall.TABS.AI;
using Landfall.TABS.GameState;
using Unity.Entities;
using TFBGames;

public static partial class UManager
{
    /// <summary>
    /// Searches the object and all its children, inactive ones included, for a
    /// ProjectileHitAddEffect. It returns the first one found, or null when the object is null or
    /// none match, so the caller can reuse an existing effect instead of stacking a second one.
    /// </summary>
    private static ProjectileHitAddEffect FindHitAddEffect(GameObject go)
    {
        if (go == null) return null;
        ProjectileHitEffect[] effects = go.GetComponentsInChildren<ProjectileHitEffect>(true);
        if (effects == null || effects.Length == 0) return null;
        // ProjectileHitAddEffect is matched by a cast from the base ProjectileHitEffect list, so
        // components of other ProjectileHitEffect kinds are skipped.
        for (int i = 0; i < effects.Length; i++) { ProjectileHitAddEffect found = effects[i] as ProjectileHitAddEffect; if (found != null) return found; }
        return null;
    }
    /// <summary>
    /// Does nothing unless both arguments are non-null and the unit's resolved name passes
    /// IsZombieUnit. The order matters: the scale is set before any helper reads transforms, and
    /// the tint runs last so that it also covers anything the helpers added under the projectile.
    /// </summary>
    private static void ApplyUnitProjectileStyle(GameObject projectile, Unit unit)
    {
        if (projectile == null || unit == null) return;
        string name = GetAuthoritativeUnitName(unit);
        if (string.IsNullOrEmpty(name) || !IsZombieUnit(name)) return;
        UnitProjectileProfile profile = GetUnitProjectileProfile(name);
        // The code treats NaN as "not set". Scale replaces the local scale outright and ScaleMul
        // then multiplies on top. Spitter Zombie ends at (3, 0.1, 3), while ScaleMul 0 on the
        // Cytokinesis profiles collapses the projectile to zero size.
        if (profile.Scale.HasValue) projectile.transform.localScale = profile.Scale.Value;
        if (!float.IsNaN(profile.ScaleMul)) projectile.transform.localScale = Vector3.Scale(projectile.transform.localScale, new Vector3(profile.ScaleMul, profile.ScaleMul, profile.ScaleMul));
        if (profile.AddHitEffect)
        {
            // The existing hit-add effect is reused when present. Its prefab is always overwritten
            // with the zombification effect before registration.
            ProjectileHitAddEffect effect = FindHitAddEffect(projectile);
            if (effect == null) effect = projectile.AddComponent<ProjectileHitAddEffect>();
            effect.EffectPrefab = GetZombificationEffect();
            EnsureHitEffectRegistered(projectile, effect);
        }
        Team ownerTeam = (unit != null) ? unit.Team : Team.Red;
        ApplyProjectileHitCloud(projectile, profile, ownerTeam);
        ApplyProjectileSpawnUnit(projectile, profile);
        // The multipliers compound with whatever the stick already holds. A force of 10 with
        // PullForceMul 2 becomes 20, and each further call on the same projectile multiplies it
        // again.
        PullStick[] sticks = projectile.GetComponentsInChildren<PullStick>(true);
        for (int i = 0; i < sticks.Length; i++)
        {
            if (sticks[i] == null) continue;
            if (!float.IsNaN(profile.PullForceMul)) sticks[i].force *= profile.PullForceMul;
            if (!float.IsNaN(profile.PullForceAmountMul)) sticks[i].forceAmount *= profile.PullForceAmountMul;
        }
        // RopeSegments is a float so that NaN can mean "unset". It is truncated when assigned, so
        // 3f gives 3 segments and 10f gives 10.
        if (!float.IsNaN(profile.RopeSegments))
        {
            Rope[] ropes = projectile.GetComponentsInChildren<Rope>(true);
            for (int i = 0; i < ropes.Length; i++) if (ropes[i] != null) ropes[i].segments = (int)profile.RopeSegments;
        }
        ApplyProjectileTweaks(projectile, profile);
        // Each non-outline material slot gets its own new Material copy, so the shared asset used
        // by other projectiles keeps its colour. The array is written back only when something
        // changed, because sharedMaterials hands out an array that does not feed back into the
        // renderer until it is reassigned.
        Renderer[] renderers = projectile.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer r = renderers[i];
            if (r == null) continue;
            Material[] mats = r.sharedMaterials;
            if (mats == null || mats.Length == 0) continue;
            bool changed = false;
            for (int m = 0; m < mats.Length; m++)
            {
                Material src = mats[m];
                if (src == null || IsOutlineMaterial(src)) continue;
                Material tinted = new Material(src);
                STools.SafeSetColor(tinted, ZombieHookGreen);
                // _Color is set explicitly as well, for shaders that expose that property.
                if (tinted.HasProperty("_Color")) tinted.SetColor("_Color", ZombieHookGreen);
                mats[m] = tinted;
                changed = true;
            }
            if (changed) r.sharedMaterials = mats;
        }
    }
    /// <summary>
    /// Disables every renderer under the weapon, including particle, trail and line renderers,
    /// unlike HideMeshRenderers. GameObjects stay active, so colliders and scripts keep running.
    /// </summary>
    private static void HideWeaponModel(GameObject weapon)
    {
        if (weapon == null) return;
        Renderer[] renderers = weapon.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++) if (renderers[i] != null) renderers[i].enabled = false;
    }
    /// <summary>
    /// Matches names exactly, and the first match returns. Any name not listed gets a default
    /// profile with AddHitEffect forced false. For example, "2nd Evolution Flying-Shouting-Seeker
    /// Zombie" gets a hit cloud spawned ten times through USpawner, triple pull force and a
    /// 10-segment rope.
    /// </summary>
    private static UnitProjectileProfile GetUnitProjectileProfile(string unitName)
    {
        UnitProjectileProfile p = new UnitProjectileProfile();
        // An empty name returns the untouched default profile, without the AddHitEffect = false
        // that the fall-through case applies.
        if (string.IsNullOrEmpty(unitName)) return p;
        if (unitName == "Seeker Zombie")
        {
            p.HitCloud = "TouchandInfect"; p.PullForceMul = 2f; p.PullForceAmountMul = 2f; p.RopeSegments = 3f; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "Mutated Flying-Seeker Zombie")
        {
            p.HitCloud = "TouchandInfect"; p.PullForceMul = 2f; p.PullForceAmountMul = 2f; p.RopeSegments = 3f; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "2nd Evolution Flying-Shouting-Seeker Zombie")
        {
            p.HitCloud = "TouchandInfect"; p.CloudViaUSpawner = true; p.CloudNum = 10; p.PullForceMul = 3f; p.PullForceAmountMul = 3f; p.RopeSegments = 10f; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "Mutated Giant-Seeker Zombie")
        {
            p.Scale = new Vector3(5f, 5f, 1f); p.HitCloud = "Spitter Spit"; p.PullForceMul = 2f; p.PullForceAmountMul = 2f; p.RopeSegments = 5f; p.RemoveAfter = 10f; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "Exploding Host Zombie")
        {
            // The host profile flattens the projectile into a 10 by 10 disc, keeps it alive on
            // impact, spawns one Exploding Zombie, doubles gravity and removes it after 5 s, using
            // the root's own RemoveAfterSeconds.
            p.Scale = new Vector3(10f, 0.1f, 10f); p.HitCloud = "Cytokinesis"; p.SpawnUnit = "Exploding Zombie"; p.SpawnUnitNum = 1; p.KeepAliveOnHit = true; p.GravityMul = 2f; p.RemoveAfter = 5f; p.RemoveAfterRootOnly = true; p.AddHitEffect = false;
            return p;
        }
        if (unitName == "2nd Evolution Flying-Exploding-Charging Host Zombie")
        {
            p.Scale = new Vector3(10f, 0.1f, 10f); p.HitCloud = "Cytokinesis"; p.SpawnUnit = "Exploding Zombie"; p.SpawnUnitNum = 1; p.KeepAliveOnHit = true; p.GravityMul = 2f; p.RemoveAfter = 5f; p.RemoveAfterRootOnly = true; p.AddHitEffect = false;
            return p;
        }
        if (unitName == "Spitter Zombie")
        {
            p.Scale = new Vector3(3f, 0.1f, 3f); p.HitCloud = "Spitter Spit"; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "Mutated Jumping-Spitter Zombie")
        {
            p.Scale = new Vector3(3f, 0.1f, 3f); p.HitCloud = "Spitter Spit"; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "2nd Evolution Flying-Spitting-Cytokinesis Zombie")
        {
            p.ScaleMul = 0.5f; p.HitCloud = "Spitter Spit"; p.DisableProjectileRotate = true; p.RotationFollowVelocity = true; p.ZeroVelocityPrediction = true;
            return p;
        }
        if (unitName == "Cytokinesis Zombie")
        {
            // ScaleMul 0 makes the projectile invisible. On impact it emits one cloud through
            // USpawner and spawns a copy of the same unit, so cloud and unit share one USpawner.
            p.ScaleMul = 0f; p.HitCloud = "Cytokinesis"; p.CloudViaUSpawner = true; p.CloudNum = 1; p.SpawnUnit = "Cytokinesis Zombie"; p.SpawnUnitNum = 1;
            return p;
        }
        if (unitName == "Mutated Flying-Cytokinesis Zombie")
        {
            p.ScaleMul = 0f; p.HitCloud = "Cytokinesis"; p.CloudViaUSpawner = true; p.CloudNum = 1; p.SpawnUnit = "Mutated Flying-Cytokinesis Zombie"; p.SpawnUnitNum = 1;
            return p;
        }
        p.AddHitEffect = false;
        return p;
    }
    /// <summary>
    /// Needs a ProjectileHit on the root even in the spawner route and returns with a warning
    /// without one. The spawner route adds USpawner and TeamHolder, swaps in a team-tagged cloud
    /// template and fires CloudNum clouds on impact with no delay or cooldown. The other route
    /// replaces ProjectileHit.objectsToSpawn with this single cloud, dropping any earlier entries.
    /// Exceptions are logged, not thrown.
    /// </summary>
    private static void ApplyProjectileHitCloud(GameObject projectile, UnitProjectileProfile profile, Team ownerTeam)
    {
        if (profile == null || string.IsNullOrEmpty(profile.HitCloud)) return;
        try
        {
            // The cloud prefab is looked up in MyPool by the profile's string name, and a missing
            // entry only logs a warning.
            GameObject cloud = MyPool.GetObject(profile.HitCloud);
            if (cloud == null) { Debug.LogWarning("[ZombieFull] hook cloud missing: " + profile.HitCloud); return; }
            ProjectileHit hit = projectile.GetComponent<ProjectileHit>();
            if (hit == null) { Debug.LogWarning("[ZombieFull] hook hit missing on " + projectile.name); return; }
            if (profile.CloudViaUSpawner)
            {
                USpawner spawner = projectile.GetComponent<USpawner>();
                if (spawner == null) spawner = projectile.AddComponent<USpawner>();
                if (projectile.GetComponent<TeamHolder>() == null) projectile.AddComponent<TeamHolder>();
                // The pooled cloud is replaced by a cached copy whose TeamHolder carries the
                // owner's team.
                cloud = MakeTeamCarryingCloud(cloud, ownerTeam);
                spawner.objectsToSpawn = new GameObject[] { cloud };
                SetUSpawnerField(spawner, "o_numOfObjects", profile.CloudNum);
                SetUSpawnerField(spawner, "o_startDelay", 0f);
                SetUSpawnerField(spawner, "o_cd", 0f);
                spawner.o_triggerType = USpawner.TriggerType.Impact;
            }
            else
            {
                hit.objectsToSpawn = new ObjectToSpawn[] { new ObjectToSpawn() { objectToSpawn = cloud } };
            }
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] hook cloud failed: " + e.Message); }
    }
    /// <summary>
    /// Builds the cache key from the cloud name and the team's integer value: cloud "Cytokinesis"
    /// with team value 1 gives "Cytokinesis#1". A cached template that Unity has destroyed compares
    /// equal to null and is rebuilt. On failure the original team-less cloud is returned, so
    /// callers always get something spawnable.
    /// </summary>
    private static GameObject MakeTeamCarryingCloud(GameObject cloud, Team team)
    {
        if (cloud == null) return cloud;
        string key = cloud.name + "#" + ((int)team).ToString();
        GameObject cached;
        if (TeamCloudTemplates.TryGetValue(key, out cached) && cached != null) return cached;
        try
        {
            Transform parent = MyPool.Pooler ? MyPool.Pooler.transform : null;
            // With a parent, instantiateInWorldSpace is false, so the copy keeps the prefab's
            // local transform values under the pooler; without a pooler it goes to the scene root.
            GameObject inst = parent != null ? UnityEngine.Object.Instantiate<GameObject>(cloud, parent, false) : UnityEngine.Object.Instantiate<GameObject>(cloud);
            inst.name = cloud.name + "_team" + ((int)team).ToString();
            TeamHolder holder = inst.GetComponent<TeamHolder>();
            if (holder == null) holder = inst.AddComponent<TeamHolder>();
            holder.team = team;
            TeamCloudTemplates[key] = inst;
            return inst;
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] cloud team template failed: " + e.Message); return cloud; }
    }
    /// <summary>
    /// Skips projectiles that already carry a ZombieSplitSpawner. It resolves the blueprint from
    /// OwnBlueprints by name and makes sure USpawner, TeamHolder and a TFBGames.Projectile exist.
    /// The u_ fields mirror the o_ fields used for clouds, so one USpawner can carry both clouds
    /// and units.
    /// </summary>
    private static void ApplyProjectileSpawnUnit(GameObject projectile, UnitProjectileProfile profile)
    {
        if (profile == null || string.IsNullOrEmpty(profile.SpawnUnit)) return;
        if (projectile.GetComponent<Zombie.ZombieSplitSpawner>() != null) return;
        try
        {
            UnitBlueprint bp; OwnBlueprints.TryGetValue(profile.SpawnUnit, out bp);
            if (bp == null) { Debug.LogWarning("[ZombieFull] hook spawn blueprint missing: " + profile.SpawnUnit); return; }
            USpawner uSpawner = projectile.GetComponent<USpawner>();
            if (uSpawner == null) uSpawner = projectile.AddComponent<USpawner>();
            if (projectile.GetComponent<TeamHolder>() == null) projectile.AddComponent<TeamHolder>();
            EnsureProjectileComponent(projectile, "spawnUnit");
            uSpawner.unitsToSpawn = new UnitBlueprint[] { bp };
            SetUSpawnerField(uSpawner, "u_numOfObjects", profile.SpawnUnitNum);
            SetUSpawnerField(uSpawner, "u_startDelay", 0f);
            SetUSpawnerField(uSpawner, "u_cd", 0f);
            uSpawner.u_triggerType = USpawner.TriggerType.Impact;
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] hook spawn unit failed: " + e.Message); }
    }
    /// <summary>
    /// Each flag is applied on its own. GetComponentInChildren checks the root and active children
    /// only and returns just the first match, so a second MoveTransform or Compensation further
    /// down is not changed.
    /// </summary>
    private static void ApplyProjectileTweaks(GameObject projectile, UnitProjectileProfile profile)
    {
        if (profile == null) return;
        try
        {
            if (profile.DisableProjectileRotate)
            {
                ProjectileRotate rot = projectile.GetComponentInChildren<ProjectileRotate>();
                if (rot != null) rot.enabled = false;
            }
            if (profile.RotationFollowVelocity)
            {
                MoveTransform move = projectile.GetComponentInChildren<MoveTransform>();
                if (move != null) move.rotationFollowVelocity = true;
            }
            if (profile.ZeroVelocityPrediction)
            {
                Compensation comp = projectile.GetComponentInChildren<Compensation>();
                if (comp != null) comp.velocityPrediction = 0f;
            }
            if (!float.IsNaN(profile.GravityMul))
            {
                MoveTransform move = projectile.GetComponentInChildren<MoveTransform>();
                // Gravity is multiplied rather than set, so a gravity of 1 with GravityMul 2
                // becomes 2, and a repeated call doubles it again.
                if (move != null) move.gravity *= profile.GravityMul;
            }
            if (!float.IsNaN(profile.RemoveAfter))
            {
                // RemoveAfterRootOnly prefers the root's own timer so that a child's timer does
                // not remove only part of the projectile. If the root has none, it logs a warning
                // and falls back to the first one among the children.
                RemoveAfterSeconds rem = profile.RemoveAfterRootOnly ? projectile.GetComponent<RemoveAfterSeconds>() : projectile.GetComponentInChildren<RemoveAfterSeconds>();
                if (rem == null && profile.RemoveAfterRootOnly) { Debug.LogWarning("[ZombieFull] root RemoveAfterSeconds missing on hook projectile, fallback to children"); rem = projectile.GetComponentInChildren<RemoveAfterSeconds>(); }
                if (rem != null) ApplyRemoveAfterSeconds(rem, profile.RemoveAfter, projectile);
            }
            if (profile.KeepAliveOnHit)
            {
                ProjectileHit hit = projectile.GetComponent<ProjectileHit>();
                // Turning off destroyOnHit lets the projectile outlive its impact, so the host
                // disc stays until its removal timer runs out.
                if (hit != null) hit.destroyOnHit = false;
            }
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] hook tweaks failed: " + e.Message); }
    }
    /// <summary>
    /// Reads the private fields counter, extraRandom, shrink and defaultSize by reflection and
    /// skips any that are not found. It sets seconds and restarts counter at seconds plus a random
    /// extra in [0, extraRandom]: seconds 5 with extraRandom 1 gives a counter between 5 and 6.
    /// Failures are logged.
    /// </summary>
    private static void ApplyRemoveAfterSeconds(RemoveAfterSeconds comp, float seconds, GameObject projRoot)
    {
        if (comp == null) return;
        try
        {
            System.Reflection.FieldInfo counterField = typeof(RemoveAfterSeconds).GetField("counter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            System.Reflection.FieldInfo extraRandomField = typeof(RemoveAfterSeconds).GetField("extraRandom", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            System.Reflection.FieldInfo shrinkField = typeof(RemoveAfterSeconds).GetField("shrink", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
            System.Reflection.FieldInfo defaultSizeField = typeof(RemoveAfterSeconds).GetField("defaultSize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            float extra = 0f;
            if (extraRandomField != null) extra = (float)extraRandomField.GetValue(comp);
            bool shrink = false;
            if (shrinkField != null) shrink = (bool)shrinkField.GetValue(comp);
            float defaultSize = float.NaN;
            if (defaultSizeField != null) defaultSize = (float)defaultSizeField.GetValue(comp);
            comp.seconds = seconds;
            float delay = seconds + UnityEngine.Random.Range(0f, extra);
            if (counterField != null) counterField.SetValue(comp, delay);
            // When shrink is on, defaultSize is reset to the component's current absolute x scale.
            // If that is near zero (for example under a ScaleMul 0 projectile), the root's x scale
            // is used instead. If both are at or below 0.0001, shrinking is switched off so it
            // does not animate from zero.
            if (defaultSizeField != null && shrink)
            {
                float s = Mathf.Abs(comp.transform.localScale.x);
                if (s <= 0.0001f && projRoot != null) s = Mathf.Abs(projRoot.transform.localScale.x);
                if (s > 0.0001f) defaultSizeField.SetValue(comp, s);
                else if (shrinkField != null) { shrinkField.SetValue(comp, false); shrink = false; }
            }
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] ApplyRemoveAfterSeconds failed: " + e.Message); }
    }
    /// <summary>
    /// Disables only MeshRenderer and SkinnedMeshRenderer components, leaving particles, trails and
    /// lines visible.
    /// </summary>
    private static void HideMeshRenderers(GameObject root)
    {
        if (root == null) return;
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] == null) continue;
            if (renderers[i] is MeshRenderer || renderers[i] is SkinnedMeshRenderer) renderers[i].enabled = false;
        }
    }
    /// <summary>
    /// Multiplies the local scale of every descendant except the root and any transform that holds
    /// a particle, trail or line renderer. Scales nest, so with a scale of 2 a grandchild whose
    /// parent was also scaled ends up 4 times larger in world space.
    /// </summary>
    private static void ScaleMeshOnly(GameObject root, Vector3 scale)
    {
        if (root == null) return;
        Transform[] all = root.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < all.Length; i++)
        {
            Transform t = all[i];
            if (t == null || t == root.transform) continue;
            if (t.GetComponent<ParticleSystemRenderer>() != null) continue;
            if (t.GetComponent<TrailRenderer>() != null) continue;
            if (t.GetComponent<LineRenderer>() != null) continue;
            t.localScale = Vector3.Scale(t.localScale, scale);
        }
    }
    /// <summary>
    /// Sorts the alias keys by length, longest first, so that ResolveRigName's substring search
    /// tries a 12-character key before a 6-character one it may contain. The order of keys with
    /// equal length is not specified, because Array.Sort is not stable.
    /// </summary>
    private static string[] BuildAliasOrder()
    {
        string[] keys = new string[ZombieRigAlias.Count];
        ZombieRigAlias.Keys.CopyTo(keys, 0);
        Array.Sort(keys, delegate(string a, string b) { return b.Length.CompareTo(a.Length); });
        return keys;
    }
    /// <summary>
    /// Null or empty names come back unchanged. An exact alias match wins. Otherwise the first key
    /// in ZombieRigAliasOrder found anywhere in the name, ignoring case, supplies the rig. With no
    /// match the name itself is returned.
    /// </summary>
    private static string ResolveRigName(string unitName)
    {
        if (string.IsNullOrEmpty(unitName)) return unitName;
        string direct;
        if (ZombieRigAlias.TryGetValue(unitName, out direct)) return direct;
        for (int i = 0; i < ZombieRigAliasOrder.Length; i++)
        {
            if (unitName.IndexOf(ZombieRigAliasOrder[i], StringComparison.OrdinalIgnoreCase) >= 0)
                return ZombieRigAlias[ZombieRigAliasOrder[i]];
        }
        return unitName;
    }
    /// <summary>
    /// Adds a child "ZombieParticles" emitter that is stopped and cleared, configured, and only
    /// then played. Size is clamped up to at least 0.8 and speed down to at most 8, so a size of
    /// 0.3 becomes 0.8 and a speed of 12 becomes 8. World simulation space leaves particles behind
    /// a moving target. Any exception is logged.
    /// </summary>
    private static void AddZombieParticles(GameObject target, Color color, float size, float speed)
    {
        if (target == null) return;
        try
        {
            GameObject go = new GameObject("ZombieParticles");
            go.transform.SetParent(target.transform, false);
            ParticleSystem ps = go.AddComponent<ParticleSystem>();
            ps.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            ParticleSystem.MainModule main = ps.main;
            main.startColor = color;
            main.startSize = Mathf.Max(size, 0.8f);
            main.startSpeed = Mathf.Min(speed, 8f);
            main.startLifetime = 0.6f;
            main.loop = true;
            main.playOnAwake = true;
            main.simulationSpace = ParticleSystemSimulationSpace.World;
            main.maxParticles = 200;
            ParticleSystem.EmissionModule emit = ps.emission;
            emit.rateOverTime = 120f;
            ParticleSystem.ShapeModule shape = ps.shape;
            shape.shapeType = ParticleSystemShapeType.Sphere;
            shape.radius = 0.2f;
            ParticleSystem.ColorOverLifetimeModule col = ps.colorOverLifetime;
            col.enabled = false;
            ParticleSystem.SizeOverLifetimeModule sol = ps.sizeOverLifetime;
            sol.enabled = true;
            // Each particle shrinks over its 0.6 s life from full size to 15 % along an
            // ease-in-out curve.
            sol.size = new ParticleSystem.MinMaxCurve(1f, AnimationCurve.EaseInOut(0f, 1f, 1f, 0.15f));
            ParticleSystemRenderer renderer = go.GetComponent<ParticleSystemRenderer>();
            if (renderer != null)
            {
                // The shaders are tried in order until one is found. If none exists, the renderer
                // is disabled but the system still plays invisibly.
                Shader shader = Shader.Find("Sprites/Default");
                if (shader == null) shader = Shader.Find("Particles/Standard Unlit");
                if (shader == null) shader = Shader.Find("Legacy Shaders/Particles/Alpha Blended Premultiply");
                if (shader == null) shader = Shader.Find("Mobile/Particles/Additive");
                if (shader != null)
                {
                    renderer.material = new Material(shader);
                    // Reading renderer.material gives this renderer its own instance, so the
                    // colour does not leak to other particle systems.
                    if (renderer.material != null) STools.SafeSetColor(renderer.material, color);
                }
                else
                {
                    renderer.enabled = false;
                    Debug.LogWarning("[ZombieFull] no usable particle shader; particles disabled");
                }
            }
            ps.Play();
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] AddZombieParticles failed: " + e.Message); }
    }
    /// <summary>
    /// Works like the projectile tint but also sets _BaseColor, for shaders that expose that
    /// property. Outline materials keep their colour, and each tinted slot is a fresh Material
    /// copy.
    /// </summary>
    private static void TintZombieGreen(GameObject root, Color green)
    {
        if (root == null) return;
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer r = renderers[i];
            if (r == null) continue;
            Material[] mats = r.sharedMaterials;
            if (mats == null || mats.Length == 0) continue;
            bool changed = false;
            for (int m = 0; m < mats.Length; m++)
            {
                Material src = mats[m];
                if (src == null) continue;
                if (IsOutlineMaterial(src)) continue;
                Material tinted = new Material(src);
                STools.SafeSetColor(tinted, green);
                if (tinted.HasProperty("_Color")) tinted.SetColor("_Color", green);
                if (tinted.HasProperty("_BaseColor")) tinted.SetColor("_BaseColor", green);
                mats[m] = tinted;
                changed = true;
            }
            if (changed) r.sharedMaterials = mats;
        }
    }
    /// <summary>
    /// Affects only meshes that carry vertex colours. Each such mesh is cloned, its RGB is replaced
    /// by the given colour with the original alpha kept, and the clone is assigned to this renderer
    /// alone. With green (0.1, 0.8, 0.1), a vertex (0.2, 0.4, 0.6, 0.5) becomes (0.1, 0.8, 0.1,
    /// 0.5). Each call clones again and appends "_ZombieGreen" to the name.
    /// </summary>
    private static void TintVertexColoredMesh(GameObject root, Color green)
    {
        if (root == null) return;
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer r = renderers[i];
            if (r == null) continue;
            Mesh mesh = null;
            SkinnedMeshRenderer smr = r as SkinnedMeshRenderer;
            MeshRenderer mr = r as MeshRenderer;
            if (smr != null) mesh = smr.sharedMesh;
            else if (mr != null) { MeshFilter mf = mr.GetComponent<MeshFilter>(); if (mf != null) mesh = mf.sharedMesh; }
            if (mesh == null) continue;
            Color[] vc = mesh.colors;
            if (vc == null || vc.Length == 0) continue;
            // The shared mesh is cloned rather than edited, so other units using the same asset
            // keep their colours.
            Mesh copy = UnityEngine.Object.Instantiate<Mesh>(mesh);
            copy.name = mesh.name + "_ZombieGreen";
            Color[] arr = copy.colors;
            for (int k = 0; k < arr.Length; k++)
            {
                arr[k] = new Color(green.r, green.g, green.b, arr[k].a);
            }
            copy.colors = arr;
            if (smr != null) smr.sharedMesh = copy;
            else { MeshFilter mf2 = mr.GetComponent<MeshFilter>(); if (mf2 != null) mf2.sharedMesh = copy; }
        }
    }
    /// <summary>
    /// Adds a TFBGames.Projectile when the object has none. The tag string only labels the log
    /// messages, and failures are logged.
    /// </summary>
    private static void EnsureProjectileComponent(GameObject proj, string tag)
    {
        if (proj == null) return;
        try
        {
            if (proj.GetComponent<TFBGames.Projectile>() == null)
            {
                proj.AddComponent<TFBGames.Projectile>();
                Debug.Log("[ZombieFull] added missing Projectile component to " + tag);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] EnsureProjectileComponent(" + tag + ") failed: " + e.Message);
        }
    }
    /// <summary>
    /// Adds or reuses a ZombieInfectionEffect, sets its effect prefab and attacker team, then
    /// appends it to ProjectileHit's private hitEffects array unless the same instance is already
    /// there. With two existing effects, a three-element array is written with the infection last.
    /// Without a ProjectileHit, the component is configured but never wired in.
    /// </summary>
    private static void AddInfectionOnHit(GameObject projectile)
    {
        if (projectile == null) return;
        Zombie.ZombieInfectionEffect eff = projectile.GetComponent<Zombie.ZombieInfectionEffect>();
        if (eff == null) eff = projectile.AddComponent<Zombie.ZombieInfectionEffect>();
        eff.infectionEffect = GetZombificationEffect();
        eff.attackerTeam = GetProjectileAttackerTeam(projectile);
        ProjectileHit hit = projectile.GetComponent<ProjectileHit>();
        if (hit == null) return;
        try
        {
            // hitEffects is read and written through the SLMA reflection helpers. A fresh array is
            // built instead of growing the existing one, because arrays have a fixed length.
            ProjectileHitEffect[] current = (ProjectileHitEffect[])SLMA.s.GetField<ProjectileHit>(hit, "hitEffects");
            bool already = false;
            if (current != null) for (int i = 0; i < current.Length; i++) if (ReferenceEquals(current[i], eff)) { already = true; break; }
            if (already) return;
            ProjectileHitEffect[] arr = new ProjectileHitEffect[(current == null ? 0 : current.Length) + 1];
            if (current != null) for (int i = 0; i < current.Length; i++) arr[i] = current[i];
            arr[arr.Length - 1] = eff;
            SLMA.s.SetField<ProjectileHit>(hit, "hitEffects", arr);
        }
        catch (Exception e) { Debug.LogWarning("[ZombieFull] wire hitEffects failed: " + e.Message); }
    }
}
