// Stand-in for the game's unit and faction data and its spawning (UnitBlueprint.Spawn).
//
// Hook points for the modding library (it patches these with Harmony postfixes; the game knows nothing of it):
//   Landfall.TABS.UnitBlueprint.Spawn(Vector3 position, Quaternion rotation, Team team, float scale = 1f)
//       returns GameObject[]: [0] the unit, then its riders. When it returns the unit is complete:
//       Unit.WeaponHandler.rightWeapon/leftWeapon are the held weapons, Unit.spawnedMoves the child moves
//       and Unit.spawnedClothes the clothes (CharacterItem, with CharacterItem.propData), in blueprint order.
//   RangeWeapon.SpawnProjectile(Vector3 position, Quaternion rotation, DataHandler target) returns the
//       projectile copy (TeamHolder and ProjectileHit owner already set); it hits on a later frame.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Landfall.TABS
{
    /// <summary>
    /// Holds the name-keyed unit and faction data and builds a unit from a blueprint. Spawn first
    /// makes sure the per-frame battle object exists, then copies UnitBase at the given pose,
    /// scaled by scale times sizeMultiplier, and gives its Unit the side, this blueprint and full
    /// health. It then recolours the unit for its side and puts each weapon copy in its hand. The
    /// child moves and clothes are placed at the root in blueprint order. Riders spawn recursively
    /// at the matching MountPos by index, or at the unit's own position when there are fewer seats,
    /// and come after the unit in the returned array.
    /// </summary>
    [Serializable]
    public class DatabaseEntity
    {
        public string Name;
        public DatabaseEntity() { }
        public DatabaseEntity(string name) { Name = name; }
    }

    public class Faction : ScriptableObject
    {
        public DatabaseEntity Entity = new DatabaseEntity();
        public UnitBlueprint[] Units = new UnitBlueprint[0];
        public bool m_displayFaction = true;
    }

    /// <summary>A unit type: its base body, weapons, child moves, clothes, riders and stats.</summary>
    public class UnitBlueprint : ScriptableObject
    {
        public DatabaseEntity Entity = new DatabaseEntity();
        public GameObject UnitBase;
        public GameObject RightWeapon;
        public GameObject LeftWeapon;
        public GameObject[] objectsToSpawnAsChildren = new GameObject[0];
        public GameObject[] m_props = new GameObject[0];
        private UnitBlueprint[] Riders = new UnitBlueprint[0];
        public float health = 100f;
        public uint forceCost = 100;
        /// <summary>The unit's price in the battle budget.</summary>
        public int cost;
        public float sizeMultiplier = 1f;
        public float minSizeRandom = 1f;
        public float maxSizeRandom = 1f;
        public float massMultiplier = 1f;
        public float balanceMultiplier = 1f;
        public float movementSpeedMuiltiplier = 1f;
        public float animationMultiplier = 1f;
        public float stepMultiplier = 1f;
        public float dragMultiplier = 1f;
        public float turnSpeed = 1f;
        public AnimationCurve turnSpeedCurve;
        public TurningData turningData;
        public List<Type> MovementComponents = new List<Type>();
        public bool removeCloseRangeMiss;
        public bool excludeFromWinCondition;
        public bool holdinigWithTwoHands;
        public bool scaleWeapons;
        public VoiceBundle voiceBundle;
#pragma warning disable 0414 // the sound references are read and written by name
        private string footRef = "";
        private string vocalRef = "";
        private string deathRef = "";
#pragma warning restore 0414

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GameObject[] Spawn(Vector3 position, Quaternion rotation, Team team, float scale = 1f)
        {
            BattleStep.Ensure();
            List<GameObject> spawned = new List<GameObject>();
            GameObject go = Instantiate(UnitBase, position, rotation);
            go.name = Entity.Name;
            go.transform.localScale = UnitBase.transform.localScale * (scale * sizeMultiplier);
            spawned.Add(go);
            Unit unit = go.GetComponentInChildren<Unit>(true);
            unit.Team = team;
            unit.unitBlueprint = this;
            if (unit.data == null) unit.data = go.GetComponentInChildren<DataHandler>(true);
            unit.data.unit = unit;
            unit.data.health = health;
            unit.data.maxHealth = health;
            unit.data.Dead = false;
            foreach (TeamColor color in go.GetComponentsInChildren<TeamColor>(true)) color.Apply();

            WeaponHandler weapons = go.GetComponentInChildren<WeaponHandler>(true);
            if (weapons == null) weapons = go.AddComponent<WeaponHandler>();
            if (unit.holdingHandler == null) unit.holdingHandler = go.GetComponentInChildren<HoldingHandler>(true);
            if (unit.holdingHandler == null) unit.holdingHandler = go.AddComponent<HoldingHandler>();
            Transform root = go.transform;
            if (RightWeapon != null) Hold(RightWeapon, true, unit.holdingHandler, weapons);
            if (LeftWeapon != null) Hold(LeftWeapon, false, unit.holdingHandler, weapons);
            foreach (GameObject move in objectsToSpawnAsChildren)
                if (move != null) unit.spawnedMoves.Add(Place(move, root));
            foreach (GameObject prop in m_props)
            {
                if (prop == null) continue;
                GameObject cloth = Place(prop, root);
                CharacterItem item = cloth.GetComponentInChildren<CharacterItem>(true);
                unit.spawnedClothes.Add(item != null ? item : cloth.AddComponent<CharacterItem>());
            }
            if (!go.activeSelf) go.SetActive(true);

            MountPos[] seats = go.GetComponentsInChildren<MountPos>(true);
            for (int i = 0; i < Riders.Length; i++)
            {
                if (Riders[i] == null) continue;
                Vector3 seat = i < seats.Length ? seats[i].transform.position : position;
                spawned.AddRange(Riders[i].Spawn(seat, rotation, team, scale));
            }
            return spawned.ToArray();
        }

        private static GameObject Place(GameObject original, Transform parent)
        {
            GameObject copy = Instantiate(original, parent);
            copy.transform.localPosition = Vector3.zero;
            copy.transform.localRotation = Quaternion.identity;
            if (!copy.activeSelf) copy.SetActive(true);
            return copy;
        }

        private static void Hold(GameObject weapon, bool right, HoldingHandler hands, WeaponHandler weapons)
        {
            Transform hand = right ? hands.rightHand : hands.leftHand;
            GameObject copy = Place(weapon, hand != null ? hand : hands.transform);
            Holdable holdable = copy.GetComponentInChildren<Holdable>(true);
            if (holdable != null) copy.transform.localPosition = holdable.holdableData.relativePosition;
            if (right) hands.rightObject = holdable;
            else hands.leftObject = holdable;
            weapons.SetWeapon(copy.GetComponentInChildren<Weapon>(true), right);
        }
    }

    public class VoiceBundle : ScriptableObject
    {
    }

    [Serializable]
    public class TurningData
    {
    }
}
