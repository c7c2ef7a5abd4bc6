using UnityEngine;

public static class GState
{
    /// <summary>The GameState component's value; Invalid while there is none.</summary>
    public static EGameState CurrentGameState
    {
        get
        {
            GameState state = Object.FindObjectOfType(typeof(GameState)) as GameState;
            return state != null ? state.CurrentGameState : EGameState.Invalid;
        }
    }
}
