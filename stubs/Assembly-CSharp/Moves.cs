// Stand-in for the game's combat moves and move parts (data only: units do not move here).
using UnityEngine;

public class Move : MonoBehaviour
{
}

public class DodgeMove : Move
{
    public CombatMoveDataInstance[] moves = new CombatMoveDataInstance[0];
    public float forceMultiplier = 1f;
}

public class BlockMove : Move
{
    public float blockAngle = 90f;
    public float blockMoveImpulse = 1f;
    public float blockPower = 1f;
    public bool blockFriendlyProjectiles = true;
    public int projectilesPerBlock = 1;
}

[System.Serializable]
public class CombatMoveDataInstance
{
    public enum ForceDirection { Forwards, Backwards, SignedSharedMomentumForwardsAsSeenFromCollisionPoint }
    public enum RigidBodyToMove { Body, Stomach, RightKnee, RightShoulder }

    public RigidBodyToMove rigidbodyToMove;
    public ForceDirection forceDirection;
    public float force = 100f;
    public AnimationCurve forceCurve = new AnimationCurve();
    public bool includeWeapons;
    public bool setDirectionContiniouiouss;
}

public class ConditionalEvent : MonoBehaviour
{
    public ConditionalEventInstance[] events = new ConditionalEventInstance[0];
    public float extraRange;
    public bool controllableByPlayer;
}

[System.Serializable]
public class ConditionalEventInstance
{
    public EventCondition[] conditions = new EventCondition[0];
    public Move[] moves = new Move[0];
}

[System.Serializable]
public class EventCondition
{
    public enum ValueType { Distance, Momentum }
    public enum ConditionType { GreaterThan, SmallerThan }

    public ValueType valueType;
    public ConditionType conditionType;
    public float value;
}

public class Wings : MonoBehaviour
{
    public float flightForce = 1f;
    public float heightVariance = 1f;
    public float legForceMultiplier = 1f;
    public float rotationTorque = 1f;
    public float variationSpeed = 1f;
}

public class SpinToWinBehaviour : MonoBehaviour
{
    public enum SpinDirection { Auto, Forward }

    public bool isOn;
    public float spinForce = 1f;
    public float timeToReachFullSpin = 1f;
#pragma warning disable 0169 // read and written by name
    private SpinDirection spinDir;
    private bool isTurnado;
#pragma warning restore 0169
}

public class MountPos : MonoBehaviour
{
    public enum MountType { Sitting, Standing }

    public MountType mountType;
    public MountAnimation mountAnimation;
    public bool LockedLegs = true;
    public float jointStrength = 1f;
    public float angularJointStrength = 1f;
    public bool neverLetGo;
    public bool killRiderIfVehicleDies;
    public bool killVehicleIfRiderDies;
    public bool removeArmColliders;
}

[System.Serializable]
public class MountAnimation
{
    public string animationName;
}

public class SpawnObject : MonoBehaviour
{
}

public class DelayEvent : MonoBehaviour
{
    public float delay = 1f;
}

public class VapireBite : MonoBehaviour
{
    public float bites = 1f;
    public float damage = 10f;
    public float rate = 1f;
}

public class ReaperWings : MonoBehaviour
{
}

public class LerpUp : MonoBehaviour
{
    public float amount = 1f;
}

public class GravityHandler : MonoBehaviour
{
    public GravityData gravityData;
}

public class GravityData : ScriptableObject
{
    public float gravity = 1f;
}
