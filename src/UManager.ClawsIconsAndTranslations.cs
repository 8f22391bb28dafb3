/*
 * Wires up the zombie content's per-unit claw weapons, icons, translations and hit effects at load
 * time, mostly by reflection on game components and SLMA pools. BuildPerUnitClaws clones a donor
 * grab weapon once per ClawProfiles entry. It copies the base claw's setup onto each clone via
 * CopyClawSetup, applies the profile's overrides, and records the clone's pool name in
 * PerUnitClaws. GetClawFor later reads that map and falls back to the generic "僵尸之爪" object.
 * Effect lists on ProjectileHit and CollisionWeapon are grown by copying into a one-longer array,
 * and most steps log and swallow exceptions instead of throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Landfall.TABS;
using UnityEngine;
using Behaviour = UnityEngine.Behaviour;
using Random = UnityEngine.Random;

/// <summary>
/// Zombie 模组单位管理器。
/// </summary>
public static partial class UManager
{
    /// <summary>向投射物上已挂载的 ProjectileHit 追加 hit effect（若缺少 ProjectileHit 或无法写入则跳过）。</summary>
    private static void EnsureHitEffectRegistered(GameObject projectile, ProjectileHitEffect effect)
    {
        if (projectile == null || effect == null)
            return;

        // The root is checked first; only the first ProjectileHit among the children is used when
        // the root has none.
        var hit = projectile.GetComponent<ProjectileHit>();
        if (hit == null)
            hit = projectile.GetComponentInChildren<ProjectileHit>();
        if (hit == null)
            return;

        try
        {
            // The cast throws if the stored value is not a ProjectileHitEffect array; the catch
            // below turns that into a warning and leaves the list untouched.
            var existing = (ProjectileHitEffect[])SLMA.s.GetField(hit, "hitEffects");
            if (existing != null)
            {
                for (int i = 0; i < existing.Length; i++)
                {
                    // Duplicates are detected by reference, so calling this twice with the same
                    // effect leaves a single entry.
                    if (existing[i] == effect)
                        return;
                }
            }

            // A null list becomes a one-element array. With 3 existing effects the merged array
            // has length 4 and the new effect lands at index 3, after the original entries in
            // their original order.
            int newLen = existing == null ? 1 : existing.Length + 1;
            var merged = new ProjectileHitEffect[newLen];
            if (existing != null)
            {
                for (int i = 0; i < existing.Length; i++)
                    merged[i] = existing[i];
            }
            merged[newLen - 1] = effect;
            SLMA.s.SetField(hit, "hitEffects", merged);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] EnsureHitEffectRegistered failed: " + ex.Message);
        }
    }

    /// <summary>从投射物向上查找发射者，读取不到则返回 <see cref="Team.Red"/>。</summary>
    private static Team GetProjectileAttackerTeam(GameObject projectile)
    {
        // The firing weapon's unit is tried first. The stored owner is used only when no
        // RangeWeapon parent exists or its unit has no data.
        var rw = projectile.GetComponentInParent<RangeWeapon>();
        if (rw != null)
        {
            var u = rw.GetComponentInParent<Unit>();
            if (u != null && u.data != null)
                return u.Team;
        }

        var hit = projectile.GetComponent<ProjectileHit>();
        if (hit != null)
        {
            object o = SLMA.s.GetField(hit, "owner");
            // Owners without data are ignored, so a projectile with neither source resolves to
            // Team.Red.
            if (o != null && o is Unit)
            {
                var owner = (Unit)o;
                if (owner.data != null)
                    return owner.Team;
            }
        }

        return Team.Red;
    }

    /// <summary>给对象上的 CharacterItem 写入一个 Zombie 标签。</summary>
    private static void SetZombieTag(GameObject go)
    {
        try
        {
            // Only the first CharacterItem in the hierarchy, including the root, is tagged.
            var ci = go.GetComponentInChildren<CharacterItem>();
            if (ci == null)
                return;

            var tagsProp = typeof(CharacterItem).GetProperty("tags",
                BindingFlags.Public | BindingFlags.Instance);
            if (tagsProp == null || !tagsProp.CanWrite)
                return;

            var listType = tagsProp.PropertyType;
            // A non-generic property type cannot supply an element type, so the tag is skipped
            // rather than guessed.
            Type elemType = listType.IsGenericType ? listType.GetGenericArguments()[0] : null;
            if (elemType == null)
                return;

            // Build a 2-arg element: first parameter an enum (or int), second the tag name.
            object element = null;
            ConstructorInfo[] elemCtors = elemType.GetConstructors();
            // The first two-parameter constructor whose first parameter is an enum or int and
            // whose second is a string wins. The first argument is always 0 and the second is
            // "Zombie".
            for (int i = 0; i < elemCtors.Length; i++)
            {
                ParameterInfo[] pars = elemCtors[i].GetParameters();
                if (pars.Length != 2)
                    continue;
                object p0 = null;
                if (pars[0].ParameterType.IsEnum)
                    p0 = Enum.ToObject(pars[0].ParameterType, 0);
                else if (pars[0].ParameterType == typeof(int))
                    p0 = 0;
                if (p0 == null || pars[1].ParameterType != typeof(string))
                    continue;
                element = elemCtors[i].Invoke(new object[] { p0, "Zombie" });
                break;
            }
            if (element == null)
                return;

            // The property receives a new list holding only the Zombie element, so tags already on
            // the item are replaced, not extended.
            var list = Activator.CreateInstance(listType) as IList;
            if (list == null)
                return;
            list.Add(element);
            tagsProp.SetValue(ci, list, null);
        }
        catch (Exception)
        {
            // 容错：设置失败时不影响单位本身，仅丢失标签效果。
        }
    }

    /// <summary>木牛返魂触碰：仅保留图标；拆掉可能在实例化序列里就启用的碰撞组件，避免穿刺贴图与伤害。</summary>
    private static void StripVampirebiteDamageChildren(GameObject biteMove)
    {
        try
        {
            // Components are gathered first and destroyed afterwards, so the hierarchy is not
            // changed while it is being enumerated. Inactive children are included.
            var removeNow = new List<UnityEngine.Object>();
            foreach (var cw in biteMove.GetComponentsInChildren<CollisionWeapon>(true))
                removeNow.Add(cw);
            foreach (var comp in biteMove.GetComponentsInChildren<Component>(true))
            {
                if (comp == null)
                    continue;
                string typeName = comp.GetType().Name;
                // This type is matched by its runtime name only.
                if (typeName == "MoveCollisionWeapon")
                    removeNow.Add(comp);
            }
            foreach (var cs in biteMove.GetComponentsInChildren<CollisionSound>(true))
                removeNow.Add(cs);
            // Unity's Object.Destroy is deferred to the end of the frame, so the removed
            // components still exist for the remainder of the current frame.
            for (int ri = 0; ri < removeNow.Count; ri++)
                UnityEngine.Object.Destroy(removeNow[ri]);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[Zombie] StripVampirebiteDamageChildren 异常: " + ex.Message);
        }
    }

    /// <summary>嵌入式图标加载（不依赖旧 assets 文件夹）。</summary>
    public static Sprite LoadIcon(string fileName)
    {
        // A missing icon is logged here as well as inside LoadEmbeddedIcon, and callers receive
        // null.
        var spr = LoadEmbeddedIcon(fileName);
        if (spr == null)
            Debug.LogWarning("[Zombie] 嵌入图标缺失: " + fileName);
        return spr;
    }

    /// <summary>从嵌入 PNG 加载 Sprite（融入 DLL，不依赖 assets 文件夹）。</summary>
    private static Sprite LoadEmbeddedIcon(string fileName)
    {
        try
        {
            var asm = typeof(UManager).Assembly;
            // The exact name is tried first; for "weapon_claw" that is
            // "Zombie.Icons.weapon_claw.png".
            string resource = "Zombie.Icons." + fileName + ".png";
            var stream = asm.GetManifestResourceStream(resource);
            if (stream == null)
            {
                string suffix = fileName + ".png";
                // The fallback accepts a case-insensitive exact match or any name ending in the
                // file name plus ".png". The first match in enumeration order is used, so two
                // resources sharing that ending are ambiguous.
                foreach (var name in asm.GetManifestResourceNames())
                {
                    if (name.Equals(resource, StringComparison.OrdinalIgnoreCase)
                        || name.EndsWith("." + suffix, StringComparison.OrdinalIgnoreCase)
                        || name.EndsWith(suffix, StringComparison.OrdinalIgnoreCase))
                    {
                        resource = name;
                        stream = asm.GetManifestResourceStream(resource);
                        break;
                    }
                }
            }
            if (stream == null)
            {
                Debug.LogWarning("[Zombie] Icon resource not found: " + fileName);
                return null;
            }
            using (stream)
            {
                byte[] png = new byte[stream.Length];
                stream.Read(png, 0, png.Length);
                // The 2x2 size is only a starting size, because LoadImage resizes the texture to
                // the decoded PNG.
                var tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                if (!ImageConversion.LoadImage(tex, png))
                {
                    Debug.LogWarning("[Zombie] Failed to decode icon: " + resource);
                    return null;
                }
                tex.filterMode = UnityEngine.FilterMode.Bilinear;
                // The sprite covers the whole texture with a centred pivot at 100 pixels per unit.
                return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                    new Vector2(0.5f, 0.5f), 100f);
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[Zombie] Icon load error for " + fileName + ": " + ex.Message);
            return null;
        }
    }

    /// <summary>向 Localizer 的每个语言字典补一个键（值取 '#' 后的短名），已有该键则不覆盖。</summary>
    private static void AddTransl(string key, string trans)
    {
        try
        {
            // An empty key is ignored. An empty or null translation is still stored, passed
            // through ShortTrans unchanged.
            if (string.IsNullOrEmpty(key))
                return;

            FieldInfo locF = typeof(Localizer).GetField("m_localization",
                BindingFlags.Static | BindingFlags.NonPublic);
            if (locF == null)
                return;

            object loc = locF.GetValue(null);
            if (loc == null)
                return;

            // m_localization is handled in two shapes: a dictionary of language tables, or an
            // object exposing Values. In both, every language table receives the key.
            IDictionary dict = loc as IDictionary;
            // When m_localization is a dictionary, each of its values is treated as one language's
            // string table.
            if (dict == null)
            {
                var valuesProp = loc.GetType().GetProperty("Values");
                if (valuesProp == null)
                    return;

                var values = valuesProp.GetValue(loc, null) as IEnumerable;
                if (values == null)
                    return;

                // Tables that already have the key are skipped rather than overwritten.
                foreach (object langObj in values)
                {
                    var lang = langObj as IDictionary;
                    if (lang != null && !lang.Contains(key))
                    {
                        lang[key] = ShortTrans(trans);
                    }
                }
            }
            else
            {
                foreach (object langObj in dict.Keys)
                {
                    var lang = dict[langObj] as IDictionary;
                    if (lang != null)
                    {
                        if (!lang.Contains(key))
                            lang[key] = ShortTrans(trans);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[Zombie] AddTransl failed " + key + ": " + ex.Message);
        }
    }

    /// <summary>
    /// Returns the segment between the first and second '#', e.g. "a#b#c" gives "b" and "a#b" gives
    /// "b". Text without '#' is returned as is; "#" alone gives an empty string.
    /// </summary>
    private static string ShortTrans(string trans)
    {
        if (!string.IsNullOrEmpty(trans) && trans.Contains("#"))
        {
            var parts = trans.Split('#');
            if (parts.Length > 1) return parts[1];
        }
        return trans;
    }

    /// <summary>把 SLMA 已注册单位蓝图的名字改成当前语言字典里的译名。</summary>
    private static void LocalizeUnitNames()
    {
        try
        {
            FieldInfo locF = typeof(Localizer).GetField("m_localization",
                BindingFlags.Static | BindingFlags.NonPublic);
            if (locF == null)
                return;

            object loc = locF.GetValue(null);
            if (loc == null)
                return;

            IDictionary dict = loc as IDictionary;
            if (dict == null)
                return;

            object lang = null;
            // The table for the m_locale value is preferred. If that field is missing or its value
            // has no table, whichever table the dictionary enumerates first is used.
            FieldInfo curF = typeof(Localizer).GetField("m_locale",
                BindingFlags.Static | BindingFlags.NonPublic);
            if (curF != null)
            {
                object cur = curF.GetValue(null);
                if (cur != null && dict.Contains(cur))
                    lang = dict[cur];
            }
            if (lang == null)
            {
                foreach (object k in dict.Keys)
                {
                    lang = dict[k];
                    break;
                }
            }

            IDictionary strings = lang as IDictionary;
            if (strings == null)
                return;

            int n = 0;
            // Each SLMA dictionary key is looked up directly as a translation key. Entries that
            // are not blueprints, have no Entity, or have no non-empty translation keep their
            // current name.
            foreach (var kv in SLMATool.SLMADic)
            {
                var bp = kv.Value as UnitBlueprint;
                if (bp == null || bp.Entity == null)
                    continue;

                if (!strings.Contains(kv.Key))
                    continue;

                string translated = strings[kv.Key] as string;
                if (string.IsNullOrEmpty(translated))
                    continue;

                // The counter only includes names that actually changed, so a second run logs 0.
                if (bp.Entity.Name != translated)
                {
                    bp.Entity.Name = translated;
                    n++;
                }
            }
            Debug.Log("[ZombieFull] Localized " + n + " unit names");
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] LocalizeUnitNames failed: " + ex.Message);
        }
    }

    private static void CopyClawSetup(GameObject sourceClaw, GameObject targetClaw)
    {
        if (sourceClaw == null || targetClaw == null)
            return;

        // Each block copies values only when both claws carry the component; nothing is added for
        // these four.
        var sourceMelee = sourceClaw.GetComponent<MeleeWeapon>();
        var targetMelee = targetClaw.GetComponent<MeleeWeapon>();
        if (sourceMelee != null && targetMelee != null)
        {
            targetMelee.internalCooldown = sourceMelee.internalCooldown;
        }

        var sourceCol = sourceClaw.GetComponent<CollisionWeapon>();
        var targetCol = targetClaw.GetComponent<CollisionWeapon>();
        if (sourceCol != null && targetCol != null)
        {
            targetCol.ignoreTeamMates = sourceCol.ignoreTeamMates;
            targetCol.cooldown = sourceCol.cooldown;
            targetCol.onlyCollideWithRigs = sourceCol.onlyCollideWithRigs;
            targetCol.minVelocity = sourceCol.minVelocity;
            targetCol.screenShakeMultiplier = sourceCol.screenShakeMultiplier;
            targetCol.impactMultiplier = sourceCol.impactMultiplier;
            targetCol.damage = sourceCol.damage;
        }

        var sourceStick = sourceClaw.GetComponent<MeleeWeaponStick>();
        var targetStick = targetClaw.GetComponent<MeleeWeaponStick>();
        if (sourceStick != null && targetStick != null)
        {
            targetStick.time = sourceStick.time;
        }

        var sourceHold = sourceClaw.GetComponent<Holdable>();
        var targetHold = targetClaw.GetComponent<Holdable>();
        if (sourceHold != null && targetHold != null && sourceHold.holdableData != null && targetHold.holdableData != null)
        {
            targetHold.holdableData.forwardRotation = sourceHold.holdableData.forwardRotation;
            targetHold.holdableData.relativePosition = sourceHold.holdableData.relativePosition;
            targetHold.holdableData.lookAtTargetWhenWithin = sourceHold.holdableData.lookAtTargetWhenWithin;
            targetHold.ignoreDissarm = sourceHold.ignoreDissarm;
        }

        // Unlike the blocks above, the add-effect and ZombieBite components are created on the
        // target when missing, so the source's behaviour is always carried over.
        var sourceAdd = sourceClaw.GetComponent<MeleeWeaponAddEffect>();
        if (sourceAdd != null)
        {
            var targetAdd = targetClaw.GetComponent<MeleeWeaponAddEffect>();
            if (targetAdd == null)
                targetAdd = targetClaw.AddComponent<MeleeWeaponAddEffect>();
            targetAdd.EffectPrefab = sourceAdd.EffectPrefab;
            targetAdd.ignoreTeamMates = sourceAdd.ignoreTeamMates;
            // targetCol is looked up on the target's root only, so an add-effect component is not
            // registered when the CollisionWeapon sits on a child.
            if (targetCol != null)
                RegisterCollisionEffect(targetCol, targetAdd);
        }

        var sourceZombieBite = sourceClaw.GetComponent<ZombieBite>();
        if (sourceZombieBite != null)
        {
            var targetZombieBite = targetClaw.GetComponent<ZombieBite>();
            if (targetZombieBite == null)
                targetZombieBite = targetClaw.AddComponent<ZombieBite>();
            targetZombieBite.effect = sourceZombieBite.effect;
            targetZombieBite.infectionCooldown = sourceZombieBite.infectionCooldown;
            targetZombieBite.infectionDistance = sourceZombieBite.infectionDistance;
        }

        // 把目标爪的材质复制一份染成僵尸绿，再整体赋回 sharedMaterials
        try
        {
            var renderers = targetClaw.GetComponentsInChildren<Renderer>(true);
            for (int ri = 0; ri < renderers.Length; ri++)
            {
                var renderer = renderers[ri];
                if (renderer == null)
                    continue;

                // Renderer.sharedMaterials hands back an array copy, so replacements only take
                // effect when the array is assigned back below.
                var mats = renderer.sharedMaterials;
                if (mats == null || mats.Length == 0)
                    continue;

                bool changed = false;
                for (int mi = 0; mi < mats.Length; mi++)
                {
                    var material = mats[mi];
                    if (material == null)
                        continue;

                    if (IsOutlineMaterial(material))
                    {
                        // 描边材质保留原样
                        continue;
                    }

                    // Each material is cloned before tinting, so the shared source material and
                    // other weapons using it keep their colour. A new clone is made on every call.
                    var tinted = new Material(material);
                    STools.SafeSetColor(tinted, ZombieHookGreen);
                    mats[mi] = tinted;
                    changed = true;
                }

                if (changed)
                    renderer.sharedMaterials = mats;
            }
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] CopyClawSetup tint failed: " + ex.Message);
        }
    }

    /// <summary>按清单克隆 MinoTaurGrab 生成各单位专属的扭结之爪并调参，登记到 PerUnitClaws。</summary>
    private static void BuildPerUnitClaws(GameObject baseClaw)
    {
        // The map is rebuilt from scratch, so claws registered by an earlier call are forgotten
        // even though their pooled objects remain.
        PerUnitClaws.Clear();
        GameObject grabDonor = (GameObject)SLMALoader.SDic["weapons"]["MinoTaurGrab"];
        Sprite clawIcon = LoadIcon("weapon_claw");

        for (int i = 0; i < ClawProfiles.Length; i++)
        {
            var profile = ClawProfiles[i];
            try
            {
                // Every profile clones the same MinoTaurGrab donor under its own ObjectName and
                // Id, and uses the shared claw icon.
                var weapon = SLMA.UPool.MyPool.AddObject(
                    profile.ObjectName, grabDonor, true,
                    HideFlags.DontSave, clawIcon, profile.Id, true);

                // 所有扭结之爪克隆都加上 Zombie 标签
                SetZombieTag(weapon);

                // The base claw's setup is copied before the profile overrides, so the profile
                // values below win wherever both set the same field.
                CopyClawSetup(baseClaw, weapon);

                var melee = weapon.GetComponent<MeleeWeapon>();
                if (melee != null)
                {
                    melee.internalCooldown = profile.InternalCooldown;
                    // Multipliers scale the cloned value, e.g. a curveForce of 10 with
                    // CurveForceMul 1.5 becomes 15.
                    melee.curveForce *= profile.CurveForceMul;
                    melee.canDealDamageOutSideOfSwing = profile.CanDealDamageOutsideSwing;
                    // A MaxRangeMul of zero or below leaves the range unscaled.
                    if (profile.MaxRangeMul > 0f)
                        melee.maxRange *= profile.MaxRangeMul;

                    if (profile.UseGiantPunchMelee)
                    {
                        var giantPunch = SafeGetWeapon("GiantPunch");
                        if (giantPunch != null)
                        {
                            var giantMelee = giantPunch.GetComponent<MeleeWeapon>();
                            if (giantMelee != null)
                            {
                                melee.forceCurve = giantMelee.forceCurve;
                                // When GiantPunch is found its maxRange replaces the value just
                                // scaled, so MaxRangeMul has no lasting effect for these profiles.
                                melee.maxRange = giantMelee.maxRange;
                            }
                        }
                        melee.yTargetOffset = profile.GiantYTargetOffset;
                    }
                }

                var collision = weapon.GetComponent<CollisionWeapon>();
                if (collision != null)
                {
                    collision.damage = profile.Damage;
                    collision.onImpactForce *= profile.OnImpactForceMul;
                    collision.cooldown = profile.CollisionCooldown;

                    // An ImpactMultiplier of 0 keeps the value copied from the base claw.
                    if (profile.ImpactMultiplier != 0f)
                        collision.impactMultiplier = profile.ImpactMultiplier;
                }

                // This path applies fixed holding values. A nonzero HoldRelativePositionZ further
                // down replaces the relativePosition set here.
                if (profile.UseGiantHoldableFineTune)
                {
                    if (collision != null)
                    {
                        collision.ignoreTeamMates = true;
                        collision.onlyCollideWithRigs = true;
                        collision.minVelocity = 0f;
                        collision.screenShakeMultiplier = 0f;
                    }

                    if (profile.ScaleMul > 0f)
                        weapon.transform.localScale *= profile.ScaleMul;

                    var holdable = weapon.GetComponent<Holdable>();
                    if (holdable != null && holdable.holdableData != null)
                    {
                        holdable.holdableData.forwardRotation = Vector3.right;
                        holdable.holdableData.relativePosition = Vector3.forward * 0.5f;
                        holdable.holdableData.lookAtTargetWhenWithin = 3f;
                    }
                }

                var stick = weapon.GetComponent<MeleeWeaponStick>();
                if (stick != null)
                {
                    stick.time = profile.StickTime;
                    // Both stick flags work as tri-states: a negative value keeps the donor
                    // setting, 0 sets false, and any other value sets true.
                    if (profile.WalkBackwardsWhenStuck >= 0)
                        stick.walkBackwardsWhenStuck = (profile.WalkBackwardsWhenStuck != 0);
                    if (profile.HardStick >= 0)
                        stick.hardStick = (profile.HardStick != 0);
                }

                if (profile.HoldRelativePositionZ != 0f)
                {
                    var holdable = weapon.GetComponent<Holdable>();
                    if (holdable != null && holdable.holdableData != null)
                        holdable.holdableData.relativePosition = Vector3.forward * profile.HoldRelativePositionZ;
                }

                // 触碰感染记在子级 CollisionWeapon 所在对象上，留待稍后处理。
                if (profile.TouchInfectCount > 0)
                {
                    GameObject collisionHost = null;
                    // Only the first CollisionWeapon found, including one on the root, hosts the
                    // touch infection. Its count is queued in PendingTouchInfect rather than
                    // applied here.
                    var col = weapon.GetComponentInChildren<CollisionWeapon>();
                    if (col != null)
                        collisionHost = col.gameObject;
                    if (collisionHost != null)
                        PendingTouchInfect.Add(new KeyValuePair<GameObject, int>(collisionHost, profile.TouchInfectCount));
                    else
                        Debug.LogWarning("[ZombieFull] no child CollisionWeapon for " + profile.ObjectName);
                }

                // This is reached only if nothing above threw. A failed profile is logged and
                // skipped, leaving its pooled clone unmapped while later profiles still build.
                PerUnitClaws[PerUnitClawKey(profile.UnitName, profile.Hand)] = profile.ObjectName;
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[ZombieFull] BuildPerUnitClaws failed for " + profile.ObjectName + ": " + ex.Message);
            }
        }
    }

    /// <summary>按 (单位名, 手) 取扭结之爪；Hand=0 不区分，1=右，2=左。</summary>
    private static string PerUnitClawKey(string unitName, int hand)
    {
        // Hand 0 yields the bare name, 1 yields "name|R", and any other value yields "name|L"; for
        // example ("Runner", 2) becomes "Runner|L".
        if (hand == 0) return unitName;
        return unitName + (hand == 1 ? "|R" : "|L");
    }

    /// <summary>返回单位应使用的扭结之爪：先 (名,R)，再无手形的 (名,0)；都没有时回退到僵尸之爪。</summary>
    public static GameObject GetClawFor(string unitName)
    {
        if (unitName != null)
        {
            // The right-hand key is tried before the unhanded one. Left-hand claws are never
            // returned by this overload.
            string[] keys = { PerUnitClawKey(unitName, 1), PerUnitClawKey(unitName, 0) };
            for (int k = 0; k < keys.Length; k++)
            {
                string objName;
                if (PerUnitClaws.TryGetValue(keys[k], out objName))
                {
                    var perUnit = SLMA.UPool.MyPool.GetObject(objName);
                    if (perUnit != null)
                        return perUnit;
                }
            }
            // The miss warning lists every current map key so a misspelled unit name can be
            // spotted. A null unitName falls back without logging.
            Debug.LogWarning("[GetClawFor] " + unitName + " MISS -> fallback 僵尸之爪 (dictKeys='"
                + string.Join(",", new System.Collections.Generic.List<string>(PerUnitClaws.Keys).ToArray()) + "')");
        }

        return SLMA.UPool.MyPool.GetObject("僵尸之爪");
    }

    /// <summary>按单位+手取扭结之爪；找不到时回退到僵尸之爪。</summary>
    public static GameObject GetClawFor(string unitName, int hand)
    {
        string objName;
        // Only the exact (unit, hand) key is tried here, with no fallback to the unhanded entry.
        if (unitName != null && PerUnitClaws.TryGetValue(PerUnitClawKey(unitName, hand), out objName))
        {
            var perUnit = SLMA.UPool.MyPool.GetObject(objName);
            if (perUnit != null)
                return perUnit;
        }
        if (hand == 2)
            Debug.LogWarning("[ZombieFull] no left-hand claw for " + unitName + " -> fallback to generic claw");
        return SLMA.UPool.MyPool.GetObject("僵尸之爪");
    }

    /// <summary>给武器的碰撞对象挂上 ZombieMeleeSpawnEffect（命中时生成 spawnPrefab），并登记到 CollisionWeapon 的命中特效列表。</summary>
    private static void AttachMeleeSpawn(string weaponObjectName, GameObject spawnPrefab)
    {
        if (spawnPrefab == null)
            return;

        var weapon = SLMA.UPool.MyPool.GetObject(weaponObjectName);
        if (weapon == null)
        {
            Debug.LogWarning("[ZombieFull] AttachMeleeSpawn: weapon not found -> " + weaponObjectName);
            return;
        }

        // Inactive children are searched too. The spawn component goes on the CollisionWeapon's
        // object, or on the weapon root when there is none.
        var collision = weapon.GetComponentInChildren<CollisionWeapon>(true);
        GameObject host = collision != null ? collision.gameObject : weapon;

        var spawn = host.GetComponent<ZombieFull.Zombie.ZombieMeleeSpawnEffect>();
        if (spawn == null)
            spawn = host.AddComponent<ZombieFull.Zombie.ZombieMeleeSpawnEffect>();
        // An existing spawn component is reused and only its prefab is replaced, so repeated calls
        // do not stack components.
        spawn.objectToSpawn = spawnPrefab;

        if (collision == null)
            collision = host.GetComponent<CollisionWeapon>();
        if (collision != null)
            RegisterCollisionEffect(collision, spawn);
        else
            Debug.LogWarning("[ZombieFull] AttachMeleeSpawn: no CollisionWeapon on " + weaponObjectName);
    }

    /// <summary>向碰撞武器的内部命中特效列表登记一项（已存在则跳过）。</summary>
    private static void RegisterCollisionEffect(CollisionWeapon collision, CollisionWeaponEffect spawn)
    {
        try
        {
            // 该字段声明类型即 CollisionWeaponEffect（不是 MonoBehaviour），数组强转需与反射实际类型一致
            var effects = (CollisionWeaponEffect[])SLMA.s.GetField(collision, "meleeWeaponEffects");
            bool found = false;
            if (effects != null)
            {
                for (int i = 0; i < effects.Length; i++)
                {
                    // Matching is by reference, so attaching the same component again does not
                    // duplicate the registration.
                    if (effects[i] == spawn) { found = true; break; }
                }
            }
            if (found)
                return;

            // Same append pattern as the projectile version: with 2 existing entries the new
            // effect becomes index 2 of a length-3 array.
            int newLen = effects == null ? 1 : effects.Length + 1;
            var merged = new CollisionWeaponEffect[newLen];
            if (effects != null)
            {
                for (int i = 0; i < effects.Length; i++)
                    merged[i] = effects[i];
            }
            merged[newLen - 1] = spawn;
            SLMA.s.SetField(collision, "meleeWeaponEffects", merged);
        }
        catch (Exception ex)
        {
            Debug.LogWarning("[ZombieFull] RegisterCollisionEffect failed: " + ex.Message);
        }
    }
}
