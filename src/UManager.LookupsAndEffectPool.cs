/*
 * Looks up prefabs by name in the SLMALoader.SDic tables ("weapons", "clothes", "moves",
 * "effects", "effectObjects") and reports misses as log messages, returning null or a partial
 * array instead of throwing. BuildDemonEffectPool adds a fixed series of altered explosions and
 * status effects to UPool.MyPool under set names and ids. Status effects are added before the
 * explosions that name them through linkEffect, because BuildOneDemonExplosion resolves that link
 * with GetObject while it runs. The build ends with ApplyPendingTouchInfect, which needs the
 * "TouchandInfect" entry built earlier and drains the PendingTouchInfect queue kept by the class.
 * SetupSpawner fills a UnitBlueprint directly and through reflection, and GetPotionFor picks a
 * per-unit potion from the pool, falling back to a default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using SLMA;
using UPool = SLMA.UPool;
using Landfall.TABS;
using Landfall.TABS.AI;
using Zombie;

/// <summary>
/// UManager 的工具片段：按名安全取资源 / 恶魔系特效池 / 延迟挂载的触碰感染 / 召唤者蓝图设置。
/// </summary>
public static partial class UManager
{
    /// <summary>按单位名取感染药水；表里没有则用默认的「僵尸药水瓶」。</summary>
    private static GameObject GetPotionFor(string unitName)
    {
        // A null unit name skips the per-unit table and goes straight to the default potion.
        if (unitName != null)
        {
            string potName;
            if (PerUnitPotions.TryGetValue(unitName, out potName))
            {
                // A table entry whose pool object comes back null also falls through to the
                // default instead of returning null.
                GameObject p = UPool.MyPool.GetObject(potName);
                if (p != null) return p;
            }
        }
        // The default can itself be null if the pool has nothing under this name; callers get
        // whatever GetObject returns.
        return UPool.MyPool.GetObject("僵尸药水瓶");
    }

    /// <summary>按名从武器表取武器；找不到返回 null 并记警告。</summary>
    public static GameObject SafeGetWeapon(string name)
    {
        // Any exception from the table access is logged as an error and the method returns null,
        // so callers get either a GameObject or null.
        try
        {
            IDictionary weapons = SLMALoader.SDic["weapons"];
            if (weapons != null && weapons.Contains(name))
            {
                // A present key whose value is not a GameObject gives null from the as-cast, with
                // no warning logged.
                return weapons[name] as GameObject;
            }
            Debug.LogWarning("[SafeGetWeapon] '" + name + "' not found in weapons");
        }
        catch (Exception e)
        {
            Debug.LogError("[SafeGetWeapon] " + name + ": " + e.Message);
        }
        return null;
    }

    /// <summary>按名从服装表取一组服装；缺的只记警告。</summary>
    public static GameObject[] SafeGetClothes(string[] names)
    {
        // Null or empty input returns a new empty array rather than null.
        if (names == null || names.Length == 0) return new GameObject[0];
        List<GameObject> result = new List<GameObject>();
        try
        {
            // If the table is null, no per-name warnings are logged and an empty array is
            // returned.
            IDictionary clothes = SLMALoader.SDic["clothes"];
            if (clothes != null)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    if (clothes.Contains(names[i]))
                    {
                        // A present key whose value is not a GameObject adds a null element, so
                        // each found name adds exactly one slot.
                        result.Add(clothes[names[i]] as GameObject);
                    }
                    else
                    {
                        Debug.LogWarning("[SafeGetClothes] '" + names[i] + "' not found in clothes");
                    }
                }
            }
        }
        catch (Exception e)
        {
            // An exception ends the loop early but still returns what was gathered; for names A,
            // B, C failing at B the result is just A.
            Debug.LogError("[SafeGetClothes] " + e.Message);
        }
        return result.ToArray();
    }

    /// <summary>按名从招式表取一组招式；zombiebite 从 MasterObject 下找。</summary>
    public static GameObject[] SafeGetMoves(params string[] names)
    {
        // Null or empty input returns a new empty array, as in SafeGetClothes.
        if (names == null || names.Length == 0) return new GameObject[0];
        List<GameObject> result = new List<GameObject>();
        try
        {
            // Fetched once before the loop; a null table still lets "zombiebite" resolve, since
            // that name never consults it.
            IDictionary moves = SLMALoader.SDic["moves"];
            foreach (string moveName in names)
            {
                // Only this name is matched ignoring case, so "ZombieBite" also goes to
                // MasterObject; other names rely on the table's own key matching.
                if (string.Equals(moveName, "zombiebite", StringComparison.OrdinalIgnoreCase))
                {
                    GameObject bite = null;
                    try
                    {
                        if (MasterObject != null)
                        {
                            // Transform.Find with a plain name checks only direct children, so the
                            // bite must sit right under MasterObject.
                            Transform t = MasterObject.transform.Find("zombiebite");
                            if (t != null) bite = t.gameObject;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // An exception from the search is swallowed above, so it ends in this warning
                    // instead of aborting the remaining names.
                    if (bite != null)
                    {
                        result.Add(bite);
                    }
                    else
                    {
                        Debug.LogWarning("[SafeGetMoves] 'zombiebite' not found under MasterObject");
                    }
                }
                else if (moves != null && moves.Contains(moveName))
                {
                    GameObject move = moves[moveName] as GameObject;
                    // Unlike SafeGetClothes, a non-GameObject value is dropped without a warning,
                    // so the array can be shorter than the input.
                    if (move != null) result.Add(move);
                }
                else
                {
                    Debug.LogWarning("[SafeGetMoves] '" + moveName + "' not found in moves");
                }
            }
        }
        catch (Exception e)
        {
            // As with clothes, an exception stops the loop and the moves already collected are
            // still returned.
            Debug.LogError("[SafeGetMoves] " + e.Message);
        }
        return result.ToArray();
    }

    /// <summary>按名从特效表取特效；找不到返回 null 并记警告。</summary>
    public static GameObject SafeGetEffect(string name)
    {
        try
        {
            // Same lookup pattern as SafeGetWeapon, over the "effects" table.
            IDictionary effects = SLMALoader.SDic["effects"];
            if (effects != null && effects.Contains(name))
            {
                return effects[name] as GameObject;
            }
            Debug.LogWarning("[SafeGetEffect] '" + name + "' not found in effects");
        }
        catch (Exception e)
        {
            Debug.LogError("[SafeGetEffect] " + name + ": " + e.Message);
        }
        return null;
    }

    /// <summary>按名从特效物体表取物体；找不到返回 null 并记警告。</summary>
    public static GameObject SafeGetEffectObject(string name)
    {
        try
        {
            // Same lookup pattern, over the "effectObjects" table.
            IDictionary effectObjects = SLMALoader.SDic["effectObjects"];
            if (effectObjects != null && effectObjects.Contains(name))
            {
                return effectObjects[name] as GameObject;
            }
            Debug.LogWarning("[SafeGetEffectObject] '" + name + "' not found in effectObjects");
        }
        catch (Exception e)
        {
            Debug.LogError("[SafeGetEffectObject] " + name + ": " + e.Message);
        }
        return null;
    }

    /// <summary>构建恶魔系爆炸与状态特效池，最后补挂延迟的触碰感染。</summary>
    private static void BuildDemonEffectPool()
    {
        // Arguments after the id are force multiplier, radius multiplier, automatic, damage, scale
        // multiplier, hide renderers, tint, linked effect and shorten delay; here force ×1.75,
        // radius ×0.5, not automatic, damage 1000, scale ×0.5, tinted with DemonColor0.
        BuildOneDemonExplosion("DemonHand", "explosions", "E_ExplosionIceGiant", 48970300, 1.75f, 0.5f, false, 1000f, 0.5f, false, DemonColor0, null, false);
        BuildOneDemonExplosion("Cytokinesis", "explosions", "E_Expotion", 48970301, 0.5f, 1f, true, 50f, 1.5f, false, null, "__zombification__", false);
        // TouchandInfect must be in the pool before ApplyPendingTouchInfect runs at the end of
        // this method.
        BuildOneDemonExplosion("TouchandInfect", "explosions", "E_Expotion", 48970302, 0.15f, 0.1f, true, 1f, 0.15f, false, null, "__zombification__", false);
        BuildOneDemonExplosion("DemonInfect", "explosions", "E_Expotion", 48970303, 0.15f, 0.1f, true, 1f, 0.15f, true, null, "__zombification__", false);

        // 恐惧
        try
        {
            // Each status effect sits in its own try, so a missing source only skips that effect;
            // the explosion that links it then finds nothing and keeps its original EffectPrefab.
            GameObject fear = UPool.MyPool.AddObject("DemonFear", (GameObject)SLMALoader.SDic["effects"]["E_Fear"], true, HideFlags.DontSave, null, 48970304, false);
            if (fear != null)
            {
                FearEffect fearEffect = fear.GetComponent<FearEffect>();
                if (fearEffect != null)
                {
                    fearEffect.damageMultiplier = 5f;
                    // Force is scaled ×1.5 and torque ×100, while damageMultiplier and multiplier
                    // are overwritten with fixed values.
                    fearEffect.force *= 1.5f;
                    fearEffect.multiplier = 2f;
                    fearEffect.torque *= 100f;
                }
                // Multiplying by zero collapses the scale; the component values set above are
                // kept.
                fear.transform.localScale *= 0f;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] DemonFear build failed: " + e.Message);
        }
        // Built after DemonFear because it links that effect by pool name.
        BuildOneDemonExplosion("DemonInfect2", "explosions", "E_Expotion", 48970305, 1f, 50f, true, 100f, 5f, true, null, "DemonFear", false);

        // 魅惑
        try
        {
            GameObject lust = UPool.MyPool.AddObject("DemonLust", (GameObject)SLMALoader.SDic["effects"]["8_E_Cupid"], true, HideFlags.DontSave, null, 48970306, false);
            if (lust != null)
            {
                VapireBite bite = lust.GetComponent<VapireBite>();
                if (bite != null)
                {
                    // Bites and rate are scaled ×1000 while damage is fixed at 1; the
                    // damage-over-time part gets an effectTime of 1000.
                    bite.bites *= 1000f;
                    bite.damage = 1f;
                    bite.rate *= 1000f;
                }
                DamageOverTimeEffect dot = lust.GetComponent<DamageOverTimeEffect>();
                if (dot != null)
                {
                    dot.damageMultiplier = 5f;
                    dot.damagePerStack = 10f;
                    dot.effectTime = 1000f;
                    dot.forcePerStack *= 100f;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] DemonLust build failed: " + e.Message);
        }
        // Links DemonLust, which is built just above.
        BuildOneDemonExplosion("DemonLustExp", "explosions", "E_Expotion", 48970307, 1f, 50f, true, 55f, 5f, true, null, "DemonLust", false);

        // 时停
        try
        {
            GameObject stopTime = UPool.MyPool.AddObject("DemonStopTime", (GameObject)SLMALoader.SDic["effects"]["E_IceArrowEffect"], true, HideFlags.DontSave, null, 48970308, false);
            if (stopTime != null)
            {
                Effect_IceArrow ice = stopTime.GetComponent<Effect_IceArrow>();
                if (ice != null)
                {
                    // Sets a tiny amount and removeDragSpeed against a drag of 1000 per amount.
                    ice.amount = 0.001f;
                    ice.damageMultiplier = 5f;
                    ice.dragPerAmount = 1000f;
                    ice.effectAmount = 1f;
                    ice.removeDragSpeed = 0.001f;
                }
                PlaySoundEffect sound = stopTime.GetComponent<PlaySoundEffect>();
                if (sound != null)
                {
                    // Only the sound component is disabled; the rest of the effect stays active.
                    sound.enabled = false;
                }
                stopTime.transform.localScale *= 0f;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] DemonStopTime build failed: " + e.Message);
        }
        // Links DemonStopTime; its scale multiplier of 0 collapses the pooled explosion's scale.
        BuildOneDemonExplosion("DemonStopTimeExp", "explosions", "E_Expotion", 48970309, 1f, 50f, true, 25f, 0f, false, null, "DemonStopTime", false);

        // 上浮
        try
        {
            GameObject up = UPool.MyPool.AddObject("DemonUp", (GameObject)SLMALoader.SDic["effects"]["2_E_CandleFirePush"], true, HideFlags.DontSave, null, 48970310, false);
            if (up != null)
            {
                DamageOverTimeEffect dot = up.GetComponent<DamageOverTimeEffect>();
                if (dot != null)
                {
                    dot.damageMultiplier = 5f;
                    dot.effectTime = 1000f;
                    // Push force per stack is scaled ×250 and the LerpUp amount ×15.
                    dot.forcePerStack *= 250f;
                }
                LerpUp lerp = up.GetComponent<LerpUp>();
                if (lerp != null)
                {
                    lerp.amount *= 15f;
                }
                up.transform.localScale *= 0f;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] DemonUp build failed: " + e.Message);
        }
        // Another zombification explosion, with radius ×50 and scale 0.
        BuildOneDemonExplosion("DemonInfect3", "explosions", "E_Expotion", 48970311, 1f, 50f, true, 1f, 0f, false, null, "__zombification__", false);
        // Only these two shorten their delay, to 1% of it; a DelayEvent delay of 2 would become
        // 0.02.
        BuildOneDemonExplosion("DemonExplode", "explosions", "E_ReaperDeath", 48970312, 1.5f, 1f, true, 50f, 1f, false, null, null, true);
        BuildOneDemonExplosion("DemonExplode1", "explosions", "E_ReaperDeath", 48970313, 1.5f, 3f, true, 75f, 3f, false, null, null, true);
        // Needs DemonUp, which is built earlier in this method.
        BuildOneDemonExplosion("DemonUpExp", "explosions", "E_Expotion", 48970314, 1f, 50f, true, 55f, 0f, false, null, "DemonUp", false);

        // 沉睡
        try
        {
            GameObject sleep = UPool.MyPool.AddObject("DemonSleep", (GameObject)SLMALoader.SDic["effects"]["E_PotionEffect"], true, HideFlags.DontSave, null, 48970315, false);
            if (sleep != null)
            {
                PotionEffect potion = sleep.GetComponent<PotionEffect>();
                if (potion != null)
                {
                    potion.damageMultiplier = 5f;
                    potion.footForce *= 1f;
                    potion.colorGradient = null;
                    potion.torsoForso *= 1f;
                }
                // Only the first particle renderer found is disabled here; the loop below then
                // disables every renderer, this one included.
                ParticleSystemRenderer particleRenderer = sleep.GetComponentInChildren<ParticleSystemRenderer>();
                if (particleRenderer != null)
                {
                    particleRenderer.enabled = false;
                }
                DodgeMove dodge = sleep.GetComponent<DodgeMove>();
                if (dodge != null)
                {
                    dodge.forceMultiplier = 1f;
                }
                DelayEvent delay = sleep.GetComponent<DelayEvent>();
                if (delay != null)
                {
                    // A zero delay removes the wait before the DelayEvent's event.
                    delay.delay = 0f;
                }
                sleep.transform.localScale *= 0f;
                foreach (Renderer r in sleep.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = false;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] DemonSleep build failed: " + e.Message);
        }
        // Links DemonSleep, built above, with force ×0.1.
        BuildOneDemonExplosion("DemonSleepExp", "explosions", "E_Expotion", 48970316, 0.1f, 50f, true, 55f, 0f, false, null, "DemonSleep", false);
        // The grey tint is passed through the nullable Color parameter; damage is set to 0.
        BuildOneDemonExplosion("SwordAppear", "explosions", "E_ExplosionCrow", 48970317, 0.1f, 0.5f, true, 0f, 1f, false, new Color(0.2f, 0.2f, 0.2f), null, false);
        BuildOneDemonExplosion("Swordhit", "explosions", "E_ExplosionCrow", 48970318, 0.2f, 0.2f, true, 0f, 0.5f, false, new Color(0.2f, 0.2f, 0.2f), null, false);
        BuildOneDemonExplosion("TreeAppear", "explosions", "E_ExplosionTreeGiant", 48970319, 0.1f, 1f, true, 0f, 1f, false, null, null, false);
        // A force multiplier of 0 removes the push, while the scale grows ×5.
        BuildOneDemonExplosion("DragonAppear", "explosions", "E_FireWork", 48970320, 0f, 0.5f, true, 0f, 5f, false, null, null, false);
        BuildOneDemonExplosion("TreePunch", "explosions", "E_ExplosionTreeGiant", 48970321, 0.8f, 2f, true, 20f, 2f, false, null, null, false);
        BuildOneDemonExplosion("Swordhit1", "explosions", "E_ExplosionTreeGiant", 48970322, 0.3f, 0.3f, true, 100f, 0.3f, false, null, null, false);
        // Must come after TouchandInfect was added; if that build failed, the queued hosts are
        // logged and dropped.
        ApplyPendingTouchInfect();
        Debug.Log("[ZombieFull] BuildDemonEffectPool DONE");
    }

    /// <summary>池建好后，给排队的宿主按次数挂上 TouchandInfect 近战生成器，然后清空队列。</summary>
    private static void ApplyPendingTouchInfect()
    {
        // An empty queue returns without touching the pool.
        if (PendingTouchInfect.Count == 0) return;
        // Looked up once, so every spawner added below points at this same object.
        GameObject infect = UPool.MyPool.GetObject("TouchandInfect");
        if (infect == null)
        {
            Debug.LogWarning("[ZombieFull] ApplyPendingTouchInfect: TouchandInfect still missing after pool build (" + PendingTouchInfect.Count + " hosts pending)");
            // The queue is cleared even on this failure, so those hosts are not retried by a later
            // call.
            PendingTouchInfect.Clear();
            return;
        }
        for (int i = 0; i < PendingTouchInfect.Count; i++)
        {
            GameObject host = PendingTouchInfect[i].Key;
            // Count is how many spawners the host gets; 3 adds three MeleeWeaponSpawn components,
            // and 0 or less adds none.
            int count = PendingTouchInfect[i].Value;
            // Unity's null check also skips hosts destroyed since they were queued.
            if (host == null) continue;
            try
            {
                for (int k = 0; k < count; k++)
                {
                    MeleeWeaponSpawn spawn = host.AddComponent<MeleeWeaponSpawn>();
                    spawn.objectToSpawn = infect;
                    // EnsureMeleeSpawnEvent is called on each new spawner only after objectToSpawn
                    // is set.
                    EnsureMeleeSpawnEvent(spawn);
                }
            }
            catch (Exception e)
            {
                // A failure keeps any spawners already added to this host and moves on to the next
                // host.
                Debug.LogWarning("[ZombieFull] ApplyPendingTouchInfect failed on " + host.name + ": " + e.Message);
            }
        }
        // Cleared after the loop, so each queued pair is handled once.
        PendingTouchInfect.Clear();
    }

    /// <summary>
    /// 从资源表克隆一个爆炸进池，按参数调整力度、半径、伤害、缩放；
    /// 可选：缩短延迟、挂接效果（__zombification__ 表示僵尸化）、隐藏渲染、染色。
    /// </summary>
    private static void BuildOneDemonExplosion(string poolName, string srcDict, string srcKey, int id, float forceMul, float radiusMul, bool automatic, float damage, float scaleMul, bool hideRenderers, Color? tint, string linkEffect, bool shortenDelay)
    {
        try
        {
            // A failed table lookup or a missing key only logs a warning and skips this entry.
            IDictionary source = SLMALoader.SDic[srcDict];
            if (source == null || !source.Contains(srcKey))
            {
                Debug.LogWarning("[ZombieFull] " + poolName + ": src not found " + srcDict + "/" + srcKey);
                return;
            }
            GameObject src = source[srcKey] as GameObject;
            // A value that is not a GameObject returns without a warning.
            if (src == null) return;
            GameObject pooled = UPool.MyPool.AddObject(poolName, src, true, HideFlags.DontSave, null, id, false);
            // Every change below is made on the object AddObject returns.
            if (pooled == null) return;

            Explosion exp = pooled.GetComponent<Explosion>();
            if (exp != null)
            {
                // Force and radius scale the source values, while damage is replaced; a radius of
                // 3 with radiusMul 0.5 gives 1.5. ignoreTeamMates is set true on every explosion
                // built here.
                exp.force *= forceMul;
                exp.radius *= radiusMul;
                exp.automatic = automatic;
                exp.damage = damage;
                exp.ignoreTeamMates = true;
            }
            if (shortenDelay)
            {
                DelayEvent d = pooled.GetComponent<DelayEvent>();
                if (d != null)
                {
                    // Shortened to 1% of its value.
                    d.delay *= 0.01f;
                }
            }
            if (linkEffect != null)
            {
                // Only the first AddObjectEffect found in the hierarchy is relinked.
                AddObjectEffect add = pooled.GetComponentInChildren<AddObjectEffect>();
                if (add != null)
                {
                    UnitEffectBase effect = null;
                    // The sentinel name takes the UnitEffectBase from the object
                    // Zombification.ConvenientInstance(1f) returns; any other name is a pool
                    // lookup, so that entry must already be built.
                    if (linkEffect == "__zombification__")
                    {
                        Zombification z = Zombification.ConvenientInstance(1f);
                        effect = z != null ? z.GetComponent<UnitEffectBase>() : null;
                    }
                    else
                    {
                        GameObject linked = UPool.MyPool.GetObject(linkEffect);
                        if (linked != null)
                        {
                            effect = linked.GetComponentInChildren<UnitEffectBase>();
                        }
                    }
                    // If nothing resolves, EffectPrefab keeps the value it came with from the
                    // source.
                    if (effect != null)
                    {
                        add.EffectPrefab = effect;
                    }
                }
            }
            if (hideRenderers)
            {
                // Hiding and tinting are separate steps, so a hidden explosion can still be
                // tinted.
                foreach (Renderer r in pooled.GetComponentsInChildren<Renderer>())
                {
                    r.enabled = false;
                }
            }
            if (tint.HasValue)
            {
                foreach (Renderer r in pooled.GetComponentsInChildren<Renderer>())
                {
                    // Renderer.materials gives this renderer its own material instances, so
                    // tinting does not change materials shared with other objects.
                    Material[] mats = r.materials;
                    for (int i = 0; i < mats.Length; i++)
                    {
                        if (mats[i] != null)
                        {
                            STools.SafeSetColor(mats[i], tint.Value);
                        }
                    }
                }
            }
            ParticleSystem ps = pooled.GetComponentInChildren<ParticleSystem>();
            if (ps != null)
            {
                ps.playbackSpeed *= 1f;
            }
            // Scale is applied last; a multiplier of 0, as in DemonStopTimeExp, collapses it after
            // all other changes.
            pooled.transform.localScale *= scaleMul;
        }
        catch (Exception e)
        {
            // An exception keeps the changes already made to the pooled object.
            Debug.LogWarning("[ZombieFull] " + poolName + " build failed: " + e.Message);
        }
    }

    /// <summary>召唤者蓝图：血量、服装、投矛武器、造价，以及经反射写入的平衡/质量/胜负/双手字段。</summary>
    private static void SetupSpawner(UnitBlueprint bp, float maxHealth, GameObject[] clothes, int unitCost, float balanceMultiplier, bool excludeFromWinCondition)
    {
        // A null blueprint is left alone.
        if (bp == null) return;
        bp.health = maxHealth;
        // The clothes array is stored as given, including any null elements from SafeGetClothes.
        bp.m_props = clothes;
        GameObject spear = SafeGetWeapon("Thrown_Spear");
        // If the spear is not found, the blueprint keeps its existing weapons; the left hand is
        // cleared only when the spear is assigned.
        if (spear != null)
        {
            bp.RightWeapon = spear;
            bp.LeftWeapon = null;
        }
        bp.sizeMultiplier = 1f;
        bp.scaleWeapons = true;
        SLMATool.UnitCost(bp, unitCost);
        try
        {
            // Only public instance fields are looked up; a field that does not exist is skipped
            // without a message.
            Type t = typeof(UnitBlueprint);
            FieldInfo balance = t.GetField("balanceMultiplier", BindingFlags.Instance | BindingFlags.Public);
            // SetValue throws if a field's type cannot take the boxed value; the catch then keeps
            // the writes made before it and skips the ones after.
            if (balance != null) balance.SetValue(bp, balanceMultiplier);
            FieldInfo mass = t.GetField("massMultiplier", BindingFlags.Instance | BindingFlags.Public);
            // Mass multiplier is always set to 0, whatever the arguments.
            if (mass != null) mass.SetValue(bp, 0f);
            FieldInfo exclude = t.GetField("excludeFromWinCondition", BindingFlags.Instance | BindingFlags.Public);
            if (exclude != null) exclude.SetValue(bp, excludeFromWinCondition);
            FieldInfo twoHands = t.GetField("holdinigWithTwoHands", BindingFlags.Instance | BindingFlags.Public);
            if (twoHands != null) twoHands.SetValue(bp, false);
        }
        catch (Exception e)
        {
            Debug.LogWarning("[ZombieFull] SetupSpawner116 field set failed: " + e.Message);
        }
    }
}
