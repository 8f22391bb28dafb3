/*
 * Builds the pooled base objects for the zombie and demon units, and fits spawned units to their
 * entries in the rig, balance and type tables. MakeZombieBase and MakeDemonBase clone a base from
 * SLMALoader.SDic["bases"] into the SLMA pool. MakeZombieBase tints the clone and, when a unit
 * name is given, adds the Zombie components. At spawn, ApplyRigScalesFor resolves a name and looks
 * it up in either the demon table or the zombie tables. It then sets rig scales, fall and type
 * flags, Balance values and depenetration caps, and adds a ZombieRigApplied marker so later calls
 * return early. TryGetSkinnedFactors repeats the scale lookup without touching the unit, and
 * GetZombificationEffect caches one shared effect lookup.
 */
using System;
using System.Collections.Generic;
using BepInEx;
using HarmonyLib;
using Landfall.TABS;
using SLMA;
using UnityEngine;
using System.Collections;
using Zombie;

public static partial class UManager
{
    /// <summary>
    /// Clones the "Humanoid" base under the pool name "DemonBase". If the clone throws or comes
    /// back null, it returns the pooled "Zombie" object instead, so callers get a demon base only
    /// when the clone succeeds.
    /// </summary>
    private static UnityEngine.GameObject MakeDemonBase()
    {
        UnityEngine.GameObject demonBase = null;
        try
        {
            demonBase = SLMA.UPool.MyPool.AddObject("DemonBase", SLMALoader.SDic["bases"]["Humanoid"] as UnityEngine.GameObject, true, UnityEngine.HideFlags.DontSave, null, 0, false);
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] MakeDemonBase clone failed: " + ex.Message);
        }

        if (demonBase == null)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] MakeDemonBase fallback -> Zombie base");
            return SLMA.UPool.MyPool.GetObject("Zombie");
        }

        try
        {
            // Each TeamColor gets its own copies of its red and blue materials. TryApplyDemonRigs
            // later recolours the TeamColor materials it finds, and the copies keep that tint off
            // the materials the source base shares. A failure here is only logged, and the clone
            // is still returned.
            Landfall.TABS.TeamColor[] teamColors = demonBase.GetComponentsInChildren<Landfall.TABS.TeamColor>(true);
            for (int ti = 0; ti < teamColors.Length; ti++)
            {
                Landfall.TABS.TeamColor tc = teamColors[ti];
                if (tc == null) continue;
                if (tc.redMaterial != null)
                    tc.redMaterial = new UnityEngine.Material(tc.redMaterial);
                if (tc.blueMaterial != null)
                    tc.blueMaterial = new UnityEngine.Material(tc.blueMaterial);
            }
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] MakeDemonBase TeamColor prep failed: " + ex.Message);
        }

        return demonBase;
    }
    /// <summary>
    /// Shorthand for the three-argument overload with no unit name: the clone is tinted, but no
    /// Zombie components are added.
    /// </summary>
    private static UnityEngine.GameObject MakeZombieBase(string objectName, string baseKey)
    {
        return MakeZombieBase(objectName, baseKey, null);
    }
    /// <summary>
    /// Clones the base stored under baseKey into the pool as objectName and gives it its own tinted
    /// material copies. An unknown baseKey is not caught here, and a null clone returns null before
    /// any tinting.
    /// </summary>
    private static UnityEngine.GameObject MakeZombieBase(string objectName, string baseKey, string unitName)
    {
        UnityEngine.GameObject zombieBase = SLMA.UPool.MyPool.AddObject(
            objectName,
            SLMALoader.SDic["bases"][baseKey] as UnityEngine.GameObject,
            true,
            UnityEngine.HideFlags.DontSave,
            null, 0, false);
        if (zombieBase == null) return null;
        UnityEngine.Color greenColor = new UnityEngine.Color32(120, 170, 50, 255);
        UnityEngine.Renderer[] renderers = zombieBase.GetComponentsInChildren<UnityEngine.Renderer>(true);
        foreach (UnityEngine.Renderer r in renderers)
        {
            if (r == null) continue;
            // Trail, line and particle renderers keep their materials, so effects are not tinted.
            if (r.GetComponent<UnityEngine.TrailRenderer>() != null) continue;
            if (r.GetComponent<UnityEngine.LineRenderer>() != null) continue;
            if (r.GetComponent<UnityEngine.ParticleSystemRenderer>() != null) continue;
            UnityEngine.Material[] mats = r.sharedMaterials;
            if (mats == null || mats.Length == 0) continue;
            bool changed = false;
            for (int mi = 0; mi < mats.Length; mi++)
            {
                UnityEngine.Material src = mats[mi];
                if (src == null) continue;
                // Outline materials are skipped by IsOutlineMaterial and stay shared, uncopied and
                // untinted in their slots.
                if (IsOutlineMaterial(src)) continue;
                // Each material is copied before tinting, so the source asset stays unchanged. The
                // colour is set through SafeSetColor and also directly on _Color and _BaseColor
                // when the shader has them, which covers shaders that use either name.
                UnityEngine.Material m = new UnityEngine.Material(src);
                STools.SafeSetColor(m, greenColor);
                if (m.HasProperty("_Color")) m.SetColor("_Color", greenColor);
                if (m.HasProperty("_BaseColor")) m.SetColor("_BaseColor", greenColor);
                mats[mi] = m;
                changed = true;
            }
            // The array is written back only if a slot was replaced, because reading
            // sharedMaterials gives a separate array that the renderer does not see.
            if (changed) r.sharedMaterials = mats;
            Landfall.TABS.TeamColor teamColor = r.GetComponent<Landfall.TABS.TeamColor>();
            if (teamColor == null) teamColor = r.gameObject.AddComponent<Landfall.TABS.TeamColor>();
            // Both team slots point to the same first-slot material, so the tinted look does not
            // change with team. Every renderer that gets here receives a TeamColor, because an
            // empty material array was skipped earlier.
            if (mats.Length > 0) { teamColor.redMaterial = mats[0]; teamColor.blueMaterial = mats[0]; teamColor.materialID = 0; }
        }
        // With a unit name, the root gets a ZombieIdentity holding that name. It also gets each of
        // the five Zombie behaviour components, each added only if missing, so calling this again
        // on the same object does not add duplicates.
        if (!string.IsNullOrEmpty(unitName))
        {
            Zombie.ZombieIdentity ident = zombieBase.GetComponent<Zombie.ZombieIdentity>();
            if (ident == null) ident = zombieBase.AddComponent<Zombie.ZombieIdentity>();
            ident.unitName = unitName;
            if (zombieBase.GetComponent<Zombie.ZombieRigScaler>() == null)
                zombieBase.AddComponent<Zombie.ZombieRigScaler>();
            if (zombieBase.GetComponent<Zombie.ZombieVoiceOverride>() == null)
                zombieBase.AddComponent<Zombie.ZombieVoiceOverride>();
            if (zombieBase.GetComponent<Zombie.ZombieSpawnBehavior>() == null)
                zombieBase.AddComponent<Zombie.ZombieSpawnBehavior>();
            if (zombieBase.GetComponent<Zombie.ZombieSkinnedShaper>() == null)
                zombieBase.AddComponent<Zombie.ZombieSkinnedShaper>();
            if (zombieBase.GetComponent<Zombie.ZombieCombatMoveTuning>() == null)
                zombieBase.AddComponent<Zombie.ZombieCombatMoveTuning>();
        }
        return zombieBase;
    }
    /// <summary>
    /// Returns the blueprint entity name first, then the unit's own entity name, then null.
    /// Exceptions from either lookup are swallowed and the next source is tried. Unlike
    /// GetUnitName, it never falls back to the GameObject name.
    /// </summary>
    public static string GetAuthoritativeUnitName(Landfall.TABS.Unit unit)
    {
        if (unit == null) return null;
        try
        {
            Landfall.TABS.UnitBlueprint bp = unit.unitBlueprint;
            if (bp != null && bp.Entity != null && !string.IsNullOrEmpty(bp.Entity.Name))
            {
                return bp.Entity.Name;
            }
        }
        catch (System.Exception) { }
        try
        {
            if (unit.Entity != null && !string.IsNullOrEmpty(unit.Entity.Name))
            {
                return unit.Entity.Name;
            }
        }
        catch (System.Exception) { }
        return null;
    }
    /// <summary>
    /// Uses the same two entity-name sources as GetAuthoritativeUnitName, then falls back to
    /// cleaning up the GameObject name.
    /// </summary>
    public static string GetUnitName(Landfall.TABS.Unit unit)
    {
        if (unit == null) return null;
        try
        {
            Landfall.TABS.UnitBlueprint bp = unit.unitBlueprint;
            if (bp != null && bp.Entity != null && !string.IsNullOrEmpty(bp.Entity.Name))
            {
                return bp.Entity.Name;
            }
        }
        catch (System.Exception) { }

        try
        {
            if (unit.Entity != null && !string.IsNullOrEmpty(unit.Entity.Name))
            {
                return unit.Entity.Name;
            }
        }
        catch (System.Exception) { }

        string raw = unit.name;
        if (string.IsNullOrEmpty(raw)) return null;
        // Drops everything up to and including the first colon, then a trailing "(Clone)". For
        // example, "Team:Ghoul(Clone)" becomes "Ghoul", and "A:B:C" becomes "B:C".
        int colon = raw.IndexOf(':');
        if (colon >= 0) raw = raw.Substring(colon + 1);
        if (raw.EndsWith("(Clone)", System.StringComparison.Ordinal))
            raw = raw.Substring(0, raw.Length - "(Clone)".Length);
        return raw;
    }
    /// <summary>
    /// Returns true at once when the ZombieRigApplied marker is already on the object, so repeat
    /// calls do not stack multipliers. Otherwise the name comes from GetAuthoritativeUnitName.
    /// </summary>
    public static bool ApplyRigScalesFor(Landfall.TABS.Unit unit)
    {
        if (unit == null) return false;
        UnityEngine.GameObject unitObject = unit.gameObject;
        if (unitObject.GetComponent<Zombie.ZombieRigApplied>() != null) return true;
        return ApplyRigScalesInternal(unit, unitObject, null);
    }
    /// <summary>
    /// Same as the overload above, but explicitName, when it is non-empty, replaces the looked-up
    /// name.
    /// </summary>
    public static bool ApplyRigScalesFor(Landfall.TABS.Unit unit, string explicitName)
    {
        if (unit == null) return false;
        UnityEngine.GameObject unitObject = unit.gameObject;
        if (unitObject.GetComponent<Zombie.ZombieRigApplied>() != null) return true;
        return ApplyRigScalesInternal(unit, unitObject, explicitName);
    }
    /// <summary>
    /// Returns false when no name is found, when there is no RigidbodyHolder, or when the demon
    /// path fails; callers may try again later in these cases. Returns true when the name matches
    /// no table key, but without adding the marker, so each later call looks the name up again.
    /// </summary>
    private static bool ApplyRigScalesInternal(Landfall.TABS.Unit unit, UnityEngine.GameObject unitObject, string explicitName)
    {
        string rawName = explicitName;
        if (string.IsNullOrEmpty(rawName))
            rawName = GetAuthoritativeUnitName(unit);
        if (string.IsNullOrEmpty(rawName)) return false;
        string name = ResolveRigName(rawName);
        // The demon check uses the raw name, not the ResolveRigName result, and the demon path
        // looks up DemonRigTable with that same raw name.
        bool isDemon = rawName != null && (rawName.Contains("Age Demon") || rawName.Contains("Age Prop"));
        if (isDemon)
        {
            RigidbodyHolder dholder = unit.GetComponentInChildren<RigidbodyHolder>();
            if (dholder == null || dholder.AllRigs == null) return false;
            bool ok = TryApplyDemonRigs(rawName, dholder.AllRigs, unit, unitObject);
            if (ok) { unitObject.AddComponent<Zombie.ZombieRigApplied>(); return true; }
            return false;
        }
        // The key is looked up in ZombieRigFixed first, then in ZombieUnitType, so a unit that
        // only sets a type still gets its unit type, its no-fall flag and its balance values.
        string key = FindTableKey(name, ZombieRigFixed.Keys);
        if (key == null) key = FindTableKey(name, ZombieUnitType.Keys);
        if (key == null) return true;
        RigidbodyHolder holder = unit.GetComponentInChildren<RigidbodyHolder>();
        if (holder == null || holder.AllRigs == null) return false;
        UnityEngine.Rigidbody[] rigs = holder.AllRigs;
        // Counts the attempts per key. The count stops rising at 3 and is only written here.
        if (rigAttempts.ContainsKey(key))
        {
            int attempts = rigAttempts[key];
            if (attempts < 3) rigAttempts[key] = attempts + 1;
        }
        else rigAttempts[key] = 1;
        System.Collections.Generic.Dictionary<int, UnityEngine.Vector3> fixedScales;
        // Fixed scales are set first, and multipliers then scale the result. A rig listed in both
        // tables ends at fixed × multiplier: fixed (1,1,1) with a multiplier of 1.2 gives
        // (1.2,1.2,1.2). Indices outside the rig array or on null rigs are skipped.
        if (ZombieRigFixed.TryGetValue(key, out fixedScales))
        {
            foreach (var kv in fixedScales)
            {
                if (kv.Key < 0 || kv.Key >= rigs.Length) continue;
                if (rigs[kv.Key] == null) continue;
                rigs[kv.Key].transform.localScale = kv.Value;
            }
        }
        System.Collections.Generic.Dictionary<int, float> mulScales;
        if (ZombieRigMul.TryGetValue(key, out mulScales))
        {
            foreach (var kv in mulScales)
            {
                if (kv.Key < 0 || kv.Key >= rigs.Length) continue;
                if (rigs[kv.Key] == null) continue;
                rigs[kv.Key].transform.localScale *= kv.Value;
            }
        }
        // The no-fall flag and the unit type are wrapped together, so a failure in either is only
        // logged and balance and physics still run.
        try
        {
            if (unit.data != null && ZombieNoFall.Contains(key))
                unit.data.canFall = false;
            int unitType;
            if (ZombieUnitType.TryGetValue(key, out unitType))
                unit.unitType = (Landfall.TABS.Unit.UnitType)unitType;
        }
        catch (System.Exception cfEx)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] canFall/unitType failed: " + cfEx.Message);
        }
        ApplyBalance(key, unit);
        ApplyRigPhysicsSafety(rigs, key);
        // The marker is added after all the changes, so a throw from the unwrapped scaling steps
        // above leaves no marker.
        unitObject.AddComponent<Zombie.ZombieRigApplied>();
        return true;
    }
    /// <summary>
    /// Lowers maxDepenetrationVelocity to 3 on each rig where it is above 10; values of 10 or less
    /// are kept.
    /// </summary>
    private static void ApplyRigPhysicsSafety(UnityEngine.Rigidbody[] rigs, string key)
    {
        if (rigs == null) return;
        try
        {
            float cap = 3.0f;
            int changed = 0;
            for (int ri = 0; ri < rigs.Length; ri++)
            {
                UnityEngine.Rigidbody rb = rigs[ri];
                if (rb == null) continue;
                if (rb.maxDepenetrationVelocity > 10f)
                {
                    rb.maxDepenetrationVelocity = cap;
                    changed++;
                }
            }
        }
        catch (System.Exception ex) { UnityEngine.Debug.LogWarning("[ZombieFull] rig physics safety failed: " + ex.Message); }
    }
    /// <summary>
    /// Needs at least 11 rigs, because the spec writes to indices 0, 2 and 3 through 10. A name
    /// missing from DemonRigTable returns true, so the caller still adds the marker and the unit is
    /// left unchanged.
    /// </summary>
    private static bool TryApplyDemonRigs(string unitName, UnityEngine.Rigidbody[] rigs, Landfall.TABS.Unit unit, UnityEngine.GameObject unitObject)
    {
        if (rigs == null || rigs.Length < 11) return false;
        DemonRigSpec spec;
        if (!DemonRigTable.TryGetValue(unitName, out spec)) return true;
        try
        {
            // Each TeamColor material is copied before it is recoloured, so the spec's colours go
            // only on this unit.
            Landfall.TABS.TeamColor[] colors = unit.GetComponentsInChildren<Landfall.TABS.TeamColor>(true);
            for (int ci = 0; ci < colors.Length; ci++)
            {
                Landfall.TABS.TeamColor tc = colors[ci];
                if (tc == null) continue;
                if (tc.redMaterial != null)
                {
                    tc.redMaterial = new UnityEngine.Material(tc.redMaterial);
                    STools.SafeSetColor(tc.redMaterial, spec.redColor);
                }
                if (tc.blueMaterial != null)
                {
                    tc.blueMaterial = new UnityEngine.Material(tc.blueMaterial);
                    STools.SafeSetColor(tc.blueMaterial, spec.blueColor);
                }
            }
        }
        catch (System.Exception colEx)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] DemonRig color failed: " + colEx.Message);
        }
        try
        {
            if (unit != null && unit.data != null)
                unit.data.canFall = false;
            if (unit != null)
                unit.unitType = (Landfall.TABS.Unit.UnitType)1;
        }
        catch (System.Exception) { }
        try
        {
            Balance bal = unit.GetComponentInChildren<Balance>();
            if (bal != null)
            {
                // Multiplies only the first Balance component found. Specs built by Rig use
                // multipliers of 1, which leave it unchanged.
                bal.forceMultiplier *= spec.forceMul;
                bal.allowedLegAngle *= spec.legAngleMul;
                bal.allowedTorsoAngle *= spec.torsoAngleMul;
            }
        }
        catch (System.Exception balEx)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] DemonRig balance failed: " + balEx.Message);
        }
        // rig0 is an absolute scale and rig2Mul multiplies rig 2's current scale. Rig 1 is not
        // touched.
        if (rigs[0] != null) rigs[0].transform.localScale = spec.rig0;
        if (rigs[2] != null) rigs[2].transform.localScale *= spec.rig2Mul;
        // spec.rigs[i] goes to rigs[i + 3], so the eight entries cover rigs 3 through 10. A zero
        // vector in the spec leaves that rig's scale as it is.
        for (int i = 0; i < spec.rigs.Length; i++)
        {
            int ri = i + 3;
            if (ri >= rigs.Length) break;
            if (rigs[ri] == null) continue;
            UnityEngine.Vector3 v = spec.rigs[i];
            if (v == UnityEngine.Vector3.zero) continue;
            rigs[ri].transform.localScale = v;
        }
        // With killAfter set, an existing or new KillAfterSeconds component gets 10 seconds.
        // Failures are logged.
        if (spec.killAfter && unitObject != null)
        {
            try
            {
                var k = unitObject.GetComponent<KillAfterSeconds>();
                if (k == null) k = unitObject.AddComponent<KillAfterSeconds>();
                if (k != null) k.seconds = 10f;
            }
            catch (System.Exception kEx)
            {
                UnityEngine.Debug.LogWarning("[ZombieFull] Age Prop KillAfterSeconds failed: " + kEx.Message);
            }
        }
        return true;
    }
    /// <summary>
    /// Builds a DemonRigSpec with the shared red and blue demon colours and balance multipliers of
    /// 1. Only the scales and the killAfter flag vary. r3 to r10 become spec.rigs[0..7], which
    /// TryApplyDemonRigs writes to rigs 3 to 10.
    /// </summary>
    private static DemonRigSpec Rig(UnityEngine.Vector3 rig0, float rig2Mul, bool killAfter, UnityEngine.Vector3 r3, UnityEngine.Vector3 r4
, UnityEngine.Vector3 r5, UnityEngine.Vector3 r6, UnityEngine.Vector3 r7, UnityEngine.Vector3 r8, UnityEngine.Vector3 r9, UnityEngine.Vector3 r10)
    {
        return new DemonRigSpec
        {
            redColor = RedDemonColor,
            blueColor = BlueDemonColor,
            forceMul = 1.00f,
            legAngleMul = 1.00f,
            torsoAngleMul = 1.00f,
            rig0 = rig0,
            rig2Mul = rig2Mul,
            killAfter = killAfter,
            rigs = new UnityEngine.Vector3[] { r3, r4, r5, r6, r7, r8, r9, r10 }
        };
    }
    /// <summary>
    /// Shorthand for new Vector3, used to keep table entries short.
    /// </summary>
    private static UnityEngine.Vector3 V(float x, float y, float z) { return new UnityEngine.Vector3(x, y, z); }
    /// <summary>
    /// Adjusts each rig's ConfigurableJoint to its current world scale. Rigs with a lossy scale
    /// within 0.0001 of 1 on every axis are skipped, so unscaled rigs are not changed.
    /// </summary>
    private static void ScaleJointsOnRig(UnityEngine.Rigidbody[] rigs)
    {
        if (rigs == null) return;
        for (int ri = 0; ri < rigs.Length; ri++)
        {
            UnityEngine.Rigidbody rb = rigs[ri];
            if (rb == null) continue;
            UnityEngine.ConfigurableJoint cj = rb.GetComponent<UnityEngine.ConfigurableJoint>();
            if (cj == null) continue;
            try
            {
                UnityEngine.Vector3 ls = rb.transform.lossyScale;
                bool identity = UnityEngine.Mathf.Abs(ls.x - 1f) < 0.0001f
                             && UnityEngine.Mathf.Abs(ls.y - 1f) < 0.0001f
                             && UnityEngine.Mathf.Abs(ls.z - 1f) < 0.0001f;
                if (identity) continue;
                // The linear limit grows with the average scale, while its spring and damper
                // shrink by it. For example, lossyScale (2,2,2) turns a limit of 0.5 into 1.0 and
                // a spring of 100 into 50.
                float scale = (ls.x + ls.y + ls.z) / 3f;
                if (scale < 0.000001f) continue;
                UnityEngine.SoftJointLimit lim = cj.linearLimit;
                lim.limit = lim.limit * scale;
                cj.linearLimit = lim;
                UnityEngine.SoftJointLimitSpring limSpring = cj.linearLimitSpring;
                limSpring.spring = limSpring.spring / scale;
                limSpring.damper = limSpring.damper / scale;
                cj.linearLimitSpring = limSpring;
                // Each linear drive is divided by its own axis of the lossy scale instead of the
                // average. With (1,2,1), only yDrive's spring and damper are halved.
                UnityEngine.JointDrive xd = cj.xDrive;
                xd.positionSpring = xd.positionSpring / ls.x;
                xd.positionDamper = xd.positionDamper / ls.x;
                cj.xDrive = xd;
                UnityEngine.JointDrive yd = cj.yDrive;
                yd.positionSpring = yd.positionSpring / ls.y;
                yd.positionDamper = yd.positionDamper / ls.y;
                cj.yDrive = yd;
                UnityEngine.JointDrive zd = cj.zDrive;
                zd.positionSpring = zd.positionSpring / ls.z;
                zd.positionDamper = zd.positionDamper / ls.z;
                cj.zDrive = zd;
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogWarning("[ZombieFull] ScaleJointsOnRig failed for " + rb.name + ": " + ex.Message);
            }
        }
    }
    /// <summary>
    /// Returns false only for a null unit, null rigs or an empty name. A name with no table key
    /// returns true with an empty dictionary, which lets callers tell "no change" from "could not
    /// resolve".
    /// </summary>
    public static bool TryGetSkinnedFactors(Landfall.TABS.Unit unit, UnityEngine.Rigidbody[] rigs,
        out System.Collections.Generic.Dictionary<int, UnityEngine.Vector3> factors)
    {
        factors = null;
        if (unit == null || rigs == null) return false;
        string rawName = GetAuthoritativeUnitName(unit);
        if (string.IsNullOrEmpty(rawName)) return false;
        string name = ResolveRigName(rawName);
        string key = FindTableKey(name, ZombieRigFixed.Keys);
        if (key == null) key = FindTableKey(name, ZombieUnitType.Keys);
        if (key == null) { factors = new System.Collections.Generic.Dictionary<int, UnityEngine.Vector3>(); return true; }
        factors = BuildSkinnedFactors(key, rigs);
        return true;
    }
    /// <summary>
    /// Works out, without changing the rigs, the scale ApplyRigScalesInternal would give each
    /// indexed rig. The fixed value is multiplied by the table multiplier, or, with no fixed entry,
    /// the multiplier is used on all three axes. For example, fixed (1,2,1) with a multiplier of
    /// 1.5 gives (1.5,3,1.5), and a multiplier of 0.8 alone gives (0.8,0.8,0.8).
    /// </summary>
    private static System.Collections.Generic.Dictionary<int, UnityEngine.Vector3> BuildSkinnedFactors(string key,
        UnityEngine.Rigidbody[] rigs)
    {
        var result = new System.Collections.Generic.Dictionary<int, UnityEngine.Vector3>();
        System.Collections.Generic.Dictionary<int, UnityEngine.Vector3> fixedScales;
        if (ZombieRigFixed.TryGetValue(key, out fixedScales))
        {
            foreach (var kv in fixedScales)
            {
                if (kv.Key < 0 || kv.Key >= rigs.Length) continue;
                if (rigs[kv.Key] == null) continue;
                result[kv.Key] = kv.Value;
            }
        }
        System.Collections.Generic.Dictionary<int, float> mulScales;
        if (ZombieRigMul.TryGetValue(key, out mulScales))
        {
            foreach (var kv in mulScales)
            {
                if (kv.Key < 0 || kv.Key >= rigs.Length) continue;
                if (rigs[kv.Key] == null) continue;
                UnityEngine.Vector3 baseV;
                if (result.TryGetValue(kv.Key, out baseV))
                    result[kv.Key] = baseV * kv.Value;
                else
                    result[kv.Key] = new UnityEngine.Vector3(kv.Value, kv.Value, kv.Value);
            }
        }
        return result;
    }
    /// <summary>
    /// Matches any rig name that contains "eye", "pupil" or "iris" in any case, so a name like
    /// "Eyebrow" also counts.
    /// </summary>
    private static bool IsEyeBallRig(UnityEngine.Rigidbody rig)
    {
        if (rig == null) return false;
        string n = rig.name;
        if (string.IsNullOrEmpty(n)) return false;
        return n.IndexOf("eye", System.StringComparison.OrdinalIgnoreCase) >= 0
            || n.IndexOf("pupil", System.StringComparison.OrdinalIgnoreCase) >= 0
            || n.IndexOf("iris", System.StringComparison.OrdinalIgnoreCase) >= 0;
    }
    /// <summary>
    /// An exact match, ignoring case, is returned at once. Otherwise the longest key found inside
    /// lookupName wins: for "Big Zombie Knight" with the keys "Zombie" and "Zombie Knight", it
    /// returns "Zombie Knight". Of two keys of equal length, the first one seen is kept. Returns
    /// null when nothing matches.
    /// </summary>
    private static string FindTableKey(string lookupName, System.Collections.Generic.IEnumerable<string> keys)
    {
        if (string.IsNullOrEmpty(lookupName) || keys == null) return null;
        string best = null;
        foreach (string k in keys)
        {
            if (string.IsNullOrEmpty(k)) continue;
            if (string.Equals(lookupName, k, System.StringComparison.OrdinalIgnoreCase)) return k;
            if (lookupName.IndexOf(k, System.StringComparison.OrdinalIgnoreCase) >= 0)
            {
                if (best == null || k.Length > best.Length) best = k;
            }
        }
        return best;
    }
    /// <summary>
    /// True when tableName appears anywhere in unitName, ignoring case.
    /// </summary>
    private static bool MatchesName(string unitName, string tableName)
    {
        return unitName.IndexOf(tableName, System.StringComparison.OrdinalIgnoreCase) >= 0;
    }
    /// <summary>
    /// Applies the ZombieBalance entries for the key to the first Balance found in the unit's
    /// children. The sanity pass runs only if that Balance exists, because the early return inside
    /// the try skips it.
    /// </summary>
    private static void ApplyBalance(string key, Landfall.TABS.Unit unit)
    {
        System.Collections.Generic.Dictionary<string, System.ValueTuple<bool, float>> bal;
        if (!ZombieBalance.TryGetValue(key, out bal)) return;
        try
        {
            Balance balance = unit.GetComponentInChildren<Balance>();
            if (balance == null) return;
            foreach (var kv in bal)
            {
                // Item1 true multiplies the current value, as the table's header says, so
                // (true, 0.5) on a forceMultiplier of 200 gives 100. False sets the value
                // outright. Unknown field names are ignored.
                bool isAbs = !kv.Value.Item1;
                // A false flag sets the value outright: (false, 90) on allowedLegAngle sets 90
                // whatever the value was before.
                float val = kv.Value.Item2;
                switch (kv.Key)
                {
                    case "forceMultiplier":
                        balance.forceMultiplier = isAbs ? val : balance.forceMultiplier * val;
                        break;
                    case "allowedLegAngle":
                        balance.allowedLegAngle = isAbs ? val : balance.allowedLegAngle * val;
                        break;
                    case "allowedFootDistance":
                        balance.allowedFootDistance = isAbs ? val : balance.allowedFootDistance * val;
                        break;
                    case "allowedTorsoAngle":
                        balance.allowedTorsoAngle = isAbs ? val : balance.allowedTorsoAngle * val;
                        break;
                }
            }
            ApplyBalanceSanityAll(unit, key);
        }
        catch (System.Exception balEx)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] Balance failed: " + balEx.Message);
        }
    }
    /// <summary>
    /// Checks every Balance on the unit, including inactive ones. Any leg angle, torso angle or
    /// foot distance above 10000 is replaced with the fixed fallback 140, 130 or 1.3, and a warning
    /// with the old value is logged. Values at or below 10000 are kept.
    /// </summary>
    private static void ApplyBalanceSanityAll(Landfall.TABS.Unit unit, string key)
    {
        try
        {
            Balance[] all = unit.GetComponentsInChildren<Balance>(true);
            if (all == null || all.Length == 0)
            {
                UnityEngine.Debug.LogWarning("[ZombieFull] Balance sanity: no Balance found on '" + key + "'");
                return;
            }
            int fixedCount = 0;
            for (int bi = 0; bi < all.Length; bi++)
            {
                Balance balance = all[bi];
                if (balance == null) continue;
                bool thisFixed = false;
                if (balance.allowedLegAngle > 10000f)
                {
                    UnityEngine.Debug.LogWarning("[ZombieFull] Balance[" + bi + "] legAngle on '" + key + "': " + balance.allowedLegAngle + " -> 140");
                    balance.allowedLegAngle = 140f;
                    thisFixed = true;
                }
                if (balance.allowedTorsoAngle > 10000f)
                {
                    UnityEngine.Debug.LogWarning("[ZombieFull] Balance[" + bi + "] torsoAngle on '" + key + "': " + balance.allowedTorsoAngle + " -> 130");
                    balance.allowedTorsoAngle = 130f;
                    thisFixed = true;
                }
                if (balance.allowedFootDistance > 10000f)
                {
                    UnityEngine.Debug.LogWarning("[ZombieFull] Balance[" + bi + "] footDistance on '" + key + "': " + balance.allowedFootDistance + " -> 1.3");
                    balance.allowedFootDistance = 1.3f;
                    thisFixed = true;
                }
                if (thisFixed) fixedCount++;
            }
        }
        catch (System.Exception fixEx)
        {
            UnityEngine.Debug.LogWarning("[ZombieFull] Balance sanity failed: " + fixEx.Message);
        }
    }
    /// <summary>
    /// Only rigs whose names start with Arm_, Elbow_, Leg_ or Knee_ are changed. A drive gets
    /// spring 50000, damper 500 and unlimited force only when its spring and damper are both 0, so
    /// drives that are already set stay as they are.
    /// </summary>
    private static void ApplyLimbJointDrives(Landfall.TABS.Unit unit)
    {
        if (unit == null) return;
        try
        {
            RigidbodyHolder holder = unit.GetComponentInChildren<RigidbodyHolder>();
            if (holder == null || holder.AllRigs == null) return;
            foreach (UnityEngine.Rigidbody rb in holder.AllRigs)
            {
                if (rb == null) continue;
                string n = rb.name;
                if (!n.StartsWith("Arm_") && !n.StartsWith("Elbow_") && !n.StartsWith("Leg_") && !n.StartsWith("Knee_")) continue;
                UnityEngine.ConfigurableJoint j = rb.GetComponent<UnityEngine.ConfigurableJoint>();
                if (j == null) continue;
                if (j.angularXDrive.positionSpring == 0f && j.angularXDrive.positionDamper == 0f)
                {
                    j.angularXDrive = new UnityEngine.JointDrive { positionSpring = 50000f, positionDamper = 500f, maximumForce = float.MaxValue };
                }
                if (j.angularYZDrive.positionSpring == 0f && j.angularYZDrive.positionDamper == 0f)
                {
                    j.angularYZDrive = new UnityEngine.JointDrive { positionSpring = 50000f, positionDamper = 500f, maximumForce = float.MaxValue };
                }
                // Leg and knee rigs also get the linear x, y and z drives, under the same rule
                // that both spring and damper must be zero.
                if (n.StartsWith("Knee_") || n.StartsWith("Leg_"))
                {
                    if (j.xDrive.positionSpring == 0f && j.xDrive.positionDamper == 0f)
                        j.xDrive = new UnityEngine.JointDrive { positionSpring = 50000f, positionDamper = 500f, maximumForce = float.MaxValue };
                    if (j.yDrive.positionSpring == 0f && j.yDrive.positionDamper == 0f)
                        j.yDrive = new UnityEngine.JointDrive { positionSpring = 50000f, positionDamper = 500f, maximumForce = float.MaxValue };
                    if (j.zDrive.positionSpring == 0f && j.zDrive.positionDamper == 0f)
                        j.zDrive = new UnityEngine.JointDrive { positionSpring = 50000f, positionDamper = 500f, maximumForce = float.MaxValue };
                }
            }
        }
        catch (System.Exception ex) { UnityEngine.Debug.LogWarning("[ZombieFull] ApplyLimbJointDrives failed: " + ex.Message); }
    }
    /// <summary>
    /// Resolves the effect once and caches it. The resolved flag is set before the attempt, so a
    /// failure or a null result is cached as well, and every later call returns null without trying
    /// again.
    /// </summary>
    private static UnitEffectBase GetZombificationEffect()
    {
        if (s_zombificationEffectResolved) return s_zombificationEffect;
        s_zombificationEffectResolved = true;
        try
        {
            Zombification zomEffect = Zombification.ConvenientInstance(1f);
            s_zombificationEffect = zomEffect != null ? zomEffect.GetComponent<UnitEffectBase>() : null;
            if (s_zombificationEffect == null) UnityEngine.Debug.LogWarning("[ZombieFull] zombification effect unavailable");
        }
        catch (System.Exception ex) { s_zombificationEffect = null; UnityEngine.Debug.LogWarning("[ZombieFull] zombification effect failed: " + ex.Message); }
        return s_zombificationEffect;
    }
}
