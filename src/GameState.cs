/*
 * Polls the loaded scene index every frame, mapping 0 to Invalid, 1 to MainMenu, 2 to
 * SaveGameSelect and all higher indices to InGame, and reports each change to GLogic with the old
 * and new state.
 */
using UnityEngine;

public class GameState : GameComponent
{
    public EGameState CurrentGameState
    {
        get;
        private set;
    }

    void Update()
    {
        EGameState oldState = CurrentGameState;
        CurrentGameState = GetCurrentGameState();
        if (oldState != CurrentGameState)
        {
            GLogic.OnGameStateChange(oldState, CurrentGameState);
        }
    }
    private EGameState GetCurrentGameState()
    {
        EGameState gState;
        switch (Application.loadedLevel)
        {
            case 0:
                gState = EGameState.Invalid;
                break;

            case 1:
                gState = EGameState.MainMenu;
                break;

            case 2:
                gState = EGameState.SaveGameSelect;
                break;

            default:
                gState = EGameState.InGame;
                break;
        }

        return gState;
    }
}
