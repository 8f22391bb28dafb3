// Stand-in for the game: its game-state manager, unit database types and the spawner trigger types.
namespace Landfall.TABS.GameState
{
    /// <summary>The game's state; src/ looks it up by name for a battle flag, which the stand-in does not have.</summary>
    public class GameStateManager : UnityEngine.MonoBehaviour { }
}

namespace Landfall.TABS.GameMode
{
    public class LandfallUnitDatabase : UnityEngine.ScriptableObject { }
}

namespace Landfall.TABS.AI.Components
{
    /// <summary>When a projectile's spawner fires; Hit (0) fires once the projectile has hit.</summary>
    public static class TriggerType
    {
        public const int Hit = 0;
    }
}
