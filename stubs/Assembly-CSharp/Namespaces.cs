// Stand-in for the game: its game-state manager and unit database types.
namespace Landfall.TABS.GameState
{
    /// <summary>The game's state; src/ looks it up by name for a battle flag, which the stand-in does not have.</summary>
    public class GameStateManager : UnityEngine.MonoBehaviour { }
}

namespace Landfall.TABS.GameMode
{
    public class LandfallUnitDatabase : UnityEngine.ScriptableObject { }
}
