// Stand-in for the game's unit parts: Unit, its data, health, sides, rigs, hands and body parts.
using System;
using System.Collections.Generic;
using Landfall.TABS;
using UnityEngine;

public enum Team { Red, Blue }

namespace Landfall.TABS
{
    /// <summary>The root of a spawned unit. UnitBlueprint.Spawn sets Team, unitBlueprint and data.</summary>
    public class Unit : MonoBehaviour
    {
        public enum UnitType { Unit, AI, AiPVE, AvatarMelee, Warmachine }

        public Team Team;
        public UnitBlueprint unitBlueprint;
        public DataHandler data;
        public UnitAPI api;
        public HoldingHandler holdingHandler;
        public DatabaseEntity Entity { get { return unitBlueprint != null ? unitBlueprint.Entity : null; } }
        public UnitType unitType;
        public float targetingPriorityMultiplier = 1f;
        public float m_AttackDistance = 1f;
        public float m_PreferedDistance = 1f;

        /// <summary>What Spawn put on this unit: its child moves and its clothes, in blueprint order.</summary>
        public List<GameObject> spawnedMoves = new List<GameObject>();
        public List<CharacterItem> spawnedClothes = new List<CharacterItem>();

        public WeaponHandler WeaponHandler { get { return GetComponentInChildren<WeaponHandler>(true); } }

        private void Awake()
        {
            if (data == null) data = GetComponentInChildren<DataHandler>(true);
            if (data != null) data.unit = this;
            if (holdingHandler == null) holdingHandler = GetComponentInChildren<HoldingHandler>(true);
        }
    }

    /// <summary>
    /// Team colours: the renderer takes its side's material when enabled and when its unit is
    /// spawned, and again on Start unless something has recoloured it since.
    /// </summary>
    public class TeamColor : MonoBehaviour
    {
        public Material redMaterial;
        public Material blueMaterial;
        public int materialID;
        private Material applied;

        private void OnEnable() { Apply(); }

        private void Start() { if (GetComponent<Renderer>()?.sharedMaterial == applied) Apply(); }

        internal void Apply()
        {
            Unit unit = GetComponentInParent<Unit>();
            TeamHolder holder = GetComponentInParent<TeamHolder>();
            Renderer r = GetComponent<Renderer>();
            if (r == null || (unit == null && holder == null)) return;
            Material m = (unit != null ? unit.Team : holder.team) == Team.Red ? redMaterial : blueMaterial;
            if (m != null) r.sharedMaterial = applied = m;
        }
    }
}

public class DataHandler : MonoBehaviour
{
    public Unit unit;
    public HealthHandler healthHandler;
    public DataHandler targetData;
    public Rigidbody mainRig;
    public Transform head;
    public float health = 100f;
    public float maxHealth = 100f;
    public bool Dead;
    public bool canFall = true;
    public float fallTime = 1f;
    public float ragdollControl = 1f;
    public float muscleControl = 1f;

    private void Awake()
    {
        if (healthHandler == null) healthHandler = GetComponentInParent<HealthHandler>();
        if (mainRig == null) mainRig = GetComponentInChildren<Rigidbody>(true);
    }
}

/// <summary>Damage and death: health falls by the damage; at 0 the unit is Dead and the die actions run.</summary>
public class HealthHandler : MonoBehaviour
{
    private List<Action> dieActions = new List<Action>();

    public void AddDieAction(Action action)
    {
        dieActions.Add(action);
    }

    public void TakeDamage(float damage, Vector3 direction)
    {
        DataHandler data = GetComponentInChildren<DataHandler>(true);
        if (data == null || data.Dead || damage <= 0f) return;
        data.health -= damage;
        if (data.health <= 0f) Die();
    }

    public void Die()
    {
        DataHandler data = GetComponentInChildren<DataHandler>(true);
        if (data == null || data.Dead) return;
        data.health = 0f;
        data.Dead = true;
        Debug.Log("[Game] " + transform.root.name + " died");
        foreach (Action action in dieActions.ToArray())
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}

/// <summary>Who a spawned object belongs to: side, the object that spawned it and its target.</summary>
public class TeamHolder : MonoBehaviour
{
    public Team team;
    public GameObject spawner;
    public GameObject target;

    /// <summary>Puts (or refreshes) a TeamHolder on target with the given side and spawner.</summary>
    internal static TeamHolder AddTeamHolder(GameObject target, Team team, GameObject spawner)
    {
        TeamHolder holder = target.GetComponent<TeamHolder>();
        if (holder == null) holder = target.AddComponent<TeamHolder>();
        holder.team = team;
        holder.spawner = spawner;
        return holder;
    }
}

public class RigidbodyHolder : MonoBehaviour
{
    public Rigidbody[] AllRigs = new Rigidbody[0];
}

public class Balance : MonoBehaviour
{
    public float forceMultiplier = 1f;
    public float allowedLegAngle = 30f;
    public float allowedTorsoAngle = 30f;
    public float allowedFootDistance = 0.5f;
}

/// <summary>The hands: where Spawn puts the weapons.</summary>
public class HoldingHandler : MonoBehaviour
{
    public Transform rightHand;
    public Transform leftHand;
    public Holdable rightObject;
    public Holdable leftObject;
    public bool simpleAttach;
}

/// <summary>The held weapons, as Spawn put them in the hands.</summary>
public class WeaponHandler : MonoBehaviour
{
    public Weapon rightWeapon;
    public Weapon leftWeapon;
    private Weapon activeWeapon;

    internal void SetWeapon(Weapon weapon, bool right)
    {
        if (right) rightWeapon = weapon;
        else leftWeapon = weapon;
        if (activeWeapon == null) activeWeapon = weapon;
    }
}

public class UnitSounds : MonoBehaviour
{
    public TFBGames.AudioPathData VocalPathData;

    public void PlayVocalSound(int index, float volume, Vector3 position)
    {
    }
}

public class EyeSpawner : MonoBehaviour
{
    public void SetEyesVisable(bool visible)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = visible;
    }
}

/// <summary>Pushes the unit's values to the battle: a pushed targeting priority of 0 is never targeted.</summary>
public class UnitAPI : MonoBehaviour
{
    internal float targetingPriority = 1f;

    public void UpdateECSValues()
    {
        Unit unit = GetComponentInParent<Unit>();
        if (unit != null) targetingPriority = unit.targetingPriorityMultiplier;
    }
}

/// <summary>A wearable or holdable item (clothes, weapons, moves) and its tags.</summary>
public class CharacterItem : MonoBehaviour
{
    public enum TagType { Type, Name }

    public class Tag
    {
        public TagType tagType;
        public string value;

        public Tag(TagType tagType, string value)
        {
            this.tagType = tagType;
            this.value = value;
        }
    }

    public List<Tag> tags { get; set; } = new List<Tag>();
    public PropItemData propData = new PropItemData();
}

/// <summary>The data of one piece of clothing.</summary>
[Serializable]
public class PropItemData
{
}
