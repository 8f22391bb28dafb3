/*
 * Plain data holders for the settings of unit projectiles, demon projectiles, claw weapons,
 * demons, hook guns and potions; they have fields and defaults but no behavior. The two classes
 * are reference types, while ClawProfile, DemonSpec, HookGunProfile and PotionProfile are structs,
 * so assigning one copies every field and each field of a fresh struct starts at zero, false or
 * null.
 */
using BepInEx;
using Landfall.TABS;
using SLMA;
using SLMA.UPool;
using UnityEngine;
using Zombie;
using ZombieFull;
using ZombieFull.Zombie;
using Time = UnityEngine.Time;

/// <summary>
/// Класс управления объектами для юнитов и генерации демонов.
/// </summary>
public static partial class UManager
{
    /// <summary>
    /// Several float fields start as float.NaN rather than 0, so a value never assigned can be told
    /// apart from an explicit zero with float.IsNaN; the two counts start at 1.
    /// </summary>
    private class UnitProjectileProfile
    {
        public string HitCloud;
        public bool CloudViaUSpawner;
        public bool RemoveAfterRootOnly;
        public bool AddHitEffect;
        public bool RotationFollowVelocity;
        public bool ZeroVelocityPrediction;
        public bool KeepAliveOnHit;
        public string SpawnUnit;
        public bool DisableProjectileRotate;
        public float ScaleMul = float.NaN;
        public int CloudNum = 1;
        public float PullForceMul = float.NaN;
        public float PullForceAmountMul = float.NaN;
        public float RopeSegments = float.NaN;
        public float RemoveAfter = float.NaN;
        public float GravityMul = float.NaN;
        public int SpawnUnitNum = 1;
        /// <summary>
        /// Nullable, so Scale stays null until a scale is given, which differs from an explicit
        /// Vector3.zero.
        /// </summary>
        public Vector3? Scale;
    }

    private sealed class DemonProjSpec
    {
        public float damage;
        public float pushMul = 1f;
        public string hitEffect;
        public string usObject;
        public string[] usUnits;
        public float usDelay;
        public int usTrigger;
        public float blockPowered = 5f;
        public string addEffectPool;
        public float pullForceMul = float.NaN;
        public float pullForceAmountMul = float.NaN;
        public bool hardStick;
        public float removeAfter;
        /// <summary>
        /// Null when no scale is set; rotationFollow below is likewise nullable, so unset differs
        /// from false.
        /// </summary>
        public Vector3? scale;
        public float compensationUpward;
        public bool? rotationFollow;
        public int usNum = 1;
        public bool usAllAtOnce;
        /// <summary>
        /// -1 matches neither value of DemonGlobalEffect.Mode (Spin is 0, Infect is 1), and
        /// globalRadius 200 equals the default radius of DemonGlobalEffect.
        /// </summary>
        public int globalMode = -1;
        public float globalRadius = 200f;
        public float swordRingRadius;
        public float speedOverride;
        public bool trackTarget;
    }

    /// <summary>
    /// As a struct without field initializers, every member of a new ClawProfile is zero, false or
    /// null, including multipliers such as ScaleMul and MaxRangeMul.
    /// </summary>
    private struct ClawProfile
    {
        public string UnitName;
        public string ObjectName;
        public int Id;
        public int Hand;
        public float Damage;
        public float CurveForceMul;
        public float InternalCooldown;
        public float StickTime;
        public float OnImpactForceMul;
        public float CollisionCooldown;
        public bool CanDealDamageOutsideSwing;
        public float MaxRangeMul;
        public float ImpactMultiplier;
        public bool UseGiantPunchMelee;
        public float GiantYTargetOffset;
        public float ScaleMul;
        public bool UseGiantHoldableFineTune;
        public float HoldRelativePositionZ;
        public int TouchInfectCount;
        public int WalkBackwardsWhenStuck;
        public int HardStick;
    }

    private struct DemonSpec
    {
        public string name;
        public string rightWeapon;
        public string leftWeapon;
        public int cost;
        /// <summary>
        /// Arrays are reference types, so copying a DemonSpec copies the references to clothes and
        /// moves, not their contents.
        /// </summary>
        public string[] clothes;
        public string[] moves;
    }

    private struct HookGunProfile
    {
        public string UnitName;
        public string ObjectName;
        public int Id;
        public float InternalCooldown;
        public float RangeInternalCooldown;
        public float CurveForceMul;
        public float YTargetOffset;
        public bool UseGiantPunchCurve;
        public float Damage;
        public float OnImpactForceMul;
        public float CollisionCooldown;
        public bool CanDealDamageOutsideSwing;
        public int NumberOfObjects;
        public float DelayPerSpawn;
        public float SpawnDelay;
        public float Spread;
        public float ProjectileSpeedSpread;
        public int MaxProjectilesPerFrame;
        public float Charge;
        public float MaxRange;
        public Vector3 PositionOffset;
        /// <summary>
        /// A Vector3 in a struct cannot be null, so this flag lets a real zero PositionOffset be
        /// told apart from none.
        /// </summary>
        public bool HasPositionOffset;
        public bool HasRangeFields;
        public bool SetInertiaTensor;
        public Vector3 InertiaTensor;
        public bool UseVocalSoundRef;
        public bool FreezeRotation;
        public bool IsKinematic;
        public string UnitToSpawn;
    }

    /// <summary>
    /// Like the other structs, every count, range and cooldown here starts at zero.
    /// </summary>
    private struct PotionProfile
    {
        public string UnitName;
        public string ObjectName;
        public int Id;
        public int NumberOfObjects;
        public float DelayPerSpawn;
        public float Spread;
        public float ProjectileSpeedSpread;
        public int MaxProjectilesPerFrame;
        public float MaxRange;
        public float Charge;
        public float InternalCooldown;
    }

}
