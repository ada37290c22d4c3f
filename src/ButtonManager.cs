/*
 * Handles button clicks in the menus and in levels. Each scene-changing handler logs the click,
 * updates the shared GameState fields, records the target in GameState.actualScene and then loads
 * that scene. Quit instead saves the player's settings to myGameData.txt under
 * Application.dataPath. Restarting and advancing differ in what they keep: restartLevel sets
 * restart and leaves the word, while GoToNextLevel clears both.
 */
using UnityEngine;

using System.IO;

public class ButtonManager : MonoBehaviour
{
    private string path;
    private string dataToSave;

    void Start()
    {
        path = Path.Combine(Application.dataPath, "myGameData.txt");
        dataToSave = string.Empty;
    }

    public void Settings()
    {
        Dbg.Trace(", Clicked Play button");
        GameState.actualScene = "Settings";
        Application.LoadLevel("Settings");
    }

    public void Credits()
    {
        Dbg.Trace(", Clicked Credits button");
        GameState.actualScene = "Credits";
        Application.LoadLevel("Credits");
    }


    /// <summary>
    /// Resets pause, word, level and points, so the next game started after leaving to str begins
    /// at level 0.
    /// </summary>
    public void Back(string str)
    {
        Dbg.Trace(", Clicked back button");
        GameState.pauseGame = false;
        GameState.word = string.Empty;
        GameState.levelNumber = 0;
        GameState.player1Points = 0;
        GameState.actualScene = str;
        Application.LoadLevel(str);
        // Clearing restart lets GameModeController.Awake draw a fresh colour the next time a level
        // loads.
        GameState.restart = false;
    }

    public void Quit()
    {
        Dbg.Trace(", Quit button pressed - Saving Data");
        // Writes four newline-terminated lines in this order: name, control mode, rotation slider
        // text, balloon speed text.
        dataToSave = GameState.player1Name + "\n" + GameState.gameModePlayer.ToString() + "\n" + GameState.sliderValue + "\n" + GameState.balloonSpeedValue + "\n";
        File.WriteAllText(path, dataToSave);
        Dbg.Trace(", END GAME \n\n\n\n\n");
        Application.Quit();
    }

    public void restartLevel()
    {
        // With restart set, the reloaded level keeps GameState.color1 and GameState.order. Because
        // word is not cleared, GetRandomWord also reuses the same word.
        GameState.restart = true;
        GameState.player1Points = 0;
        Dbg.Trace(", Clicked restartLevel --> GameMode: " + GameState.gameMode + " Level " + GameState.levelNumber);
        GameState.actualScene = "Level";
        Application.LoadLevel("Level");
    }

    public void GoToNextLevel()
    {
        GameState.player1Points = 0;
        GameState.restart = false;
        GameState.pauseGame = false;
        GameState.word = string.Empty;
        Dbg.Trace(", Clicked goToNextLevel --> GameMode: " + GameState.gameMode + " Level " + GameState.levelNumber);
        GameState.levelNumber = GameState.levelNumber + 1;
        // Levels run from 0 to 4; finishing level 4 raises the number to 5, which loads EndGame
        // instead of another Level.
        if (GameState.levelNumber == 5)
        {
            GameState.actualScene = "EndGame";
            Application.LoadLevel("EndGame");
        }
        else
        {
            GameState.actualScene = "Level";
            Application.LoadLevel("Level");
        }
    }


}
