/*
 * Maps a menu button index to a game mode name stored in GameState, then loads the Level scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectGameMode : MonoBehaviour {

    /// <summary>
    /// Values outside 1 to 5 leave GameState.gameMode unchanged but still load the Level scene.
    /// </summary>
    public void click(int i)
    {
        switch(i)
        {

            case 1:
              Dbg.Trace(", GameModeSelected Selected: Colori");
              GameState.gameMode ="Colori";
            break;

            case 2:
              Dbg.Trace(", GameModeSelected Selected: Numeri");
              GameState.gameMode = "Numeri";
            break;

            case 3:
              Dbg.Trace(", GameModeSelected Selected: Lettere");
              // Option 3 is traced as Lettere but stores Parole as the mode name.
              GameState.gameMode = "Parole";
            break;

            case 4:
              Dbg.Trace(", GameModeSelected Selected: Dimensioni");
              GameState.gameMode = "Dimensioni";
            break;

            case 5:
              Dbg.Trace(", GameModeSelected Selected: SequenzeColori");
              GameState.gameMode = "SequenzeColori";
            break;
        }

        GameState.actualScene = "Level";
        Application.LoadLevel("Level");
    }
}
