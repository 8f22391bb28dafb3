// Stand-in for the SLMA modding library: SLMALoader (the game's content by category and name), SLMATool, SLMA.UPool.MyPool.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using DM;
using Landfall.TABS;
using UnityEngine;

public class SLMALoader
{
    /// <summary>The game's content: category (bases, weapons, moves, ...) -> asset name -> asset.</summary>
    public static Dictionary<string, Dictionary<string, object>> SDic = new Dictionary<string, Dictionary<string, object>>();

    private static SLMALoader instance;
    private static LandfallContentDatabase filledFrom;

    /// <summary>Reads the content database (again when the game has built a new one) and installs the spawn hooks.</summary>
    public static SLMALoader GetInstance()
    {
        if (instance == null) instance = new SLMALoader();
        LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
        if (db != filledFrom)
        {
            filledFrom = db;
            SDic = new Dictionary<string, Dictionary<string, object>>();
            Fill("bases", db.GetUnitBases());
            Fill("weapons", db.GetWeapons());
            Fill("moves", db.GetCombatMoves());
            Fill("projectiles", db.GetProjectiles());
            Fill("explosions", db.GetExplosions());
            Fill("effects", db.GetEffects());
            Fill("clothes", db.GetCharacterProps());
            Dictionary<string, object> blueprints = new Dictionary<string, object>();
            foreach (UnitBlueprint bp in db.GetUnitBlueprints()) blueprints.TryAdd(bp.Entity.Name, bp);
            SDic["blueprints"] = blueprints;
        }
        GOSLMA.Install();
        return instance;
    }

    private static void Fill(string category, IEnumerable<GameObject> assets)
    {
        Dictionary<string, object> byName = new Dictionary<string, object>();
        foreach (GameObject go in assets) byName.TryAdd(go.name, go);
        SDic[category] = byName;
    }

    /// <summary>Puts an item into one of the database's own collections (it offers no public way to add).</summary>
    internal static void Register(object item, string collection)
    {
        LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
        FieldInfo f = typeof(LandfallContentDatabase).GetField(collection, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        ((IList)f.GetValue(db)).Add(item);
    }

    /// <summary>The name of the database list that holds source (null when none does).</summary>
    internal static string CollectionOf(GameObject source)
    {
        LandfallContentDatabase db = ContentDatabase.Instance().LandfallContentDatabase;
        foreach (FieldInfo f in typeof(LandfallContentDatabase).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
        {
            List<GameObject> list = f.GetValue(db) as List<GameObject>;
            if (list != null && list.Contains(source)) return f.Name;
        }
        return null;
    }
}

public static class SLMATool
{
    /// <summary>What CreateFaction and CreateUnit registered, by name.</summary>
    public static Dictionary<string, object> SLMADic = new Dictionary<string, object>();

    /// <summary>A new faction holding units, added to the game's factions. The stand-in database keeps no ids or icons.</summary>
    public static Faction CreateFaction(string name, UnitBlueprint[] units, Sprite icon, int id)
    {
        Faction faction = ScriptableObject.CreateInstance<Faction>();
        faction.name = name;
        faction.Entity = new DatabaseEntity(name);
        faction.Units = units ?? new UnitBlueprint[0];
        SLMALoader.Register(faction, "m_Factions");
        SLMADic[name] = faction;
        return faction;
    }

    /// <summary>A new blueprint (a copy of template when given) named name, added to faction and to the game's blueprints.</summary>
    public static UnitBlueprint CreateUnit(string name, UnitBlueprint template, Faction faction, Sprite icon)
    {
        UnitBlueprint bp = template != null ? UnityEngine.Object.Instantiate(template) : ScriptableObject.CreateInstance<UnitBlueprint>();
        bp.name = name;
        bp.Entity = new DatabaseEntity(name);
        if (faction != null)
        {
            List<UnitBlueprint> units = new List<UnitBlueprint>(faction.Units ?? new UnitBlueprint[0]);
            units.Add(bp);
            faction.Units = units.ToArray();
        }
        typeof(LandfallContentDatabase).GetMethod("AddBlueprint", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
            .Invoke(ContentDatabase.Instance().LandfallContentDatabase, new object[] { bp });
        SLMADic[name] = bp;
        return bp;
    }

    /// <summary>Sets the unit's price (apart from forceCost, which src sets itself).</summary>
    public static void UnitCost(UnitBlueprint blueprint, int cost)
    {
        blueprint.cost = cost;
    }
}

namespace SLMA.UPool
{
    public static class MyPool
    {
        /// <summary>The inactive holder of every pooled copy, so that their scripts do not run.</summary>
        public static GameObject Pooler;

        private static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

        /// <summary>
        /// A copy of source named name, kept under Pooler and returned by GetObject(name). With useImitation the copy
        /// is also added to the game's database: to its weapons when isWeapon, else beside source. The stand-in
        /// database keeps no ids or icons, so imitationID and imitationIcon are not stored.
        /// </summary>
        public static GameObject AddObject(string name, GameObject source, bool useImitation, HideFlags hide, Sprite imitationIcon, int imitationID, bool isWeapon)
        {
            if (Pooler == null)
            {
                Pooler = new GameObject("SLMA Pooler");
                Pooler.SetActive(false);
                Pooler.hideFlags = HideFlags.HideAndDontSave;
                UnityEngine.Object.DontDestroyOnLoad(Pooler);
            }
            GameObject copy = UnityEngine.Object.Instantiate(source, Pooler.transform);
            copy.name = name;
            copy.hideFlags = hide;
            objects[name] = copy;
            if (useImitation)
            {
                string collection = isWeapon ? "m_Weapons" : SLMALoader.CollectionOf(source);
                if (collection != null) SLMALoader.Register(copy, collection);
            }
            return copy;
        }

        /// <summary>The copy AddObject made under this name, or null.</summary>
        public static GameObject GetObject(string name)
        {
            GameObject go;
            return name != null && objects.TryGetValue(name, out go) ? go : null;
        }
    }
}
