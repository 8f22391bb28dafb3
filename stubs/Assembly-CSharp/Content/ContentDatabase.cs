// Stand-in for the game's content database (DM.ContentDatabase / DM.LandfallContentDatabase): the assets by category.
//
// How the modding library reads each category (key = GameObject.name, or Entity.Name for blueprints/factions):
//   SDic["bases"]         <- GetUnitBases()        (GameObject)
//   SDic["weapons"]       <- GetWeapons()          (GameObject)
//   SDic["moves"]         <- GetCombatMoves()      (GameObject)
//   SDic["projectiles"]   <- GetProjectiles()      (GameObject)
//   SDic["explosions"]    <- GetExplosions()       (GameObject)
//   SDic["effects"]       <- GetEffects()          (GameObject)
//   SDic["clothes"]       <- GetCharacterProps()   (GameObject)
//   SDic["blueprints"]    <- GetUnitBlueprints()   (UnitBlueprint, key Entity.Name)
//   factions              <- GetFactions()         (Faction, key Entity.Name)
// The assets are inactive templates under one hidden holder; the database is built on the first
// ContentDatabase.Instance() and built again when the engine has been reset (the holder is then gone).
using System.Collections.Generic;
using Landfall.TABS;
using UnityEngine;

namespace DM
{
    public class ContentDatabase
    {
        private static ContentDatabase s_Instance;
        private readonly LandfallContentDatabase m_Landfall;

        private ContentDatabase(LandfallContentDatabase landfall)
        {
            m_Landfall = landfall;
        }

        public LandfallContentDatabase LandfallContentDatabase { get { return m_Landfall; } }

        public static ContentDatabase Instance()
        {
            if (s_Instance == null || s_Instance.m_Landfall.m_Holder == null)
            {
                s_Instance = new ContentDatabase(ContentBuilder.Build());
            }
            return s_Instance;
        }
    }

    public class LandfallContentDatabase
    {
        public static LandfallContentDatabase Instance;

        internal GameObject m_Holder;
        internal readonly List<GameObject> m_UnitBases = new List<GameObject>();
        internal readonly List<GameObject> m_Weapons = new List<GameObject>();
        internal readonly List<GameObject> m_CombatMoves = new List<GameObject>();
        internal readonly List<GameObject> m_Projectiles = new List<GameObject>();
        internal readonly List<GameObject> m_Explosions = new List<GameObject>();
        internal readonly List<GameObject> m_Effects = new List<GameObject>();
        internal readonly List<GameObject> m_CharacterProps = new List<GameObject>();
        internal readonly List<Faction> m_Factions = new List<Faction>();
        private readonly Dictionary<string, UnitBlueprint> m_unitBlueprints = new Dictionary<string, UnitBlueprint>();

        public IEnumerable<GameObject> GetUnitBases() { return m_UnitBases; }

        public IEnumerable<GameObject> GetWeapons() { return m_Weapons; }

        public IEnumerable<GameObject> GetCombatMoves() { return m_CombatMoves; }

        public IEnumerable<GameObject> GetProjectiles() { return m_Projectiles; }

        public IEnumerable<GameObject> GetExplosions() { return m_Explosions; }

        public IEnumerable<GameObject> GetEffects() { return m_Effects; }

        public IEnumerable<GameObject> GetCharacterProps() { return m_CharacterProps; }

        public IEnumerable<UnitBlueprint> GetUnitBlueprints() { return m_unitBlueprints.Values; }

        public IEnumerable<Faction> GetFactions() { return m_Factions; }

        internal void AddBlueprint(UnitBlueprint blueprint)
        {
            m_unitBlueprints[blueprint.Entity.Name] = blueprint;
        }
    }
}
