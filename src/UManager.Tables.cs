/*
 * Holds the static options and lookup data of the partial UManager class. It covers user options
 * marked with the Config attribute, and zombie tables keyed either by English unit names or by the
 * Chinese names that ZombieRigAlias maps them to. It also holds per-age demon tables keyed by
 * names such as "3rd Age Demon" and "3rd Age Prop". One demon's setup is spread over parallel
 * dictionaries for movement, cloth colours, weapons, rig scales and projectiles that share the
 * same key strings, so a new or renamed key must be changed in each of them. Several other
 * collections start empty and are left for other members of the class to fill. All field
 * initializers in this file run once, top to bottom, before the static constructor body, and an
 * exception in any of them, such as a duplicate key in a collection initializer, fails the type
 * initializer so that every later use of UManager throws TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BepInEx;
using UnityEngine;
using Landfall.TABS;
using 启动入口;

public static partial class UManager
{
    /// <summary>
    /// User option tagged through the Config attribute with a 标题 and the one-letter 缩写 "a". As a
    /// static bool with no initializer it reads false until something assigns it.
    /// </summary>
    [Config(标题 = "开启无限弹药", 缩写 = "a")]
    private static bool InfiniteAmmo;
    /// <summary>
    /// Float option with a 标题 and a 描述 but no 缩写. No initializer or constructor line sets it, so it
    /// reads 0 until assigned. Its 描述 text speaks of steps of 0.1.
    /// </summary>
    [Config(标题 = "有点太大的生物比例", 描述 = "操作指引:由0.1开始以0.1递增至正常比例,推荐调整为1,若感觉没变化,重进游戏/关开生物显示改变")]
    private static float HugeMul;
    /// <summary>
    /// Same shape as HugeMul: a float with a 标题 and a 描述, no 缩写, and a value of 0 until something
    /// assigns it.
    /// </summary>
    [Config(标题 = "有点太小的生物比例", 描述 = "由0.1开始递增,这项对行动中恶魔管理族和召唤物无效，以及假人和隐藏模型在编辑器中可能会失效")]
    private static float TinyMul;
    /// <summary>
    /// Bool option carrying only a 标题 and a 描述. It reads false until assigned.
    /// </summary>
    [Config(标题 = "是否开启木头分身效果", 描述 = "用于测试")]
    private static bool  TreeTest;

    /// <summary>
    /// All three strings are assigned once in the static constructor and are not readonly, so other
    /// members of the class could still replace them. The third is written with an escaped
    /// backslash, so the run-time string holds a single backslash between its two folder names.
    /// </summary>
    private static string 可修改作者, 可修改模组名字, 不准修改Path;
    /// <summary>
    /// Set to false in the static constructor, which is the value a static bool already has by
    /// default, so that assignment changes nothing on first load.
    /// </summary>
    private static bool 是否弹窗;
    /// <summary>
    /// No initializer and no constructor assignment, so all three stay null until other members of
    /// the class store objects in them. Any reader has to allow for null.
    /// </summary>
    private static GameObject MasterObject, ZombieBiteMove, ZombieExplosionPrefab;
    /// <summary>
    /// Declared internal, unlike the private fields around it, so any type in the same assembly can
    /// read or replace these two references. Both start null.
    /// </summary>
    internal static GameObject ExplodeInfectPrefab, ExplodeInfectBigPrefab;
    /// <summary>
    /// Built once by BuildAliasOrder in the static constructor. Because that constructor body runs
    /// after every static field initializer of the class, ZombieRigAlias and the other tables
    /// already hold their entries when the call is made.
    /// </summary>
    private static string[] ZombieRigAliasOrder;
    /// <summary>
    /// Each flag pairs with one field below: s_zombificationEffectResolved with
    /// s_zombificationEffect, and s_compensationTypeSearched with s_compensationType. Both flags
    /// start false and both values start null. A stored null alone cannot show whether a lookup was
    /// ever made, but the flag can.
    /// </summary>
    private static bool s_zombificationEffectResolved, s_compensationTypeSearched;
    /// <summary>
    /// Starts null. UnitEffectBase comes from the game's namespaces imported at the top.
    /// </summary>
    private static UnitEffectBase s_zombificationEffect;
    /// <summary>
    /// A System.Type reference that starts null and is read together with
    /// s_compensationTypeSearched.
    /// </summary>
    private static Type s_compensationType;

    /// <summary>
    /// Runs once, before the first access to any static member of UManager, and only after every
    /// static field initializer of the class has run. Because of that order, any table the calls in
    /// its body read is already filled.
    /// </summary>
    static UManager()
    {
        // This and the next three assignments give fixed literal values on first load; nothing
        // else in this constructor reads them.
        可修改作者 = "示例作者";
        可修改模组名字 = "僵尸mod";
        不准修改Path = "SLMApackage\\image";
        是否弹窗 = false;
        // Kept in the constructor body rather than in a field initializer, so its result does not
        // depend on where an initializer would sit among the tables declared in this file.
        ZombieRigAliasOrder = BuildAliasOrder();
    }

    /// <summary>
    /// Color32 holds bytes, and its implicit conversion to Color divides each by 255, so 235, 66
    /// and 54 become about 0.922, 0.259 and 0.212 with alpha 1. The field is readonly and seeds
    /// RedDemonColor further down.
    /// </summary>
    static readonly Color redDemonColor   = new Color32(235,  66,  54, 255);
    /// <summary>
    /// Converted the same way, 128, 32 and 22 give about 0.502, 0.125 and 0.086 with alpha 1.
    /// BlueDemonColor copies this value when its own initializer runs.
    /// </summary>
    static readonly Color blueDemonColor  = new Color32(128,  32,  22, 255);

    /// <summary>
    /// Starts empty and is left for other members to fill. Lookups ignore letter case, so "ABC" and
    /// "abc" count as one entry. Readonly fixes which set object the field points to, not what the
    /// set contains.
    /// </summary>
    static readonly HashSet<string> swordBaseRendererNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Twenty-six English unit names. Each is also a key of ZombieRigAlias and appears in the two
    /// all-zombie spawner lists of SplitProjectileTable. As a plain array, finding a name means
    /// scanning it, and the default string equality is case-sensitive, unlike the case-blind
    /// ZombieRigAlias.
    /// </summary>
    static readonly string[] ZombieSinkUnitNames = new string[] {
        "Small Zombie", "Zombie", "Running Zombie", "Zombie Raptor", "Crawling Zombie",
        "Flying Zombie", "Charger Zombie", "Seeker Zombie", "Shouting Zombie", "Jumping Zombie",
        "Cytokinesis Zombie", "Spitter Zombie", "Tank Zombie", "Giant Zombie", "Mutated Flying-Seeker Zombie",
        "Mutated Flying-Cytokinesis Zombie", "Mutated Jumping-Spitter Zombie", "Mutated Tank-Charger Zombie", "Mutated Giant-Seeker Zombie",
        "2nd Evolution Flying-Exploding-Charging Host Zombie", "2nd Evolution Flying-Shouting-Seeker Zombie", "2nd Evolution Small-Crawling-Jumping Zombie",
        "2nd Evolution Flying-Spitting-Cytokinesis Zombie",
        "Exploding Host Zombie", "Zombie Snake", "Exploding Zombie",
    };

    // 自爆类
    static readonly string[] ExplodingUnits = new string[] {
        "自爆僵尸", "自爆宿主僵尸", "二阶进化飞行自爆冲锋宿主僵尸"
    };

    // key = 召唤物中文名, value = 蓝图基名
    static readonly Dictionary<string, string> SummonTable = new Dictionary<string, string>
    {
        { "自爆宿主僵尸",         "Exploding Zombie" },
        { "二阶进化飞行自爆冲锋宿主僵尸",  "Exploding Zombie" },
        { "胞质分裂僵尸",         "Cytokinesis Zombie" },
        { "变异飞行胞质分裂僵尸", "Mutated Flying-Cytokinesis Zombie" },
    };

    // 召唤物解析后的蓝图缓存
    static readonly Dictionary<string, UnitBlueprint> SummonBlueprints = new Dictionary<string, UnitBlueprint>();
    // 自有召唤物表
    static readonly Dictionary<string, UnitBlueprint> OwnBlueprints = new Dictionary<string, UnitBlueprint>(StringComparer.Ordinal);
    // 武器 -> 召唤物名
    static readonly Dictionary<RangeWeapon, string> PendingUnitToSpawn = new Dictionary<RangeWeapon, string>();

    // ---------- 召唤冷却 ----------
    static readonly Dictionary<string, float> SummonIntervalTable = new Dictionary<string, float>
    {
        { "自爆宿主僵尸",         7.5f },
        { "二阶进化飞行自爆冲锋宿主僵尸",  20f },
        { "胞质分裂僵尸",         15f },
        { "变异飞行胞质分裂僵尸", 15f },
    };

    /// <summary>
    /// Uses the same four names as the keys of SummonTable and SummonIntervalTable, in a fixed
    /// order. Dictionary enumeration order is not part of its contract, so code that needs a stable
    /// order can use this list. Index i here matches index i of SummonIntervalOrdered. The field is
    /// readonly, but the List itself can still be changed in place.
    /// </summary>
    static readonly List<string> SummonOrdered = BuildSummonOrdered();
    /// <summary>
    /// Must stay below SummonIntervalTable. Static initializers in one file run top to bottom, and
    /// if this one ran first, TryGetValue would be called on a null dictionary and the whole type
    /// initializer would fail.
    /// </summary>
    static readonly List<string> SummonIntervalOrdered = BuildSummonIntervalOrdered();


    /// <summary>
    /// Returns a fresh List on every call, so SummonOrdered and the loop in
    /// BuildSummonIntervalOrdered each get their own object. A name added to SummonTable or
    /// SummonIntervalTable but not to this array appears in neither ordered list.
    /// </summary>
    static List<string> BuildSummonOrdered()
    {
        // The order of this array decides the order of both derived lists. It is written out by
        // hand and not taken from any dictionary.
        var list = new string[] { "自爆宿主僵尸", "二阶进化飞行自爆冲锋宿主僵尸", "胞质分裂僵尸", "变异飞行胞质分裂僵尸" };
        // Copying into a new List on each call means no two callers share one list object.
        return new List<string>(list);
    }
    /// <summary>
    /// Builds the interval column that lines up with SummonOrdered, as strings. It runs inside the
    /// initializer of SummonIntervalOrdered, so it can rely only on fields whose initializers
    /// appear above that line in this file.
    /// </summary>
    static List<string> BuildSummonIntervalOrdered()
    {
        // Gains exactly one item per name in the loop, so its Count always equals the Count of the
        // list from BuildSummonOrdered.
        var list = new List<string>();
        // Calls BuildSummonOrdered again instead of reading SummonOrdered, so the result does not
        // depend on whether SummonOrdered has been assigned yet.
        foreach (string s in BuildSummonOrdered())
        {
            // Receives the looked-up interval. When the lookup misses, the code writes "0"
            // directly and ignores this variable.
            float v;
            // InvariantCulture fixes the decimal point, so 7.5f gives "7.5" on any machine, where
            // a culture that uses a comma would give "7,5". Whole values print with no fraction,
            // so 20f gives "20". A name missing from SummonIntervalTable gives "0" instead of
            // throwing.
            list.Add(SummonIntervalTable.TryGetValue(s, out v) ? v.ToString(System.Globalization.CultureInfo.InvariantCulture) : "0");
        }
        // For the four names in BuildSummonOrdered, the returned list is ["7.5", "20", "15",
        // "15"].
        return list;
    }

    /// <summary>
    /// Holds Chinese names that are ZombieRigAlias values, for "Crawling Zombie" and "2nd Evolution
    /// Small-Crawling-Jumping Zombie". A check against this array needs the alias value, not the
    /// English unit name, and array equality is case-sensitive.
    /// </summary>
    static readonly string[] CrawlingUnits = { "爬行僵尸", "二阶进化小型爬行跳跃僵尸" };

    // 恶魔移动量调整
    struct DemonMoveSpec
    {
        /// <summary>
        /// True on every Demon key of DemonMoveTable and false on every Prop key. Prop entries
        /// leave the two reaper fields below at their struct defaults.
        /// </summary>
        public bool hasReaper;                  // 生成镰刀
        /// <summary>
        /// Values by age: (1.5,1.5,25) for the 1st, (2,2,25) for the 2nd to 4th, (1,1,25) for the
        /// 5th, and (2,2,2) from the 6th on. Prop entries leave it at Vector3.zero.
        /// </summary>
        public Vector3 reaperScale;             // 镰刀比例
        /// <summary>
        /// Only the 1st Age Demon sets this, to 100. Every other entry keeps the struct default of
        /// 0.
        /// </summary>
        public int reaperRopeSegments;          // 镰刀锁链长度(默认0)

        /// <summary>
        /// Set true on every entry of DemonMoveTable.
        /// </summary>
        public bool hasWings;                   // 生成翅膀
        /// <summary>
        /// Every entry writes 0, which is also what the struct gives when the field is left out.
        /// </summary>
        public float wingsScaleMul;             // 翅膀比例

        /// <summary>
        /// 1 for the 1st, 3rd, 6th, 10th, 11th and 12th ages, 5 for the 2nd, 4th and 5th, and 3 for
        /// the 7th to 9th. The Demon and Prop of one age always share the value.
        /// </summary>
        public float flightForceMul;            // 飞行 flightForce
        /// <summary>
        /// 5 for the 1st, 10th, 11th and 12th ages, and 1 for every other age.
        /// </summary>
        public float heightVariance;            // 飞行高度抖动
        /// <summary>
        /// 1 on every entry of DemonMoveTable.
        /// </summary>
        public float legForceMultiplier;        // 飞行腿力
        /// <summary>
        /// 10 on every entry of DemonMoveTable.
        /// </summary>
        public float rotationTorque;            // 飞行倾斜力
        /// <summary>
        /// 5 on every entry of DemonMoveTable.
        /// </summary>
        public float variationSpeed;            // 飞行抖动频率

        /// <summary>
        /// Set on every Demon key and also on the 1st Age Prop. The other Prop keys leave both
        /// dodge fields false.
        /// </summary>
        public bool setDodge;                   // 是否设置闪避
        /// <summary>
        /// True only for the 2nd to 5th Age Demons. Every other entry that sets setDodge writes
        /// false here.
        /// </summary>
        public bool dodgeEnabled;               // 闪避开关

        /// <summary>
        /// True only for the 7th Age Demon and 7th Age Prop. Every other entry leaves it false.
        /// </summary>
        public bool tintParticles;              // 粒子染色

        /// <summary>
        /// True only for the 9th Age pair, which also gives the three block values below. Every
        /// other entry leaves them at 0.
        /// </summary>
        public bool setBlock;                   // 是否设置格挡
        /// <summary>
        /// 90 on the 9th Age pair and 0 on every other entry.
        /// </summary>
        public float blockAngle;
        /// <summary>
        /// 10 on the 9th Age pair and 0 on every other entry.
        /// </summary>
        public float blockPower;
        /// <summary>
        /// 20 on the 9th Age pair and 0 elsewhere. It is an int, unlike the two float block fields
        /// above.
        /// </summary>
        public int projectilesPerBlock;
    }

    /// <summary>
    /// 23 entries: a Demon and a Prop for the 1st to 11th ages, plus the 12th Age Demon alone, so
    /// looking up "12th Age Prop" misses here although DemonWeaponTable has that key. Ordinal
    /// comparison makes keys exact and case-sensitive. DemonMoveSpec is a struct, so a value read
    /// from the table is a copy, and changing its fields leaves the stored entry as it was. A
    /// repeated key would throw inside the initializer and break the whole type.
    /// </summary>
    static readonly Dictionary<string, DemonMoveSpec> DemonMoveTable = new Dictionary<string, DemonMoveSpec>(StringComparer.Ordinal)
    {
        { "1st Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(1.5f,1.5f,25f), reaperRopeSegments = 100,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
        { "1st Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},

        { "2nd Age Demon",  new DemonMoveSpec {
            hasReaper = true,   reaperScale = new Vector3(2,2,25f),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = true }},
        { "2nd Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "3rd Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,25f),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = true }},
        { "3rd Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "4th Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,25f),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = true }},
        { "4th Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "5th Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(1,1,25f),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = true }},
        { "5th Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 5f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "6th Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
        { "6th Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "7th Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            tintParticles = true }},
        { "7th Age Demon",  new DemonMoveSpec {
            hasReaper = true,  reaperScale = new Vector3(2, 2, 2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false, tintParticles = true }},

        { "8th Age Demon",  new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
        { "8th Age Prop",   new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "9th Age Demon",  new DemonMoveSpec {
            hasReaper = true,   reaperScale = new Vector3(2, 2, 2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false,
            setBlock = true, blockAngle = 90, blockPower = 10, projectilesPerBlock = 20 }},
        { "9th Age Prop",   new DemonMoveSpec {
            hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 3f, heightVariance = 1f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setBlock = true, blockAngle = 90, blockPower = 10, projectilesPerBlock = 20 }},

        { "10th Age Demon", new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
        { "10th Age Prop",  new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "11th Age Demon", new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
        { "11th Age Prop",  new DemonMoveSpec { hasReaper = false,
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f }},

        { "12th Age Demon", new DemonMoveSpec { hasReaper = true,  reaperScale = new Vector3(2,2,2),
            hasWings = true,     wingsScaleMul = 0f,
            flightForceMul = 1f, heightVariance = 5f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 5f,
            setDodge = true, dodgeEnabled = false }},
    };

    // ---------- 恶魔衣服染色(各个部位分开染)----------
    static readonly Color DemonColor0 = new Color(0.496929f, 0.021949f, 0.014947f);                       // 红
    /// <summary>
    /// Each three-argument Color constructor here sets alpha to 1, unlike Color.clear, whose four
    /// components are all 0. DemonColor0 above fills the 1st and 2nd Age pairs and slot 0 of the
    /// 12th Age Demon. This colour fills the 4th Age pair and slot 3 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor1 = new Color(0.01171875f, 0.43359375f, 0.984375f);                     // 蓝
    /// <summary>
    /// Fills every slot of the 3rd Age pair and slot 2 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor2 = new Color(0.09765625f, 0.91796875f, 0.9765625f);                    // 青
    /// <summary>
    /// Fills every slot of the 5th Age pair and slot 4 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor3 = new Color(0.5171875f, 0.13359375f, 0.484375f);                      // 紫
    /// <summary>
    /// Fills only the 11th Age pair and takes no slot in the mixed 12th Age Demon array.
    /// </summary>
    static readonly Color DemonColor4 = new Color(0.95703125f, 0.4609375f, 0f);                             // 橙
    /// <summary>
    /// Fills the 9th Age pair, gives their cleared slot 4 through DemonClothSlot4Colors, and fills
    /// slot 6 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor5 = new Color(0.2f, 0.2f, 0.2f);                                        // 黑
    /// <summary>
    /// Fills every slot of the 8th Age pair and slot 5 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor6 = new Color(0.36328125f, 0.984375f, 0.9765625f);                      // 亮青
    /// <summary>
    /// Fills the 10th Age pair, gives their cleared slot 4 through DemonClothSlot4Colors, and fills
    /// slot 1 of the 12th Age Demon.
    /// </summary>
    static readonly Color DemonColor7 = new Color(0.0546875f, 0.5859375f, 0.1953125f);                      // 绿
    /// <summary>
    /// This fills the 6th Age pair's slots except slot 4. That slot is Color.clear in
    /// DemonClothTable, and the colour comes from DemonClothSlot4Colors instead.
    /// </summary>
    static readonly Color DemonColor8 = new Color(0.99609375f, 0.0390625f, 0.66015625f);                    // 粉
    /// <summary>
    /// This fills the 7th Age pair's slots except slot 4. For the 6th, 7th, 9th and 10th Age pairs,
    /// slot 4 in DemonClothTable is Color.clear. DemonClothSlot4Colors holds the matching age colour
    /// for exactly those eight keys, so the two tables must be changed together.
    /// </summary>
    static readonly Color DemonColor9 = new Color(0.984375f, 0.01171875f, 0.01171875f);                     // 红橙
    // 各恶魔衣物槽的染色表
    static readonly Dictionary<string, Color[]> DemonClothTable = new Dictionary<string, Color[]>(StringComparer.Ordinal)
    {
        { "1st Age Demon", new Color[] { DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0 } },
        { "1st Age Prop", new Color[] { DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0 } },

        { "2nd Age Demon", new Color[] { DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0,DemonColor0 } },
        { "2nd Age Prop", new Color[] { DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0, DemonColor0,DemonColor0 } },

        { "3rd Age Demon", new Color[] { DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2,DemonColor2 } },
        { "3rd Age Prop", new Color[] { DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2, DemonColor2,DemonColor2 } },

        { "4th Age Demon", new Color[] { DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1,DemonColor1 } },
        { "4th Age Prop", new Color[] { DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1, DemonColor1,DemonColor1 } },

        { "5th Age Demon", new Color[] { DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3,DemonColor3 } },
        { "5th Age Prop", new Color[] { DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3, DemonColor3,DemonColor3 } },

        { "6th Age Demon", new Color[] { DemonColor8, DemonColor8, DemonColor8, DemonColor8, Color.clear, DemonColor8, DemonColor8 } },
        { "6th Age Prop", new Color[] { DemonColor8, DemonColor8, DemonColor8, DemonColor8, Color.clear, DemonColor8, DemonColor8 } },

        { "7th Age Demon", new Color[] { DemonColor9, DemonColor9, DemonColor9, DemonColor9, Color.clear, DemonColor9, DemonColor9 } },
        { "7th Age Prop", new Color[] { DemonColor9, DemonColor9, DemonColor9, DemonColor9, Color.clear, DemonColor9, DemonColor9 } },

        { "8th Age Demon", new Color[] { DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6 } },
        { "8th Age Prop", new Color[] { DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6, DemonColor6 } },

        { "9th Age Demon", new Color[] { DemonColor5, DemonColor5, DemonColor5, DemonColor5, Color.clear, DemonColor5, DemonColor5 } },
        { "9th Age Prop", new Color[] { DemonColor5, DemonColor5, DemonColor5, DemonColor5, Color.clear, DemonColor5, DemonColor5 } },

        { "10th Age Demon", new Color[] { DemonColor7, DemonColor7, DemonColor7, DemonColor7, Color.clear, DemonColor7, DemonColor7 } },
        { "10th Age Prop", new Color[] { DemonColor7, DemonColor7, DemonColor7, DemonColor7, Color.clear, DemonColor7, DemonColor7 } },

        { "11th Age Demon", new Color[] { DemonColor4, DemonColor4, DemonColor4, DemonColor4,  DemonColor4, DemonColor4, DemonColor4, DemonColor4 } },
        { "11th Age Prop", new Color[] { DemonColor4, DemonColor4, DemonColor4, DemonColor4, DemonColor4, DemonColor4, DemonColor4, DemonColor4 } },

        { "12th Age Demon", new Color[] { DemonColor0, DemonColor7, DemonColor2, DemonColor1, DemonColor3,DemonColor6, DemonColor5 } },
    };
    // 第 4 槽的染色值
    static readonly Dictionary<string, Color> DemonClothSlot4Colors = new Dictionary<string, Color>(StringComparer.Ordinal)
    {
        { "6th Age Demon", DemonColor8 },
        { "6th Age Prop", DemonColor8 },
        { "7th Age Demon", DemonColor9 },
        { "7th Age Prop", DemonColor9 },
        { "9th Age Demon", DemonColor5 },
        { "9th Age Prop", DemonColor5 },
        { "10th Age Demon", DemonColor7 },
        { "10th Age Prop", DemonColor7 },
    };

    // ---------- 子物体移动量调整(Fire tornado / Tree / Dragon)----------
    struct SubunitMoveSpec
    {
        // 飞行
        public bool hasWings;
        /// <summary>
        /// The two entries that give wings, Dragon and Dragonrider1, both write 0 here. Every other
        /// key leaves it at 0 too.
        /// </summary>
        public float wingsScaleMul;

        /// <summary>
        /// 10 for Dragon, 5 for Dragonrider1, and 0 for every other key of SubunitMoveTable.
        /// </summary>
        public float flightForceMul;
        /// <summary>
        /// 10 for Dragon and Dragonrider1, and 0 for every other key.
        /// </summary>
        public float heightVariance;

        /// <summary>
        /// 1 on Dragon and Dragonrider1, the only entries with wings. Every other key leaves it at
        /// 0.
        /// </summary>
        public float legForceMultiplier;
        /// <summary>
        /// 10 on Dragon and Dragonrider1 and 0 elsewhere.
        /// </summary>
        public float rotationTorque;
        /// <summary>
        /// 10 on Dragon and Dragonrider1, twice the 5 that every DemonMoveTable entry uses.
        /// </summary>
        public float variationSpeed;

        // 旋转
        public bool hasSpin;
        /// <summary>
        /// Dragon is the only entry that writes 0. Every other entry writes +1, including the six
        /// Tree keys, whose hasSpin is false.
        /// </summary>
        public int spinDir;                     // 0=自动, 1=正转
        /// <summary>
        /// 3 for "Fire tornado", 1 for "Fire tornado1" to "Fire tornado5", 5 for the Tree and
        /// Dragonrider keys, and 30 for Dragon.
        /// </summary>
        public float spinForceMul;

        // 闪避
        public bool hasDodge;
        /// <summary>
        /// Set only on Dragon, to 1.5, together with hasDodge. Every other key leaves both at their
        /// defaults.
        /// </summary>
        public float dodgeForceMul;

        /// <summary>
        /// Only Dragon turns this on.
        /// </summary>
        public bool hasAimForUnitTarget;
        /// <summary>
        /// 50 on Dragon and 0 on every other key.
        /// </summary>
        public float aimLerpSpeed;

        /// <summary>
        /// True on all six Fire tornado keys and on no other key.
        /// </summary>
        public bool hasConditional;
        /// <summary>
        /// Every entry that sets hasConditional writes 0 here, the same value a struct field takes
        /// when left out.
        /// </summary>
        public float conditionalExtraRange;
        /// <summary>
        /// True on all six Fire tornado keys, the same entries that set hasConditional.
        /// </summary>
        public bool conditionalControllable;

        /// <summary>
        /// True on the six Tree keys. Those entries also set hasSpin false while still writing
        /// spinDir and spinForceMul values.
        /// </summary>
        public bool disableSpin;                // 禁用旋转
        /// <summary>
        /// Written false on the Fire tornado and Tree keys and left false on the rest, so no entry
        /// of SubunitMoveTable sets it true.
        /// </summary>
        public bool setTurnado;

        /// <summary>
        /// No entry of SubunitMoveTable sets this, so it is 0 for every key.
        /// </summary>
        public int touchInfectCount;
        /// <summary>
        /// Never set in SubunitMoveTable, so it is 0 for every key. DemonWeaponSpec has a
        /// touchInfectCount field but no zombieInfectCount.
        /// </summary>
        public int zombieInfectCount;

        // 粒子
        public bool tintParticles;
        /// <summary>
        /// 1.25 on all six Fire tornado keys and 0 elsewhere.
        /// </summary>
        public float particleScaleMul;
        /// <summary>
        /// 0.5 on "Fire tornado" and 1 on "Fire tornado1" to "Fire tornado5". The other keys leave
        /// it at 0.
        /// </summary>
        public float particlePlaybackSpeedMul;
    }

    /// <summary>
    /// 16 keys in four groups: six Fire tornado, six Tree, Dragon, and three Dragonrider. "Fire
    /// tornado" and "Tree" are the names DemonProjTable gives in usUnits for the 7th and 10th Age
    /// pairs, and the six Fire tornado keys also have DemonRigTable entries. Keys compare
    /// ordinally. Fields an entry leaves out take their zero defaults.
    /// </summary>
    static readonly Dictionary<string, SubunitMoveSpec> SubunitMoveTable = new Dictionary<string, SubunitMoveSpec>(StringComparer.Ordinal)
    {
        { "Fire tornado",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 3f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =0.5f} },
        { "Fire tornado1",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 1f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =1f} },
        { "Fire tornado2",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 1f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =1f} },
        { "Fire tornado3",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 1f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =1f} },
        { "Fire tornado4",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 1f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =1f} },
        { "Fire tornado5",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 1f,
            setTurnado = false,
            hasConditional = true, conditionalExtraRange = 0f, conditionalControllable = true,tintParticles = true,particleScaleMul=1.25f,particlePlaybackSpeedMul =1f} },// Tree 禁用旋转
        { "Tree",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Tree1",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Tree2",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Tree3",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Tree4",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Tree5",          new SubunitMoveSpec { hasSpin = false, spinDir = +1, spinForceMul = 5f,
            setTurnado = false, disableSpin = true } },
        { "Dragon",        new SubunitMoveSpec { hasWings = true, wingsScaleMul = 0f, flightForceMul = 10f, heightVariance = 10f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 10f,
            hasSpin = true, spinDir = 0, spinForceMul = 30,
            hasDodge = true, dodgeForceMul = 1.5f,
            hasAimForUnitTarget = true, aimLerpSpeed = 50f } },
        { "Dragonrider1",  new SubunitMoveSpec { hasWings = true, wingsScaleMul = 0f, flightForceMul = 5f, heightVariance = 10f, legForceMultiplier = 1f, rotationTorque = 10f, variationSpeed = 10f,
            hasSpin = true, spinDir = +1, spinForceMul = 5f } },
        { "Dragonrider2",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 5f } },
        { "Dragonrider3",  new SubunitMoveSpec { hasSpin = true, spinDir = +1, spinForceMul = 5f } },
    };


    /// <summary>
    /// One demon's mesh hiding, melee and ranged settings, and hold poses. DemonWeaponTable gives
    /// one per key, and any field an entry leaves out is 0, false, null or Vector3.zero. As a
    /// struct, a value read from the table is a copy.
    /// </summary>
    struct DemonWeaponSpec
    {
        // 隐藏模型
        public int hideMeshKind;
        /// <summary>
        /// hideMeshKind above is 1 for the 1st to 3rd ages, 2 for the 4th to 7th, and 0 from the
        /// 8th on. This flag is true only for the 1st Age pair.
        /// </summary>
        public bool hideMeshOnMelee;
        /// <summary>
        /// True for the 1st to 7th ages. From the 8th age on, neither hide flag is set.
        /// </summary>
        public bool hideMeshOnRange;

        // 近战
        public bool hasMelee;
        /// <summary>
        /// True on every entry that has hasMelee. The 10th Age pair and the 12th Age Demon have no
        /// melee and leave both flags false.
        /// </summary>
        public bool zombify;
        /// <summary>
        /// True wherever hasMelee is set, as with zombify above.
        /// </summary>
        public bool ignoreTeamMates;

        /// <summary>
        /// True on every entry with melee, and false on the three entries that have none: both 10th
        /// Age keys and the 12th Age Demon.
        /// </summary>
        public bool applyMeleeScale;
        /// <summary>
        /// 2 on most melee entries. It is 0 on the 1st Age Demon, 1 on the 1st Age Prop, and left
        /// at 0 on the 11th Age pair, which sets meleeScaleAbsolute instead.
        /// </summary>
        public float meleeScaleMul;
        /// <summary>
        /// Only the 11th Age pair sets this, to 1.5, while leaving meleeScaleMul at 0.
        /// </summary>
        public float meleeScaleAbsolute;

        /// <summary>
        /// 2 for the 1st age, 1 for the 11th, and 1.5 for every other entry with melee.
        /// </summary>
        public float meleeCooldown;
        /// <summary>
        /// True on every melee entry except the 11th Age pair, which explicitly writes false.
        /// </summary>
        public bool copyGiantPunchForceCurve;
        /// <summary>
        /// True on every melee entry, the 11th Age pair included.
        /// </summary>
        public bool copyGiantPunchMaxRange;
        /// <summary>
        /// True only for the 1st Age pair.
        /// </summary>
        public bool copyGiantPunchHoldable;
        /// <summary>
        /// 3 on most melee entries, 6 on the 9th Age pair, and 4 on the 11th.
        /// </summary>
        public float curveForceMul;
        /// <summary>
        /// -3 for the 1st age and -2 for every other melee entry.
        /// </summary>
        public float yTargetOffset;
        /// <summary>
        /// 10 on the 9th and 11th Age pairs and 0 on every other entry.
        /// </summary>
        public float requiredPowerToParry;
        /// <summary>
        /// True only for the 1st Age pair.
        /// </summary>
        public bool canDealDamageOutSideOfSwing;

        /// <summary>
        /// 500 for the Demon keys of the 1st to 9th ages and for the 9th Age Prop. 200 for the
        /// other Prop keys up to the 8th age and for the 12th Age Prop. 350 for both 11th Age keys,
        /// and 0 on the three entries without melee.
        /// </summary>
        public float damage;

        /// <summary>
        /// 3.5 for the 1st age and 2 for every other melee entry.
        /// </summary>
        public float onImpactForceMul;

        /// <summary>
        /// 1 for the 1st age, 0.1 for the 9th and 11th, and 0.2 for the other melee entries.
        /// </summary>
        public float collisionCooldown;

        /// <summary>
        /// True for the 1st to 8th ages and for the 12th Age Prop. Every other entry leaves it
        /// false.
        /// </summary>
        public bool copyVocalRef;

        /// <summary>
        /// 1 on every entry that has melee and 0 on the three that do not.
        /// </summary>
        public int demonHandCount;

        /// <summary>
        /// Set only on the 1st Age pair: 25 for the Demon and 14 for the Prop.
        /// </summary>
        public int demonInfectCount;
        /// <summary>
        /// 15 for the 2nd to 8th ages and the 12th Age Prop, 12 for the 9th, and 6 for the 11th.
        /// The 1st Age pair uses demonInfectCount and leaves this at 0.
        /// </summary>
        public int touchInfectCount;

        // 远程
        public bool hasRange;
        /// <summary>
        /// A weapon name string, set only for the 1st to 8th ages: HarpoonGun for the 1st,
        /// Bow_Cupid for the 6th, Throw_Thunderbolt for the 8th, and BowFirework for the other ages
        /// in that range. From the 9th age on it stays null.
        /// </summary>
        public string rangeObjectSource;
        /// <summary>
        /// Prop keys often wait twice as long as their Demon: 10 against 20 for the 2nd to 6th and
        /// the 11th ages, and 8 against 16 for the 7th. Otherwise it is 2.5 for both 1st Age keys,
        /// 3.5 against 5 for the 8th, 40 against 45 for the 9th, 20 for both 10th Age keys, and 18
        /// for the 12th Age Demon.
        /// </summary>
        public float rangeCooldown;
        /// <summary>
        /// 50 and 25 for the 1st Age Demon and Prop, 30 and 15 for the 8th, 40 and 20 for the 9th,
        /// 5 for both 10th Age keys, 2 for the 12th Age Demon, and 1 for every other ranged entry.
        /// </summary>
        public int rangeNumberOfObjects;
        /// <summary>
        /// 15 for the 1st age, 10 for the 2nd, 2 for the 3rd, 5 for the 4th to 8th, and 50 from the
        /// 9th on.
        /// </summary>
        public float rangeSpread;
        /// <summary>
        /// 5 on every ranged entry except the 8th Age pair, which uses 10.
        /// </summary>
        public float rangeProjectileSpeedSpread;
        /// <summary>
        /// 1.2 for the Demon keys of the 2nd to 6th ages, with their Props at 2 or 2.5. It is 2 for
        /// both 1st Age keys, 1.5 for both 7th, 25 for the 8th, and 0.9 from the 9th on.
        /// </summary>
        public float rangeChargeMul;
        /// <summary>
        /// 4 for the 1st to 7th ages and 5 from the 8th on.
        /// </summary>
        public float rangeMaxRangeMul;
        /// <summary>
        /// True for the 1st to 8th ages. From the 9th on it is written false and
        /// rangePositionOffset keeps Vector3.zero.
        /// </summary>
        public bool applyRangePositionOffset;
        /// <summary>
        /// (0,1,0) for the 1st age, (0,0,0.5) for the 2nd to 7th, and (0,1000,0) for the 8th.
        /// </summary>
        public Vector3 rangePositionOffset;
        /// <summary>
        /// True on every entry with range. The 12th Age Prop has no range and leaves it false.
        /// </summary>
        public bool applyRangeScale;
        /// <summary>
        /// 0 on every entry except the 1st Age Prop, which uses 1.
        /// </summary>
        public float rangeScaleMul;
        /// <summary>
        /// No entry in DemonWeaponTable sets this, so it is 0 for every key.
        /// </summary>
        public float rangeScaleAbsolute;
        /// <summary>
        /// True only for the 8th Age pair.
        /// </summary>
        public bool rangeRecolor;
        /// <summary>
        /// 0 for the 1st and 8th ages, 2 for the 2nd to 7th, and 1 from the 9th on. Every entry
        /// with 1 also sets applyRangeHold and writes applyRangePositionOffset false.
        /// </summary>
        public int rangeRigMode;
        /// <summary>
        /// 5 for the 9th Age pair and the 12th Age Demon, and 2.5 for the 10th. Every other entry
        /// leaves it at 0, the 11th age included.
        /// </summary>
        public float rangeDelayPerSpawn;
        /// <summary>
        /// 5 and 3 for the 9th Age Demon and Prop, 1 for both 10th Age keys, 5 for the 12th Age
        /// Demon, and 0 elsewhere.
        /// </summary>
        public int rangeMaxProjectilesPerFrame;

        // 远程持握
        public bool applyRangeHold;
        /// <summary>
        /// Vector3.forward on the entries that set applyRangeHold, except the 10th and 11th Age
        /// Props, which use Vector3.right.
        /// </summary>
        public Vector3 rangeHoldForwardRotation;
        /// <summary>
        /// (0,-1,0) on every entry that sets applyRangeHold, which are the 9th to 11th Age pairs
        /// and the 12th Age Demon.
        /// </summary>
        public Vector3 rangeHoldRelativePosition;

        // 近战持握
        public bool applyMeleeHold;
        /// <summary>
        /// 3 on every entry that sets applyMeleeHold.
        /// </summary>
        public float meleeLookAtWhenWithin;
        /// <summary>
        /// Vector3.right on every entry with applyMeleeHold except the 11th Age Demon, which uses
        /// Vector3.forward.
        /// </summary>
        public Vector3 meleeHoldForwardRotation;
        /// <summary>
        /// (0,0,0.5) on every entry with applyMeleeHold. That flag is set for the 2nd to 9th ages,
        /// the 11th, and the 12th Age Prop.
        /// </summary>
        public Vector3 meleeHoldRelativePosition;
        /// <summary>
        /// Grouped with the melee hold fields, but no entry sets it, so it is 0 for every key.
        /// </summary>
        public float rangeLookAtWhenWithin;
    }

    /// <summary>
    /// 24 entries, a Demon and a Prop for each of the 12 ages. Among the per-age tables in this
    /// class it is the only one with a "12th Age Prop" key. The 10th Age pair and the 12th Age
    /// Demon have no melee, and the 12th Age Prop has no range. Ordinal keys apply, and a duplicate
    /// key would throw during type initialization.
    /// </summary>
    static readonly Dictionary<string, DemonWeaponSpec> DemonWeaponTable = new Dictionary<string, DemonWeaponSpec>(StringComparer.Ordinal)
    {
        { "1st Age Demon", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = true, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=0,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 2, curveForceMul=3, yTargetOffset = -3, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            canDealDamageOutSideOfSwing=true, damage = 500,
            onImpactForceMul = 3.5f, collisionCooldown = 1, copyVocalRef = true, copyGiantPunchHoldable = true,
            demonHandCount = 1, demonInfectCount = 25,
            hasRange = true, rangeObjectSource="HarpoonGun", rangeCooldown=2.5f, rangeNumberOfObjects=50, rangeSpread = 15, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,1f,0), rangeRigMode=0
        }},
        { "1st Age Prop", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = true, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=1,
            applyRangeScale = true, rangeScaleMul=1,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 2, curveForceMul=3, yTargetOffset = -3, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            canDealDamageOutSideOfSwing=true, damage = 200,
            onImpactForceMul = 3.5f, collisionCooldown = 1, copyVocalRef = true, copyGiantPunchHoldable = true,
            demonHandCount = 1, demonInfectCount = 14,
            hasRange = true, rangeObjectSource="HarpoonGun", rangeCooldown=2.5f, rangeNumberOfObjects=25, rangeSpread = 15, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,1f,0), rangeRigMode=0
        }},
        { "2nd Age Demon", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 10, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.2f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "2nd Age Prop", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 10, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "3rd Age Demon", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 2, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.2f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "3rd Age Prop", new DemonWeaponSpec {
            hideMeshKind = 1, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 2, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "4th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.2f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "4th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2.5f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "5th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.2f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "5th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2.5f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "6th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="Bow_Cupid", rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.2f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "6th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="Bow_Cupid", rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 2, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "7th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=8, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.5f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "7th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 2, hideMeshOnMelee = false, hideMeshOnRange = true,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="BowFirework", rangeCooldown=16, rangeNumberOfObjects=1, rangeSpread = 5, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 1.5f, rangeMaxRangeMul = 4,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,0,0.5f), rangeRigMode=2
        }},
        { "8th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="Throw_Thunderbolt", rangeCooldown=3.5f, rangeNumberOfObjects=30, rangeSpread = 5, rangeProjectileSpeedSpread = 10,
            rangeChargeMul = 25f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,1000,0), rangeRecolor = true, rangeRigMode=0
        }},
        { "8th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15,
            hasRange = true, rangeObjectSource="Throw_Thunderbolt", rangeCooldown=5, rangeNumberOfObjects=15, rangeSpread = 5, rangeProjectileSpeedSpread = 10,
            rangeChargeMul = 25f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = true, rangePositionOffset = new Vector3(0,1000,0), rangeRecolor = true, rangeRigMode=0
        }},
        { "9th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasRange = true, rangeCooldown=40, rangeNumberOfObjects=40, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeDelayPerSpawn = 5, rangeMaxProjectilesPerFrame = 5, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.forward, rangeHoldRelativePosition = new Vector3(0,-1,0),
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=6, requiredPowerToParry=10, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.1f,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 12
        }},
        { "9th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleMul=2,
            applyRangeScale = true, rangeScaleMul=0,
            hasRange = true, rangeCooldown=45, rangeNumberOfObjects=20, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeDelayPerSpawn = 5, rangeMaxProjectilesPerFrame = 3, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.forward, rangeHoldRelativePosition = new Vector3(0,-1,0),
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=6, requiredPowerToParry=10, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 500,
            onImpactForceMul = 2, collisionCooldown = 0.1f,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 12
        }},
        { "10th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyRangeScale = true, rangeScaleMul=0,
            hasRange = true, rangeCooldown=20, rangeNumberOfObjects=5, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeDelayPerSpawn = 2.5f, rangeMaxProjectilesPerFrame = 1, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.forward, rangeHoldRelativePosition = new Vector3(0,-1,0)
        }},
        { "10th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyRangeScale = true, rangeScaleMul=0,
            hasRange = true, rangeCooldown=20, rangeNumberOfObjects=5, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeDelayPerSpawn = 2.5f, rangeMaxProjectilesPerFrame = 1, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.right, rangeHoldRelativePosition = new Vector3(0,-1,0)
        }},
        { "11th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleAbsolute=1.5f,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1, curveForceMul=4, requiredPowerToParry=10, yTargetOffset = -2, copyGiantPunchForceCurve = false, copyGiantPunchMaxRange = true,
            damage = 350,
            onImpactForceMul = 2, collisionCooldown = 0.1f,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.forward, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 6,
            hasRange = true, rangeCooldown=10, rangeNumberOfObjects=1, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.forward, rangeHoldRelativePosition = new Vector3(0,-1,0)
        }},
        { "11th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleAbsolute=1.5f,
            applyRangeScale = true, rangeScaleMul=0,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1, curveForceMul=4, requiredPowerToParry=10, yTargetOffset = -2, copyGiantPunchForceCurve = false, copyGiantPunchMaxRange = true,
            damage = 350,
            onImpactForceMul = 2, collisionCooldown = 0.1f,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 6,
            hasRange = true, rangeCooldown=20, rangeNumberOfObjects=1, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.right, rangeHoldRelativePosition = new Vector3(0,-1,0)
        }},
        { "12th Age Demon", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyRangeScale = true, rangeScaleMul=0,
            hasRange = true, rangeCooldown=18, rangeNumberOfObjects=2, rangeSpread = 50, rangeProjectileSpeedSpread = 5,
            rangeChargeMul = 0.9f, rangeMaxRangeMul = 5,
            applyRangePositionOffset = false, rangeDelayPerSpawn = 5, rangeMaxProjectilesPerFrame = 5, rangeRigMode = 1,
            applyRangeHold = true, rangeHoldForwardRotation = Vector3.forward, rangeHoldRelativePosition = new Vector3(0,-1,0)
        }},
        { "12th Age Prop", new DemonWeaponSpec {
            hideMeshKind = 0,
            applyMeleeScale = true, meleeScaleMul = 2,
            hasMelee = true, zombify = true, ignoreTeamMates = true,
            meleeCooldown = 1.5f, curveForceMul=3, yTargetOffset = -2, copyGiantPunchForceCurve = true, copyGiantPunchMaxRange = true,
            damage = 200,
            onImpactForceMul = 2, collisionCooldown = 0.2f, copyVocalRef = true,
            applyMeleeHold = true, meleeHoldForwardRotation = Vector3.right, meleeHoldRelativePosition = new Vector3(0,0,0.5f),
            meleeLookAtWhenWithin = 3,
            demonHandCount = 1, touchInfectCount = 15
        }},
    };

    /// <summary>
    /// Not readonly, so it can be reassigned at run time. The three-argument constructor gives
    /// alpha 1.
    /// </summary>
    static Color ZombieHookGreen = new Color(0.339906f, 0.860533f, 0.295041f);

    /// <summary>
    /// This is initialised from redDemonColor, so it holds the same values. The two names differ
    /// only in case. This field is not readonly, so any code can reassign it at run time, while the
    /// readonly one cannot change.
    /// </summary>
    static Color RedDemonColor  = redDemonColor;
    /// <summary>
    /// Copies blueDemonColor when this initializer runs. Color is a struct, so the two fields hold
    /// separate values, and reassigning one later leaves the other unchanged. It depends on
    /// blueDemonColor being declared earlier in this file, because a static field read before its
    /// own initializer has run is still default, which for Color is (0,0,0,0).
    /// </summary>
    static Color BlueDemonColor = blueDemonColor;

    /// <summary>
    /// Per-key rig data: eight body-part scale vectors plus colours, multipliers and a rig array.
    /// DemonRigTable fills it only through Rig, so which argument reaches which field is decided by
    /// that helper.
    /// </summary>
    struct DemonRigSpec
    {
        /// <summary>
        /// Eight vectors, and every Rig call in DemonRigTable passes exactly eight part vectors
        /// after its first three arguments.
        /// </summary>
        public Vector3 head, neck, shoulderL, shoulderR, waist, handL, handR, torso;
        /// <summary>
        /// None of the colour, multiplier, rig0 or rig2Mul fields is named in DemonRigTable. Their
        /// values come from what Rig stores.
        /// </summary>
        public Color redColor;
        public Color blueColor;
        public float forceMul;
        public float legAngleMul;
        public float torsoAngleMul;
        public Vector3 rig0;
        public float rig2Mul;
        /// <summary>
        /// An array inside a struct, so copying a DemonRigSpec copies the reference and not the
        /// elements. Two copies share one array, and a change through one shows through the other.
        /// </summary>
        public Vector3[] rigs;
        public bool killAfter;
    }

    /// <summary>
    /// 29 entries: a Demon and a Prop for the 1st to 11th ages, the 12th Age Demon, and six Fire
    /// tornado keys. Each Rig call passes a vector, a float, a bool and eight part vectors. The
    /// bool is false for every Demon and Fire tornado key and true for every Prop key. The float
    /// runs from 0.85 for the 6th and 11th ages to 1.7 for the 1st and 2nd. Every Fire tornado
    /// entry repeats the 12th Age Demon's arguments exactly.
    /// </summary>
    static readonly Dictionary<string, DemonRigSpec> DemonRigTable = new Dictionary<string, DemonRigSpec>(StringComparer.Ordinal)
    {
        { "1st Age Demon",  Rig(new Vector3(1,1,1), 1.7f, false,
            new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },
        { "1st Age Prop",   Rig(new Vector3(1,1,1), 1.7f, true,
            new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },

        { "2nd Age Demon",  Rig(new Vector3(1.5f,1.5f,1), 1.7f, false,
            new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,1,3), new Vector3(3,1,3), new Vector3(3,1,3), new Vector3(3,1,3)) },
        { "2nd Age Prop",   Rig(new Vector3(1.5f,1.5f,1), 1.7f, true,
            new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,1,3), new Vector3(3,1,3), new Vector3(3,1,3), new Vector3(3,1,3)) },

        { "3rd Age Demon",  Rig(new Vector3(1.5f,1.5f,1), 1.2f, false,
            new Vector3(1,3,1), new Vector3(3,2,1), new Vector3(1,3,1), new Vector3(3,0.5f,1), new Vector3(2,1,3), new Vector3(3,1,2), new Vector3(3,1,1), new Vector3(3,1,5)) },
        { "3rd Age Prop",   Rig(new Vector3(1.5f,1.5f,1), 1.2f, true,
            new Vector3(1,3,1), new Vector3(3,2,1), new Vector3(1,3,1), new Vector3(3,0.5f,1), new Vector3(2,1,3), new Vector3(3,1,2), new Vector3(3,1,1), new Vector3(3,1,5)) },

        { "4th Age Demon",  Rig(new Vector3(1,1,1), 1f, false,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(3,3,1), new Vector3(1,1,1), new Vector3(3,1,3), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },
        { "4th Age Prop",   Rig(new Vector3(1,1,1), 1f, true,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(3,3,1), new Vector3(1,1,1), new Vector3(3,1,3), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },

        { "5th Age Demon",  Rig(new Vector3(1,1,1), 1.5f, false,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },
        { "5th Age Prop",   Rig(new Vector3(1,1,1), 1.5f, true,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },

        { "6th Age Demon",  Rig(new Vector3(1,1,1), 0.85f, false,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },
        { "6th Age Prop",   Rig(new Vector3(1,1,1), 0.85f, true,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(2,2,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },

        { "7th Age Demon",  Rig(new Vector3(1,2,1), 1.15f, false,
            new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },
        { "7th Age Prop",   Rig(new Vector3(1,2,1), 1.15f, true,
            new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(3,3,1), new Vector3(2,2,1), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2), new Vector3(2,1,2)) },

        { "8th Age Demon",  Rig(new Vector3(2,1,1), 1.5f, false,
            new Vector3(2,3,1), new Vector3(3,1,1), new Vector3(1,1,1), new Vector3(4,4,1), new Vector3(2,1,1), new Vector3(2,1,1), new Vector3(1,1,2), new Vector3(1,1,2)) },
        { "8th Age Prop",   Rig(new Vector3(2,1,1), 1.5f, true,
            new Vector3(2,3,1), new Vector3(3,1,1), new Vector3(1,1,1), new Vector3(4,4,1), new Vector3(2,1,1), new Vector3(2,1,1), new Vector3(1,1,2), new Vector3(1,1,2)) },

        { "9th Age Demon",  Rig(new Vector3(1,1,1), 1.25f, false,
            new Vector3(1,1,1), new Vector3(1,3,1), new Vector3(3,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },
        { "9th Age Prop",   Rig(new Vector3(1,1,1), 1.25f, true,
            new Vector3(1,1,1), new Vector3(1,3,1), new Vector3(3,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },

        { "10th Age Demon", Rig(new Vector3(1,1,1), 1.5f, false,
            new Vector3(1,1,1), new Vector3(2,3,1), new Vector3(3,2,1), new Vector3(1,1,1), new Vector3(2,1,2), new Vector3(2,1,3), new Vector3(3,1,1), new Vector3(1,1,1)) },
        { "10th Age Prop",  Rig(new Vector3(1,1,1), 1.5f, true,
            new Vector3(1,1,1), new Vector3(2,3,1), new Vector3(3,2,1), new Vector3(1,1,1), new Vector3(2,1,2), new Vector3(2,1,3), new Vector3(3,1,1), new Vector3(1,1,1)) },

        { "11th Age Demon", Rig(new Vector3(1,1,1), 0.85f, false,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },
        { "11th Age Prop",  Rig(new Vector3(1,1,1), 0.85f, true,
            new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1), new Vector3(1,1,1)) },


        { "12th Age Demon", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },

        // 火龙卷
        { "Fire tornado",  Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
        { "Fire tornado1", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
        { "Fire tornado2", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
        { "Fire tornado3", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
        { "Fire tornado4", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
        { "Fire tornado5", Rig(new Vector3(1,2,1), 1f, false,
            new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,1,2), new Vector3(1,2,1), new Vector3(2,1,1), new Vector3(1,2,1), new Vector3(1,2,1), new Vector3(1,2,1)) },
    };

    /// <summary>
    /// Starts empty and uses the default string comparer, which matches exact case just as
    /// StringComparer.Ordinal does. It is not readonly, so the dictionary object itself can also be
    /// replaced.
    /// </summary>
    static Dictionary<string, int> rigAttempts = new Dictionary<string, int>();

    // 僵尸英文名 -> 中文名
    static Dictionary<string, string> ZombieRigAlias = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        { "Zombie", "僵尸" }, { "Zombie Raptor", "僵尸迅猛龙" }, { "Zombie Snake", "僵尸蛇" }, { "Small Zombie", "小型僵尸" },
        { "2nd Evolution Small-Crawling-Jumping Zombie", "二阶进化小型爬行跳跃僵尸" },
        { "Exploding Zombie", "自爆僵尸" }, { "Exploding Host Zombie", "自爆宿主僵尸" },
        { "2nd Evolution Flying-Exploding-Charging Host Zombie", "二阶进化飞行自爆冲锋宿主僵尸" },
        { "Giant Zombie", "巨型僵尸" }, { "Mutated Giant-Seeker Zombie", "变异巨型寻猎僵尸" },
        { "Cytokinesis Zombie", "胞质分裂僵尸" }, { "Mutated Flying-Cytokinesis Zombie", "变异飞行胞质分裂僵尸" },
        { "2nd Evolution Flying-Spitting-Cytokinesis Zombie", "二阶进化飞行吐酸胞质分裂僵尸" },
        { "Spitter Zombie", "吐酸僵尸" }, { "Flying Zombie", "飞行僵尸" }, { "Charger Zombie", "冲锋僵尸" },
        { "Seeker Zombie", "寻猎僵尸" }, { "Crawling Zombie", "爬行僵尸" }, { "Shouting Zombie", "咆哮僵尸" },
        { "Running Zombie", "疾行僵尸" }, { "Tank Zombie", "坦克僵尸" },
        { "Mutated Jumping-Spitter Zombie", "变异跳跃吐酸僵尸" }, { "Mutated Flying-Seeker Zombie", "变异飞行寻猎僵尸" },
        { "2nd Evolution Flying-Shouting-Seeker Zombie", "二阶进化飞行咆哮寻猎僵尸" },
        { "Mutated Tank-Charger Zombie", "变异坦克冲锋僵尸" }, { "Jumping Zombie", "跳跃僵尸" },
    };

    // 僵尸各部位固定比例(部位序号 -> 比例)
    static Dictionary<string, Dictionary<int, Vector3>> ZombieRigFixed = new Dictionary<string, Dictionary<int, Vector3>>
    {
        { "二阶进化小型爬行跳跃僵尸", new Dictionary<int, Vector3> {
            { 4, new Vector3(3,3,1) }, { 6, new Vector3(3,3,1) }, { 7, new Vector3(3,1,3) }, { 8, new Vector3(3,1,3) }, { 9, new Vector3(3,1,3) }, { 10, new Vector3(3,1,3) } } },
        { "自爆僵尸", new Dictionary<int, Vector3> {
            { 1, new Vector3(2,1.15f,3) }, { 2, new Vector3(2,1.15f,3) }, { 3, new Vector3(2,3,1) }, { 5, new Vector3(2,3,1) }, { 7, new Vector3(2,1.15f,3) }, { 9, new Vector3(2,1.15f,3) } } },
        { "自爆宿主僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(3,3,3) }, { 1, new Vector3(3,1.15f,3.5f) }, { 2, new Vector3(3,1.15f,3.5f) }, { 3, new Vector3(3,3,1) }, { 5, new Vector3(3,3,1) },
            { 7, new Vector3(3,1.15f,3.5f) }, { 8, new Vector3(3,1.15f,3.5f) }, { 9, new Vector3(3,1.15f,3.5f) }, { 10, new Vector3(3,1.15f,3.5f) } } },
        { "二阶进化飞行自爆冲锋宿主僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(4,4,4) }, { 1, new Vector3(3.5f,1,4) }, { 2, new Vector3(3.5f,1,4) }, { 3, new Vector3(3.5f,3.5f,1) }, { 4, new Vector3(3.5f,3.5f,1) },
            { 5, new Vector3(4.5f,4.5f,1) }, { 6, new Vector3(4.5f,4.5f,1) }, { 7, new Vector3(3.5f,1,4) }, { 8, new Vector3(4.5f,1,4) }, { 9, new Vector3(4.5f,1,4) }, { 10, new Vector3(3.5f,1,4) } } },
        { "巨型僵尸", new Dictionary<int, Vector3> {
            { 3, new Vector3(5,5,1) }, { 4, new Vector3(3,3,1) }, { 5, new Vector3(5,5,1) }, { 6, new Vector3(3,3,1) },
            { 7, new Vector3(2,1,2) }, { 8, new Vector3(2,1,2) }, { 9, new Vector3(2,1,2) }, { 10, new Vector3(2,1,2) } } },
        { "变异巨型寻猎僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1.3f,1.85f,1.3f) }, { 3, new Vector3(5,5,1) }, { 4, new Vector3(3,3,1) }, { 5, new Vector3(5,5,1) }, { 6, new Vector3(3,3,1) },
            { 7, new Vector3(2,1,2) }, { 8, new Vector3(2,1,2) }, { 9, new Vector3(2,1,2) }, { 10, new Vector3(2,1,2) } } },
        { "变异飞行胞质分裂僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1.3f,0.85f,1.8f) } } },
        { "二阶进化飞行吐酸胞质分裂僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1.5f,3,1.5f) }, { 3, new Vector3(3,2,1) }, { 4, new Vector3(2,2,1) }, { 5, new Vector3(1,3,1) }, { 6, new Vector3(1.5f,1.5f,1) },
            { 7, new Vector3(2,1,5) }, { 8, new Vector3(2,1,5) }, { 9, new Vector3(2,1,3) }, { 10, new Vector3(3,1,4) } } },
        { "吐酸僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1,1.75f,1) } } },
        { "冲锋僵尸", new Dictionary<int, Vector3> {
            { 5, new Vector3(4,4,1) }, { 6, new Vector3(4,4,1) } } },
        { "变异跳跃吐酸僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1,2,1) }, { 7, new Vector3(3,1,3) }, { 8, new Vector3(3,1,3) } } },
        { "变异飞行寻猎僵尸", new Dictionary<int, Vector3> {
            { 5, new Vector3(3,3,1) }, { 6, new Vector3(3,3,1) }, { 7, new Vector3(1,1,1) }, { 8, new Vector3(2,2,1) } } },
        { "二阶进化飞行咆哮寻猎僵尸", new Dictionary<int, Vector3> {
            { 3, new Vector3(5,5,1) }, { 4, new Vector3(5,5,1) }, { 5, new Vector3(5,5,1) }, { 6, new Vector3(5,5,1) },
            { 7, new Vector3(2,1,2) }, { 8, new Vector3(3,1,3) }, { 9, new Vector3(2,1,2) }, { 10, new Vector3(3,1,3) } } },
        { "变异坦克冲锋僵尸", new Dictionary<int, Vector3> {
            { 0, new Vector3(1.5f,1.75f,1.5f) }, { 2, new Vector3(3,2,3.5f) }, { 3, new Vector3(4,4,1) }, { 4, new Vector3(4,4,1) },
            { 5, new Vector3(6,6,1) }, { 6, new Vector3(6,6,1) }, { 7, new Vector3(1.5f,1,1.5f) }, { 8, new Vector3(1.5f,1,1.5f) },
            { 9, new Vector3(1.5f,1,1.5f) }, { 10, new Vector3(1.5f,1,1.5f) } } },
    };

    // 僵尸各部位比例倍数
    static Dictionary<string, Dictionary<int, float>> ZombieRigMul = new Dictionary<string, Dictionary<int, float>>
    {
        { "巨型僵尸", new Dictionary<int, float> { { 2, 1.5f } } },
        { "变异巨型寻猎僵尸", new Dictionary<int, float> { { 2, 1.7f } } },
        { "二阶进化飞行吐酸胞质分裂僵尸", new Dictionary<int, float> { { 2, 1.5f } } },
        { "吐酸僵尸", new Dictionary<int, float> { { 2, 1.25f } } },
        { "坦克僵尸", new Dictionary<int, float> { { 2, 1.5f } } },
        { "变异跳跃吐酸僵尸", new Dictionary<int, float> { { 2, 1.5f } } },
    };

    /// <summary>
    /// Maps each of the 26 ZombieRigAlias values to 1. Since every entry holds the same value, the
    /// values do not tell one listed name from another. The keys are Chinese names, as in
    /// ZombieRigFixed, ZombieRigMul and ZombieBalance above, so an English unit name has to go
    /// through ZombieRigAlias first. ZombieRigMul uses only part index 2.
    /// </summary>
    static Dictionary<string, int> ZombieUnitType = new Dictionary<string, int>
    {
        { "僵尸", 1 }, { "僵尸迅猛龙", 1 }, { "僵尸蛇", 1 }, { "小型僵尸", 1 }, { "二阶进化小型爬行跳跃僵尸", 1 },
        { "自爆僵尸", 1 }, { "自爆宿主僵尸", 1 }, { "二阶进化飞行自爆冲锋宿主僵尸", 1 },
        { "巨型僵尸", 1 }, { "变异巨型寻猎僵尸", 1 },
        { "胞质分裂僵尸", 1 }, { "变异飞行胞质分裂僵尸", 1 }, { "二阶进化飞行吐酸胞质分裂僵尸", 1 },
        { "吐酸僵尸", 1 }, { "飞行僵尸", 1 }, { "冲锋僵尸", 1 }, { "寻猎僵尸", 1 }, { "爬行僵尸", 1 },
        { "咆哮僵尸", 1 }, { "疾行僵尸", 1 }, { "坦克僵尸", 1 },
        { "变异跳跃吐酸僵尸", 1 }, { "变异飞行寻猎僵尸", 1 }, { "二阶进化飞行咆哮寻猎僵尸", 1 }, { "变异坦克冲锋僵尸", 1 }, { "跳跃僵尸", 1 },
    };

    /// <summary>
    /// The same 26 Chinese names as the keys of ZombieUnitType, held as a set with exact,
    /// case-sensitive matching. A repeated item in this initializer would be dropped quietly,
    /// because HashSet.Add returns false, whereas a repeated key in the dictionary initializers
    /// throws.
    /// </summary>
    static HashSet<string> ZombieNoFall = new HashSet<string>
    {
        "僵尸", "僵尸迅猛龙", "僵尸蛇", "小型僵尸", "二阶进化小型爬行跳跃僵尸",
        "自爆僵尸", "自爆宿主僵尸", "二阶进化飞行自爆冲锋宿主僵尸",
        "巨型僵尸", "变异巨型寻猎僵尸",
        "胞质分裂僵尸", "变异飞行胞质分裂僵尸", "二阶进化飞行吐酸胞质分裂僵尸",
        "吐酸僵尸", "飞行僵尸", "冲锋僵尸", "寻猎僵尸", "爬行僵尸",
        "咆哮僵尸", "疾行僵尸", "坦克僵尸",
        "变异跳跃吐酸僵尸", "变异飞行寻猎僵尸", "二阶进化飞行咆哮寻猎僵尸", "变异坦克冲锋僵尸", "跳跃僵尸"
    };

    // 平衡参数: 字段名 -> (是否倍乘, 值)
    static Dictionary<string, Dictionary<string, (bool, float)>> ZombieBalance = new Dictionary<string, Dictionary<string, (bool, float)>>
    {
        { "自爆僵尸", new Dictionary<string, (bool, float)> { { "forceMultiplier", (true, 1.25f) } } },
        { "自爆宿主僵尸", new Dictionary<string, (bool, float)> { { "allowedLegAngle", (true, 2f) }, { "allowedTorsoAngle", (true, 2f) }, { "forceMultiplier", (true, 1.5f) } } },
        { "二阶进化飞行自爆冲锋宿主僵尸", new Dictionary<string, (bool, float)> { { "allowedLegAngle", (true, 2f) }, { "allowedTorsoAngle", (true, 2f) }, { "forceMultiplier", (true, 1.5f) } } },
        { "坦克僵尸", new Dictionary<string, (bool, float)> { { "forceMultiplier", (true, 1.5f) } } },
        { "变异坦克冲锋僵尸", new Dictionary<string, (bool, float)> { { "forceMultiplier", (true, 1.5f) } } },
    };

    // ---------- 僵尸之爪 ----------
    static ClawProfile[] ClawProfiles = new ClawProfile[]
    {
        new ClawProfile { UnitName = "Zombie", ObjectName = "僵尸之爪_普通", Id = 48970021, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Zombie Raptor", ObjectName = "僵尸之爪_迅猛龙", Id = 48970022, Damage = 1f, CurveForceMul = 1f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Small Zombie", ObjectName = "僵尸之爪_小型", Id = 48970023, Damage = 1f, CurveForceMul = 0.7f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "2nd Evolution Small-Crawling-Jumping Zombie", ObjectName = "僵尸之爪_二阶爬跳", Id = 48970024, Damage = 1f, CurveForceMul = 1f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.01f, CanDealDamageOutsideSwing = false, HoldRelativePositionZ = 3.5f, TouchInfectCount = 10 },
        new ClawProfile { UnitName = "Exploding Zombie", ObjectName = "僵尸之爪_自爆", Id = 48970025, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Exploding Host Zombie", ObjectName = "僵尸之爪_自爆宿主", Id = 48970026, Damage = 1f, CurveForceMul = 1.5f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "2nd Evolution Flying-Exploding-Charging Host Zombie", ObjectName = "僵尸之爪_二阶飞自爆", Id = 48970027, Damage = 1f, CurveForceMul = 1.5f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Cytokinesis Zombie", ObjectName = "僵尸之爪_细胞", Id = 48970028, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Mutated Flying-Cytokinesis Zombie", ObjectName = "僵尸之爪_变异飞细胞", Id = 48970029, Damage = 1f, CurveForceMul = 2f, InternalCooldown = 0.5f, StickTime = 10f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Spitter Zombie", ObjectName = "僵尸之爪_喷吐", Id = 48970030, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Flying Zombie", ObjectName = "僵尸之爪_飞行", Id = 48970031, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 10f, WalkBackwardsWhenStuck = 1, HardStick = 0, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Seeker Zombie", ObjectName = "僵尸之爪_寻猎", Id = 48970032, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Crawling Zombie", ObjectName = "僵尸之爪_爬行", Id = 48970033, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.25f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true, HoldRelativePositionZ = 3.5f },
        new ClawProfile { UnitName = "Shouting Zombie", ObjectName = "僵尸之爪_咆哮", Id = 48970034, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Jumping Zombie", ObjectName = "僵尸之爪_跳跃", Id = 48970035, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.2f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Running Zombie", ObjectName = "僵尸之爪_疾行", Id = 48970036, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.8f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Mutated Jumping-Spitter Zombie", ObjectName = "僵尸之爪_变异跳喷", Id = 48970037, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false },
        new ClawProfile { UnitName = "Mutated Flying-Seeker Zombie", ObjectName = "僵尸之爪_变异飞寻", Id = 48970038, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 10f, WalkBackwardsWhenStuck = 1, HardStick = 0, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Charger Zombie", ObjectName = "僵尸之爪_冲锋", Id = 48970014, Damage = 1f, CurveForceMul = 3f, InternalCooldown = 10f, StickTime = 2f, OnImpactForceMul = 1.5f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true, Hand = 1, MaxRangeMul = 2f },
        new ClawProfile { UnitName = "Tank Zombie", ObjectName = "僵尸之爪_坦克", Id = 48970013, Damage = 5f, CurveForceMul = 2f, InternalCooldown = 1f, StickTime = 0f, OnImpactForceMul = 2f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Mutated Tank-Charger Zombie", ObjectName = "僵尸之爪_变异坦克", Id = 48970015, Damage = 10f, CurveForceMul = 7f, InternalCooldown = 3f, StickTime = 8f, OnImpactForceMul = 2f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true, Hand = 1, MaxRangeMul = 2f },
        new ClawProfile { UnitName = "Giant Zombie", ObjectName = "僵尸之爪_巨型", Id = 48970012, Damage = 500f, CurveForceMul = 5f, InternalCooldown = 5f, StickTime = 20f, OnImpactForceMul = 2f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = false, ImpactMultiplier = 999999f, UseGiantPunchMelee = true, GiantYTargetOffset = -1.5f, ScaleMul = 2f, UseGiantHoldableFineTune = true },
        new ClawProfile { UnitName = "Mutated Giant-Seeker Zombie", ObjectName = "僵尸之爪_变异巨寻", Id = 48970039, Damage = 500f, CurveForceMul = 7.5f, InternalCooldown = 5f, StickTime = 0f, OnImpactForceMul = 2f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "2nd Evolution Flying-Shouting-Seeker Zombie", ObjectName = "僵尸之爪_二阶飞啸寻", Id = 48970040, Damage = 1f, CurveForceMul = 2f, InternalCooldown = 2.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true },
        new ClawProfile { UnitName = "Charger Zombie", ObjectName = "僵尸之爪_冲锋_左手", Id = 48970016, Damage = 1f, CurveForceMul = 0.4f, InternalCooldown = 0.5f, StickTime = 0f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true, Hand = 2, MaxRangeMul = 0f },
        new ClawProfile { UnitName = "Mutated Tank-Charger Zombie", ObjectName = "僵尸之爪_变异坦克_左手", Id = 48970017, Damage = 10f, CurveForceMul = 7f, InternalCooldown = 3.5f, StickTime = 3f, OnImpactForceMul = 0.1f, CollisionCooldown = 0.2f, CanDealDamageOutsideSwing = true, Hand = 2, MaxRangeMul = 2f },
    };

    /// <summary>
    /// Starts empty with ordinal keys. ClawProfiles above holds 26 profiles for 24 unit names.
    /// Charger Zombie and Mutated Tank-Charger Zombie each have a Hand 1 and a Hand 2 profile,
    /// while Zombie Snake and 2nd Evolution Flying-Spitting-Cytokinesis Zombie have none.
    /// </summary>
    static Dictionary<string, string> PerUnitClaws = new Dictionary<string, string>(StringComparer.Ordinal);
    /// <summary>
    /// Starts empty with ordinal keys, like PerUnitClaws.
    /// </summary>
    static Dictionary<string, string> PerUnitHookGuns = new Dictionary<string, string>(StringComparer.Ordinal);

    // ---------- 分裂/刷怪投射物 ----------
    static Dictionary<string, string[]> SplitProjectileTable = new Dictionary<string, string[]>(StringComparer.Ordinal)
    {
        { "Cytokinesis Zombie", new string[] { "Cytokinesis Zombie" } },
        { "Mutated Flying-Cytokinesis Zombie", new string[] { "Mutated Flying-Cytokinesis Zombie" } },
        { "Exploding Host Zombie", new string[] { "Exploding Zombie" } },
        { "2nd Evolution Flying-Exploding-Charging Host Zombie", new string[] { "Exploding Zombie" } },
        { "Zombie Infinite Random Spawner(20 seconds cooldown)", new string[] {
            "Zombie", "Flying Zombie", "Charger Zombie", "Seeker Zombie", "Crawling Zombie", "Shouting Zombie", "Jumping Zombie", "Running Zombie",
            "Tank Zombie", "Mutated Tank-Charger Zombie", "Spitter Zombie", "Mutated Jumping-Spitter Zombie", "Mutated Flying-Seeker Zombie",
            "Small Zombie", "Exploding Zombie", "Exploding Host Zombie", "Cytokinesis Zombie", "Giant Zombie", "Mutated Flying-Cytokinesis Zombie",
            "Mutated Giant-Seeker Zombie", "Zombie Raptor", "Zombie Snake", "2nd Evolution Flying-Exploding-Charging Host Zombie",
            "2nd Evolution Flying-Shouting-Seeker Zombie", "2nd Evolution Small-Crawling-Jumping Zombie", "2nd Evolution Flying-Spitting-Cytokinesis Zombie" } },
        { "Zombie Finite Destroyable Random Spawner(20 seconds cooldown)", new string[] {
            "Zombie", "Flying Zombie", "Charger Zombie", "Seeker Zombie", "Crawling Zombie", "Shouting Zombie", "Jumping Zombie", "Running Zombie",
            "Tank Zombie", "Mutated Tank-Charger Zombie", "Spitter Zombie", "Mutated Jumping-Spitter Zombie", "Mutated Flying-Seeker Zombie",
            "Small Zombie", "Exploding Zombie", "Exploding Host Zombie", "Cytokinesis Zombie", "Giant Zombie", "Mutated Flying-Cytokinesis Zombie",
            "Mutated Giant-Seeker Zombie", "Zombie Raptor", "Zombie Snake", "2nd Evolution Flying-Exploding-Charging Host Zombie",
            "2nd Evolution Flying-Shouting-Seeker Zombie", "2nd Evolution Small-Crawling-Jumping Zombie", "2nd Evolution Flying-Spitting-Cytokinesis Zombie" } },
        { "Easy Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "Zombie", "Small Zombie", "Running Zombie", "Zombie Snake", "Crawling Zombie" } },
        { "Easy Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "Zombie", "Small Zombie", "Running Zombie", "Zombie Snake", "Crawling Zombie" } },
        { "Medium Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "Flying Zombie", "Zombie Raptor", "Charger Zombie", "Seeker Zombie", "Shouting Zombie", "Jumping Zombie" } },
        { "Medium Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "Flying Zombie", "Zombie Raptor", "Charger Zombie", "Seeker Zombie", "Shouting Zombie", "Jumping Zombie" } },
        { "Hard Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "Cytokinesis Zombie", "Exploding Zombie", "Spitter Zombie", "Tank Zombie" } },
        { "Hard Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "Cytokinesis Zombie", "Exploding Zombie", "Spitter Zombie", "Tank Zombie" } },
        { "Insane Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "Exploding Host Zombie", "Giant Zombie" } },
        { "Insane Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "Exploding Host Zombie", "Giant Zombie" } },
        { "Mutant Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "Mutated Flying-Seeker Zombie", "Mutated Flying-Cytokinesis Zombie", "Mutated Jumping-Spitter Zombie", "Mutated Tank-Charger Zombie", "Mutated Giant-Seeker Zombie" } },
        { "Mutant Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "Mutated Flying-Seeker Zombie", "Mutated Flying-Cytokinesis Zombie", "Mutated Jumping-Spitter Zombie", "Mutated Tank-Charger Zombie", "Mutated Giant-Seeker Zombie" } },
        { "Evolved Zombie Destroyable Spawner(20 seconds cooldown)", new string[] { "2nd Evolution Flying-Exploding-Charging Host Zombie", "2nd Evolution Flying-Shouting-Seeker Zombie", "2nd Evolution Small-Crawling-Jumping Zombie", "2nd Evolution Flying-Spitting-Cytokinesis Zombie" } },
        { "Evolved Zombie Infinite Spawner(20 seconds cooldown)", new string[] { "2nd Evolution Flying-Exploding-Charging Host Zombie", "2nd Evolution Flying-Shouting-Seeker Zombie", "2nd Evolution Small-Crawling-Jumping Zombie", "2nd Evolution Flying-Spitting-Cytokinesis Zombie" } },
    };

    /// <summary>
    /// Starts empty with ordinal keys. In SplitProjectileTable above, the six tier pairs (Easy,
    /// Medium, Hard, Insane, Mutant and Evolved, each with a Destroyable and an Infinite key
    /// holding identical lists) split the 26 zombie names with no overlap. The two all-zombie
    /// spawners list all 26.
    /// </summary>
    static Dictionary<string, string> PerUnitSplitProjectiles = new Dictionary<string, string>(StringComparer.Ordinal);
    /// <summary>
    /// Starts at 48970120, above every Id in ClawProfiles, which run from 48970012 to 48970040. It
    /// is not readonly, so its value can change at run time and the changed value lasts as long as
    /// the class stays loaded.
    /// </summary>
    static int splitProjectileIdSeed = 48970120;
    /// <summary>
    /// A list of pairs rather than a dictionary, so the same GameObject can be queued more than
    /// once and the order of addition is kept. A destroyed GameObject stays in the list until it is
    /// removed, though Unity then reports it equal to null.
    /// </summary>
    static List<KeyValuePair<GameObject, int>> PendingTouchInfect = new List<KeyValuePair<GameObject, int>>();

    // ---------- 恶魔单位 ----------
    static DemonSpec[] DemonSpecs = new DemonSpec[]
    {
        new DemonSpec { name = "1st Age Demon", rightWeapon = "HarpoonGun", leftWeapon = "HarpoonGun", cost = 45000,
            clothes = new string[] { "Tribal_Helmet001", "Tribal_Helmet003", "Tribal_Helmet002", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "2nd Age Demon", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "ScarecrowMask", "Viking_Helmet001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "3rd Age Demon", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 40000,
            clothes = new string[] { "TribalHair002", "executionerHood001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "4th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "Bow", cost = 45000,
            clothes = new string[] { "asia_kabukimask001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "5th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "Bow", cost = 45000,
            clothes = new string[] { "asia_kabukimask001", "Ancient_Scarf001", "Asia_MonkeyKing_Head", "Pirate_Belt007", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "6th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "misc_artemis_hair001", "Viking_Helmet001", "misc_artemis_glove001", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "7th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "Medieval_Archer_Hood001", "Viking_Helmet001", "Medieval_ChestArmor001", "Medieval_ThighArmor002", "Medieval_CalfArmor", "Crusader_Knight_KneeArmor", "Medieval_Boots002" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "FireBreath_Dragon", "FireBreath_Wheelbarrow", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "8th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "Throw_Thunderbolt", cost = 50000,
            clothes = new string[] { "Ancient_Minotaur_ShoulderPad", "Viking_Helmet001", "zeushairandbeard001", "Viking_ShoulderPelt001", "Viking_BearCowl", "Viking_Pants002" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "9th Age Demon", rightWeapon = "Thrown_Spear", leftWeapon = "SwordartistSword", cost = 45000,
            clothes = new string[] { "halloween_Death_hood001", "halloween_Death_gown001", "halloween_Death_cape001", "Viking_ShoulderPelt001", "Halloween_Swordthrower_Collar001", "Halloween_pants002", "Viking_Pants002" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "SwordArtParry", "BlockShogun", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "10th Age Demon", rightWeapon = "Thrown_Spear", leftWeapon = "Chukonu", cost = 45000,
            clothes = new string[] { "Tribal_ShoulderPad001", "Farmer_Halfling_Hair001", "Ancient_Quiver_Snake", "Ancient_SnakeBraclet", "Ancient_Minotaur_ShoulderPad", "Viking_Pants001", "Asia_LegWrap001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "11th Age Demon", rightWeapon = "shogunSword", leftWeapon = "Chukonu", cost = 45000,
            clothes = new string[] { "SamuraiHelmetMaster", "Asia_Armor001", "Asia_Helmet003", "Asia_WristArmor002", "Ancient_Minotaur_ShoulderPad", "Asia_Pants003", "asia_kabukimask001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "12th Age Demon", rightWeapon = "GiantPunch", leftWeapon = "Chukonu", cost = 45000,
            clothes = new string[] { "JesterHat001", "Crusader_Jester_Clothes", "Medieval_JesterShoes001_Both", "asia_chukonu_hair001", "Executioner_pants_01", "MiscBowtie", "Pirate_Belt005", "asia_redjade_skirt001" },
            moves = new string[] { "Wings", "zombiebite", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Jester_Dodge", "Jester_Kick", "Move_ReaperWings", "Move_SpeedExplosions_Jouster" } },
    };

    /// <summary>
    /// Eleven Prop specs, for the 1st to 11th ages, with no 12th Age Prop. Each copies the weapons,
    /// clothes and cost of the matching entry in DemonSpecs, where cost is 45000 except 40000 for
    /// the 3rd age and 50000 for the 8th. Each move list is the Demon's without "zombiebite" and
    /// "Move_ReaperWings", except that the 11th Age Prop also gains "Jump_Berserker".
    /// </summary>
    static DemonSpec[] PropSpecs = new DemonSpec[]
    {
        new DemonSpec { name = "1st Age Prop", rightWeapon = "HarpoonGun", leftWeapon = "HarpoonGun", cost = 45000,
            clothes = new string[] { "Tribal_Helmet001", "Tribal_Helmet003", "Tribal_Helmet002", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "2nd Age Prop", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "ScarecrowMask", "Viking_Helmet001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "3rd Age Prop", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 40000,
            clothes = new string[] { "TribalHair002", "executionerHood001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "4th Age Prop", rightWeapon = "GiantPunch", leftWeapon = "Bow", cost = 45000,
            clothes = new string[] { "asia_kabukimask001", "Viking_BearCowl", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "5th Age Prop", rightWeapon = "GiantPunch", leftWeapon = "Bow", cost = 45000,
            clothes = new string[] { "asia_kabukimask001", "Ancient_Scarf001", "Asia_MonkeyKing_Head", "Pirate_Belt007", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "6th Age Prop", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "misc_artemis_hair001", "Viking_Helmet001", "misc_artemis_glove001", "ConanNecklace001", "Tribal_Waist003", "Tribal_Braclet001", "Tribal_ShoulderPad001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "7th Age Prop", rightWeapon = "GiantPunch", leftWeapon = "BowFirework", cost = 45000,
            clothes = new string[] { "Medieval_Archer_Hood001", "Viking_Helmet001", "Medieval_ChestArmor001", "Medieval_ThighArmor002", "Medieval_CalfArmor", "Crusader_Knight_KneeArmor", "Medieval_Boots002" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "FireBreath_Dragon", "FireBreath_Wheelbarrow", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "8th Age Prop", rightWeapon = "GiantPunch", leftWeapon = "Throw_Thunderbolt", cost = 50000,
            clothes = new string[] { "Ancient_Minotaur_ShoulderPad", "Viking_Helmet001", "zeushairandbeard001", "Viking_ShoulderPelt001", "Viking_BearCowl", "Viking_Pants002" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "9th Age Prop", rightWeapon = "Thrown_Spear", leftWeapon = "SwordartistSword", cost = 45000,
            clothes = new string[] { "halloween_Death_hood001", "halloween_Death_gown001", "halloween_Death_cape001", "Viking_ShoulderPelt001", "Halloween_Swordthrower_Collar001", "Halloween_pants002", "Viking_Pants002" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "SwordArtParry", "BlockShogun", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "10th Age Prop", rightWeapon = "Thrown_Spear", leftWeapon = "Chukonu", cost = 45000,
            clothes = new string[] { "Tribal_ShoulderPad001", "Farmer_Halfling_Hair001", "Ancient_Quiver_Snake", "Ancient_SnakeBraclet", "Ancient_Minotaur_ShoulderPad", "Viking_Pants001", "Asia_LegWrap001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
        new DemonSpec { name = "11th Age Prop", rightWeapon = "shogunSword", leftWeapon = "Chukonu", cost = 45000,
            clothes = new string[] { "SamuraiHelmetMaster", "Asia_Armor001", "Asia_Helmet003", "Asia_WristArmor002", "Ancient_Minotaur_ShoulderPad", "Asia_Pants003", "asia_kabukimask001" },
            moves = new string[] { "Wings", "Move_Fear", "BarrelArmor_ArmLeft", "BarrelArmor_ArmRight", "BarrelArmor_ElbowRight", "BarrelArmor_ElbowLeft", "BarrelArmor_Hip", "Jump_Berserker", "CavalryCharge", "MinotaurCharge", "BarrelArmor_Torso", "Move_SpeedExplosions_Jouster" } },
    };

    /// <summary>
    /// Starts empty with ordinal keys.
    /// </summary>
    static Dictionary<string, string> PerUnitPotions = new Dictionary<string, string>(StringComparer.Ordinal);
    /// <summary>
    /// Starts empty with the default comparer. The next initializer, DemonProjTable, has 23 keys
    /// with no 12th Age Prop. It calls SwordBlueprints, DragonWithEightDualSabers and
    /// AgePropBlueprints once for each entry that uses them, during type initialization, so an
    /// exception from any of those calls fails the whole class.
    /// </summary>
    static Dictionary<string, GameObject> TeamCloudTemplates = new Dictionary<string, GameObject>();

    // ---------- 恶魔投射物 ----------
    static readonly Dictionary<string, DemonProjSpec> DemonProjTable = new Dictionary<string, DemonProjSpec>(StringComparer.Ordinal)
    {
        { "1st Age Demon", new DemonProjSpec { damage = 1, hitEffect = "DemonInfect", usObject = "DemonInfect", usNum = 1, usDelay = 0f, usTrigger = 0,
          scale = new Vector3(2.5f, 2.5f, 1), pullForceMul = 3f, pullForceAmountMul = 3f, hardStick = true, removeAfter = 20f,addEffectPool = "__zombification__",rotationFollow = true } },
        { "1st Age Prop", new DemonProjSpec { damage = 1, hitEffect = "DemonInfect", usObject = "DemonInfect", usNum = 1, usDelay = 0f, usTrigger = 0,
          scale = new Vector3(1.5f, 1.5f, 1), blockPowered = 2.5f, pullForceMul = 1.5f, pullForceAmountMul = 3f, hardStick = true, removeAfter = 20f,addEffectPool = "__zombification__",rotationFollow = true} },
        { "2nd Age Demon", new DemonProjSpec { damage = 1, hitEffect = "DemonInfect2", usObject = "DemonExplode", usNum = 1, usDelay = 5f, usTrigger = 0,
          pushMul = 5f, hardStick = true, removeAfter = 20f, globalMode = 0} },
        { "2nd Age Prop", new DemonProjSpec { damage = 1, hitEffect = "DemonInfect2", usObject = "DemonExplode", usNum = 1, usDelay = 5f, usTrigger = 0,
          pushMul = 5f, hardStick = true, removeAfter = 20f, globalMode = 0} },
        { "3rd Age Demon", new DemonProjSpec { damage = 75, hitEffect = "DemonStopTimeExp", usObject = "DemonInfect3", usNum = 5, usDelay = 0f, usTrigger = 0,
          pushMul = 0.1f, hardStick = true, removeAfter = 20f,compensationUpward = 10f, globalMode = 1, } },
        { "3rd Age Prop", new DemonProjSpec { damage = 75, hitEffect = "DemonStopTimeExp", usObject = "DemonInfect3", usNum = 5, usDelay = 0f, usTrigger = 0,
          pushMul = 0.1f, hardStick = true, removeAfter = 20f, compensationUpward = 10f, globalMode = 1, } },
        { "4th Age Demon", new DemonProjSpec { damage = 50, hitEffect = "DemonExplode", usObject = "DemonUpExp", usNum = 3, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonUp", pushMul = 0.1f, hardStick = true} },
        { "4th Age Prop", new DemonProjSpec { damage = 50, hitEffect = "DemonExplode", usObject = "DemonUpExp", usNum = 3, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonUp", pushMul = 0.1f, hardStick = true, removeAfter = 20f} },
        { "5th Age Demon", new DemonProjSpec { damage = 55, hitEffect = "DemonExplode", usObject = "DemonSleepExp", usNum = 1, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonSleep", pushMul = 0.1f, hardStick = true} },
        { "5th Age Prop", new DemonProjSpec { damage = 55, hitEffect = "DemonExplode", usObject = "DemonSleepExp", usNum = 1, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonSleep", pushMul = 0.1f, hardStick = true, removeAfter = 20f} },
        { "6th Age Demon", new DemonProjSpec { damage = 25, hitEffect = "DemonInfect3", usObject = "DemonLustExp", usNum = 1, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonLust", hardStick = true, removeAfter = 20f} },
        { "6th Age Prop", new DemonProjSpec { damage = 25, hitEffect = "DemonInfect3", usObject = "DemonLustExp", usNum = 1, usDelay = 0f, usTrigger = 0,
          addEffectPool = "DemonLust", hardStick = true, removeAfter = 20f} },
        { "7th Age Demon", new DemonProjSpec { damage = 25, hitEffect = "DemonExplode1", usUnits = new string[] { "Fire tornado" }, usNum = 1, usDelay = 0.5f, usTrigger = 2, hardStick = true, removeAfter = 20f } },
        { "7th Age Prop", new DemonProjSpec { damage = 25, hitEffect = "DemonExplode1", usUnits = new string[] { "Fire tornado" }, usNum = 1, usDelay = 0.5f, usTrigger = 2, hardStick = true, removeAfter = 20f} },
        { "8th Age Demon", new DemonProjSpec { damage = 75, hitEffect = "DemonStopTimeExp", usObject = "DemonInfect3", usNum = 1, usDelay = 0f, usTrigger = 0,
            scale = new Vector3(1.5f, 1.5f, 2), speedOverride=1125f, trackTarget = true} },
        { "8th Age Prop", new DemonProjSpec { damage = 75, hitEffect = "DemonStopTimeExp", usObject = "DemonInfect3", usNum = 1, usDelay = 0f, usTrigger = 0,
            scale = new Vector3(1.5f, 1.5f, 2), speedOverride=1125f, trackTarget = true} },
        { "9th Age Demon", new DemonProjSpec { hitEffect = "SwordAppear", usUnits = SwordBlueprints(), usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 10f} },
        { "9th Age Prop", new DemonProjSpec { hitEffect = "SwordAppear", usUnits = SwordBlueprints(), usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 10f} },
        { "10th Age Demon", new DemonProjSpec { hitEffect = "TreeAppear", usUnits = new string[] { "Tree" }, usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 5f} },
        { "10th Age Prop", new DemonProjSpec { hitEffect = "TreeAppear", usUnits = new string[] { "Tree" }, usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 5f} },
        { "11th Age Demon", new DemonProjSpec { hitEffect = "DragonAppear", usUnits = DragonWithEightDualSabers(), usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 10f, usAllAtOnce=true, swordRingRadius = 4.5f} },
        { "11th Age Prop", new DemonProjSpec { hitEffect = "DragonAppear", usUnits = DragonWithEightDualSabers(), usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 10f, usAllAtOnce=true, swordRingRadius = 4.5f} },
        { "12th Age Demon", new DemonProjSpec { hitEffect = "SwordAppear", usUnits = AgePropBlueprints(), usNum = 1, usDelay = 0f, usTrigger = 0, compensationUpward = 10f } },
    };
}
