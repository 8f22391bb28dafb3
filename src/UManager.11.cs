using BepInEx;
using Landfall.TABS;
using Landfall.TABS.AI.Components;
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
    /// Fields that start at NaN hold no usable number until set. NaN compares unequal to
    /// everything, itself included, so only float.IsNaN can detect them.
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
        /// <summary>
        /// The counts start at 1, unlike the int fields of the structs below, which start at 0.
        /// </summary>
        public int CloudNum = 1;
        public float PullForceMul = float.NaN;
        public float PullForceAmountMul = float.NaN;
        public float RopeSegments = float.NaN;
        public float RemoveAfter = float.NaN;
        public float GravityMul = float.NaN;
        public int SpawnUnitNum = 1;
        /// <summary>
        /// Nullable, so a scale that was never given stays distinct from an explicit Vector3.zero.
        /// </summary>
        public Vector3? Scale;
    }

    /// <summary>
    /// This is a reference type, so every holder of one DemonProjSpec sees changes made through any
    /// other holder.
    /// </summary>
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
        /// scale and rotationFollow are nullable, so "not given" differs from zero or false.
        /// </summary>
        public Vector3? scale;
        public float compensationUpward;
        public bool? rotationFollow;
        public int usNum = 1;
        public bool usAllAtOnce;
        public int globalMode = -1;
        public float globalRadius = 200f;
        public float swordRingRadius;
        public float speedOverride;
        public bool trackTarget;
    }

    /// <summary>
    /// Structs here cannot carry field initializers. A default ClawProfile therefore has every
    /// number at 0, every flag false and both names null. Assigning one copies it, so edits to the
    /// copy leave the source untouched.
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

    private struct DemonMoveSpec
    {
        public bool hasReaper;
        public Vector3 reaperScale;
        public int reaperRopeSegments;
        public bool hasWings;
        public float wingsScaleMul;
        public float flightForceMul;
        public float heightVariance;
        public float legForceMultiplier;
        public float rotationTorque;
        public float variationSpeed;
        public bool setDodge;
        public bool dodgeEnabled;
        public bool tintParticles;
        public bool setBlock;
        public float blockAngle;
        public float blockPower;
        public int projectilesPerBlock;
    }

    /// <summary>
    /// rigs is an array, so copying a DemonRigSpec copies only the reference. Changes to its
    /// elements show through every copy.
    /// </summary>
    private struct DemonRigSpec
    {
        public Color redColor;
        public Color blueColor;
        public float forceMul;
        public float legAngleMul;
        public float torsoAngleMul;
        public Vector3 rig0;
        public float rig2Mul;
        public Vector3[] rigs;
        public bool killAfter;
    }

    /// <summary>
    /// clothes and moves are shared between copies in the same way as any array field.
    /// </summary>
    private struct DemonSpec
    {
        public string name;
        public string rightWeapon;
        public string leftWeapon;
        public int cost;
        public string[] clothes;
        public string[] moves;
    }

    /// <summary>
    /// Passing this struct by value copies all of its fields. Its Vector3 fields start at zero and
    /// its strings at null.
    /// </summary>
    private struct DemonWeaponSpec
    {
        public int hideMeshKind;
        public bool hideMeshOnMelee;
        public bool hideMeshOnRange;
        public bool hasMelee;
        public bool applyMeleeScale;
        public float meleeScaleMul;
        public float meleeScaleAbsolute;
        public bool zombify;
        public bool ignoreTeamMates;
        public float meleeCooldown;
        public float curveForceMul;
        public float yTargetOffset;
        public bool copyGiantPunchForceCurve;
        public bool copyGiantPunchMaxRange;
        public bool canDealDamageOutSideOfSwing;
        public float requiredPowerToParry;
        public float damage;
        public float onImpactForceMul;
        public float collisionCooldown;
        public bool copyVocalRef;
        public bool copyGiantPunchHoldable;
        public bool applyMeleeHold;
        public Vector3 meleeHoldForwardRotation;
        public Vector3 meleeHoldRelativePosition;
        public float meleeLookAtWhenWithin;
        public int demonHandCount;
        public int touchInfectCount;
        public int demonInfectCount;
        public bool hasRange;
        public bool applyRangeScale;
        public float rangeScaleMul;
        public string rangeObjectSource;
        public float rangeCooldown;
        public int rangeNumberOfObjects;
        public float rangeSpread;
        public float rangeProjectileSpeedSpread;
        public float rangeChargeMul;
        public float rangeMaxRangeMul;
        public bool applyRangePositionOffset;
        public Vector3 rangePositionOffset;
        public float rangeDelayPerSpawn;
        public int rangeMaxProjectilesPerFrame;
        public int rangeRigMode;
        public bool rangeRecolor;
        public bool applyRangeHold;
        public Vector3 rangeHoldForwardRotation;
        public Vector3 rangeHoldRelativePosition;
        public float rangeLookAtWhenWithin;
    }

    /// <summary>
    /// As with ClawProfile, a default HookGunProfile has all numbers 0, all flags false and
    /// UnitToSpawn null.
    /// </summary>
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
        public bool HasPositionOffset;
        public bool HasRangeFields;
        public bool SetInertiaTensor;
        public Vector3 InertiaTensor;
        public bool UseVocalSoundRef;
        public bool FreezeRotation;
        public bool IsKinematic;
        public string UnitToSpawn;
    }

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

    /// <summary>
    /// A default spec has every flag false and every multiplier 0, not 1.
    /// </summary>
    private struct SubunitMoveSpec
    {
        public bool hasWings;
        public float wingsScaleMul;
        public float flightForceMul;
        public float heightVariance;
        public float legForceMultiplier;
        public float rotationTorque;
        public float variationSpeed;
        public bool hasSpin;
        public int spinDir;
        public float spinForceMul;
        public bool setTurnado;
        public bool disableSpin;
        public bool hasConditional;
        public float conditionalExtraRange;
        public bool conditionalControllable;
        public bool tintParticles;
        public float particleScaleMul;
        public float particlePlaybackSpeedMul;
        public bool hasDodge;
        public float dodgeForceMul;
        public bool hasAimForUnitTarget;
        public float aimLerpSpeed;
    }
}
