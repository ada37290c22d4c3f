using UnityEngine;
using System;
using System.IO;

/// <summary>
/// The game's state, kept across scenes in static fields. The one instance lives on an object that
/// survives scene loads; at start it reads back the settings that ButtonManager.Quit saved.
/// </summary>
public class GameState : MonoBehaviour
{
    /// <summary>The control style: its int indexes the widget and balloon prefab lists.</summary>
    public enum GameControl { Clock, Ball }

    public static GameState gameState;

    public static bool audioOn = true;
    public static string actualScene = "Welcome";
    public static bool pauseGame;
    public static bool restart;
    public static string gameMode;
    public static int levelNumber;

    public static string player1Name;
    public static GameControl gameModePlayer;
    public static string sliderValue = "1";
    public static string balloonSpeedValue = "1";
    public static int rotationSpeed = 1;
    public static int balloonSpeed = 1;

    public static int player1Points;
    public static int totBalloons;
    public static int color1;
    public static int[] next;
    public static int nextCounter;
    public static int order;
    public static string word = string.Empty;
    public static int wordIndex;
    public static GameObject currImage;

    /// <summary>
    /// Reads the four lines that ButtonManager.Quit writes: name, control style, rotation text,
    /// balloon speed text. The speeds are parsed as GameParams.StartGame does.
    /// </summary>
    void Awake()
    {
        gameState = this;
        DontDestroyOnLoad(gameObject);
        string path = Path.Combine(Application.dataPath, "myGameData.txt");
        if (!File.Exists(path))
            return;
        string[] lines = File.ReadAllLines(path);
        player1Name = lines[0];
        gameModePlayer = (GameControl)Enum.Parse(typeof(GameControl), lines[1]);
        sliderValue = lines[2];
        balloonSpeedValue = lines[3];
        int.TryParse(sliderValue, out rotationSpeed);
        int.TryParse(balloonSpeedValue, out balloonSpeed);
    }

    /// <summary>Applies audioOn to the sound.</summary>
    public void changeAudioOnOff()
    {
        AudioListener.volume = audioOn ? 1f : 0f;
    }
}
