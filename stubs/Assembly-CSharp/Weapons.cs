// Stand-in for the game's weapons: held melee and ranged weapons, their contacts, projectiles and hits.
using System.Runtime.CompilerServices;
using Landfall.TABS;
using UnityEngine;

/// <summary>A held weapon. The battle step calls Step each frame with the holder's target.</summary>
public class Weapon : MonoBehaviour
{
    public float maxRange = 2f;
    public float internalCooldown = 1f;
    public float internalCounter;

    internal void Step(DataHandler target, float distance)
    {
        internalCounter += Time.deltaTime;
        bool inRange = target != null && distance <= maxRange;
        Engage(inRange);
        if (!inRange || internalCounter < internalCooldown) return;
        internalCounter = 0f;
        Attack(target);
    }

    protected virtual void Engage(bool inRange) { }

    protected virtual void Attack(DataHandler target) { }

    /// <summary>The Collision of a touch from "from" on the rig.</summary>
    internal static Collision Contact(Transform from, Rigidbody rig)
    {
        // Unity fills in a Collision's collider, rigidbody and contacts only from its own physics
        // contacts, where they are read-only; here one is built by hand, with a single contact at
        // the rig's position and a normal pointing away from "from".
        Collision collision = new Collision();
        collision.collider = rig.GetComponentInChildren<Collider>(true);
        collision.rigidbody = rig;
        collision.contacts = new ContactPoint[] { new ContactPoint { point = rig.position, normal = (rig.position - from.position).normalized } };
        return collision;
    }

    internal static void Damage(Collision collision, float damage)
    {
        DataHandler data = collision.rigidbody.transform.root.GetComponentInChildren<DataHandler>(true);
        if (data != null && data.healthHandler != null) data.healthHandler.TakeDamage(damage, collision.GetContact(0).normal);
    }

    internal static bool SameTeam(Team team, Transform hit)
    {
        Unit unit = hit.GetComponentInParent<Unit>();
        return unit != null && unit.Team == team;
    }
}

public class MeleeWeapon : Weapon
{
    public float curveForce = 1f;
    public bool canDealDamageOutSideOfSwing = true;
    public bool canDealDamage = true;
    public bool isSwinging;
    public float yTargetOffset;
    public AnimationCurve forceCurve = new AnimationCurve();
#pragma warning disable 0169 // written by name
    private float requiredPowerToParry;
#pragma warning restore 0169

    protected override void Engage(bool inRange) { isSwinging = inRange; }

    protected override void Attack(DataHandler target)
    {
        CollisionWeapon contact = GetComponentInChildren<CollisionWeapon>();
        if (canDealDamage && contact != null && target.mainRig != null) contact.Touch(target.mainRig);
    }
}

public class RangeWeapon : Weapon
{
    public GameObject ObjectToSpawn;
    public Vector3 positionOffset;
    public int numberOfObjects = 1;
    public float delayPerSpawn;
    public float spawnDelay;
    public UnitBlueprint unitToSpawn;
    public float spread;
    public float projectileSpeedSpread;
    public int maxProjectilesPerFrane = 100;
    public float charge = 1f;
    public bool allowedToFire;
#pragma warning disable 0414 // written by name
    private string soundRef = "";
#pragma warning restore 0414

    protected override void Engage(bool inRange) { allowedToFire = inRange; }

    protected override void Attack(DataHandler target)
    {
        if (ObjectToSpawn == null) return;
        Vector3 from = transform.position + positionOffset;
        Vector3 aim = BattleStep.PositionOf(target) - from;
        Quaternion rotation = aim.sqrMagnitude > 0f ? Quaternion.LookRotation(aim) : transform.rotation;
        for (int i = 0; i < Mathf.Max(1, numberOfObjects); i++) SpawnProjectile(from, rotation, target);
    }

    /// <summary>Every projectile is made here: a copy of ObjectToSpawn with TeamHolder and owner set. It hits its target later (and spawns unitToSpawn there).</summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public GameObject SpawnProjectile(Vector3 position, Quaternion rotation, DataHandler target)
    {
        GameObject projectile = Instantiate(ObjectToSpawn, position, rotation);
        Unit owner = GetComponentInParent<Unit>();
        TeamHolder holder = TeamHolder.AddTeamHolder(projectile, owner != null ? owner.Team : Team.Red, gameObject);
        holder.target = target.mainRig != null ? target.mainRig.gameObject : target.gameObject;
        ProjectileHit hit = projectile.GetComponentInChildren<ProjectileHit>(true);
        if (hit != null) hit.Launch(owner, unitToSpawn);
        if (!projectile.activeSelf) projectile.SetActive(true);
        return projectile;
    }
}

/// <summary>The hitting part of a weapon: damage on contact, then each of its effects.</summary>
public class CollisionWeapon : MonoBehaviour
{
    public float damage = 10f;
    public bool ignoreTeamMates;
    public float onImpactForce = 100f;
    public float impactMultiplier = 1f;
    public float cooldown = 0.2f;
    public bool onlyCollideWithRigs;
    public float minVelocity = 1f;
    public float screenShakeMultiplier = 1f;
    public float selfDamageMultiplier = 1f;
    private CollisionWeaponEffect[] meleeWeaponEffects = new CollisionWeaponEffect[0];

    internal void Touch(Rigidbody rig)
    {
        Unit self = GetComponentInParent<Unit>();
        if (ignoreTeamMates && self != null && Weapon.SameTeam(self.Team, rig.transform)) return;
        Collision collision = Weapon.Contact(transform, rig);
        Weapon.Damage(collision, damage);
        foreach (CollisionWeaponEffect effect in meleeWeaponEffects)
            if (effect != null && effect.enabled) effect.DoEffect(rig.transform, collision);
    }
}

public class CollisionWeaponEffect : MonoBehaviour
{
    public virtual void DoEffect(Transform hitTransform, Collision collision) { }
}

/// <summary>Puts a copy of EffectPrefab on the unit the weapon touches.</summary>
public class MeleeWeaponAddEffect : CollisionWeaponEffect
{
    public UnitEffectBase EffectPrefab;
    public bool ignoreTeamMates;

    public override void DoEffect(Transform hitTransform, Collision collision)
    {
        Unit target = hitTransform.GetComponentInParent<Unit>();
        Unit self = GetComponentInParent<Unit>();
        if (target == null || EffectPrefab == null) return;
        if (ignoreTeamMates && self != null && self.Team == target.Team) return;
        UnitEffectBase.AddEffectToTarget(target.gameObject, EffectPrefab);
    }
}

/// <summary>Spawns objectToSpawn at the contact point, on the weapon holder's side.</summary>
public class MeleeWeaponSpawn : CollisionWeaponEffect
{
    public GameObject objectToSpawn;

    public override void DoEffect(Transform hitTransform, Collision collision)
    {
        if (objectToSpawn == null) return;
        Vector3 point = collision != null && collision.contactCount > 0 ? collision.GetContact(0).point : hitTransform.position;
        Unit self = GetComponentInParent<Unit>();
        Effects.SpawnOnTeam(objectToSpawn, point, Quaternion.identity, self != null ? self.Team : Team.Red, gameObject);
    }
}

public class MeleeWeaponStick : MonoBehaviour
{
    public float time = 1f;
    public bool walkBackwardsWhenStuck = true;
    public float downwardsForceOnStuckRig;
    public bool hardStick;
    public Joint joint;
}

[System.Serializable]
public class HoldableData
{
    public Vector3 forwardRotation = Vector3.forward;
    public Vector3 relativePosition;
    public float lookAtTargetWhenWithin;
}

public class Holdable : MonoBehaviour
{
    public bool ignoreDissarm = true;
    public HoldableData holdableData = new HoldableData();
}

/// <summary>The hit of a projectile: on its first frame with a TeamHolder target it hits that target.</summary>
public class ProjectileHit : MonoBehaviour
{
    public float damage = 10f;
    public bool ignoreTeamMates;
    public bool destroyOnHit;
    public bool done;
    public float blockPoweredNeeded;
    public System.Action disableProjectileEvent;
    public ObjectToSpawn[] objectsToSpawn = new ObjectToSpawn[0];
    private ProjectileHitEffect[] hitEffects = new ProjectileHitEffect[0];
    private Unit owner;
    private UnitBlueprint unitToSpawn;

    internal void Launch(Unit shooter, UnitBlueprint unit) { owner = shooter; unitToSpawn = unit; }

    private void Update()
    {
        TeamHolder holder = GetComponentInParent<TeamHolder>();
        if (done || holder == null || holder.target == null) return;
        Rigidbody rig = holder.target.GetComponentInChildren<Rigidbody>();
        if (rig != null) Hit(rig, holder);
    }

    private void Hit(Rigidbody rig, TeamHolder holder)
    {
        Transform root = holder.transform;
        Collision collision = Weapon.Contact(root, rig);
        root.position = rig.position;
        // In Unity the physics engine calls OnCollisionEnter when a real contact happens. Here the
        // projectile sends the message to itself with the hand-built Collision, and
        // DontRequireReceiver means nothing fails if no script handles it.
        gameObject.SendMessage("OnCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
        if (!ignoreTeamMates || !Weapon.SameTeam(holder.team, rig.transform)) Weapon.Damage(collision, damage);
        HitData data = new HitData();
        data.collider = collision.collider;
        data.transform = rig.transform;
        data.point = rig.position;
        foreach (ProjectileHitEffect effect in hitEffects)
            if (effect != null && effect.enabled) effect.DoEffect(data);
        foreach (ObjectToSpawn o in objectsToSpawn)
            if (o != null && o.objectToSpawn != null) Effects.SpawnOnTeam(o.objectToSpawn, data.point, Quaternion.identity, holder.team, holder.spawner);
        if (unitToSpawn != null) unitToSpawn.Spawn(data.point, Quaternion.identity, holder.team);
        done = true;
        if (destroyOnHit) Destroy(root.gameObject);
    }
}

/// <summary>What a projectile hit.</summary>
public class HitData
{
    public Collider collider;
    public Transform transform;
    public Vector3 point;
}

[System.Serializable]
public class ObjectToSpawn
{
    public GameObject objectToSpawn;
}

public class ProjectileHitEffect : MonoBehaviour
{
    public virtual bool DoEffect(HitData hit) { return false; }
}

/// <summary>Puts a copy of EffectPrefab on the unit the projectile hits.</summary>
public class ProjectileHitAddEffect : ProjectileHitEffect
{
    public UnitEffectBase EffectPrefab;

    public override bool DoEffect(HitData hit)
    {
        Unit target = hit.transform != null ? hit.transform.GetComponentInParent<Unit>() : null;
        if (target == null || EffectPrefab == null) return false;
        return UnitEffectBase.AddEffectToTarget(target.gameObject, EffectPrefab) != null;
    }
}

public class MoveTransform : MonoBehaviour
{
    public Vector3 velocity;
    public Vector3 selfImpulse;
    public Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    public bool rotationFollowVelocity;
}

public class Compensation : MonoBehaviour
{
    public float velocityPrediction = 1f;
    public float upwardsRangeCompensation;
    public float positionPredictionAmount = 1f;
}

public class PullStick : MonoBehaviour
{
    public float force = 100f;
    public float forceAmount = 1f;
    public bool useMaxDistance;
    public float maxDistance = 10f;
}

public class PushStick : MonoBehaviour
{
    public float force = 100f;
}

public class ProjectileStick : MonoBehaviour
{
    public bool hardStick;
}

public class ProjectileRotate : MonoBehaviour
{
}

public class SetTeamColorOnStart : MonoBehaviour
{
}

public class AimForUnitTarget : MonoBehaviour
{
    public float lerpSpeed = 1f;
}

public class CollisionSound : MonoBehaviour
{
}

public class Rope : MonoBehaviour
{
    public int segments = 10;
}

public class ShowProjectile : MonoBehaviour
{
}
