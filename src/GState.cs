using UnityEngine;

public static class GState
{
    static GameState s_state;

    /// <summary>The GameState component's value; Invalid while there is none.</summary>
    public static EGameState CurrentGameState
    {
        get
        {
            if (s_state == null)
            {
                s_state = Object.FindObjectOfType(typeof(GameState)) as GameState;
            }
            return s_state != null ? s_state.CurrentGameState : EGameState.Invalid;
        }
    }
}
