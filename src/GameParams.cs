/*
 * Runs the settings screen. Start fills the name field, rotation text and both sliders from
 * GameState and highlights the saved control button. Slider callbacks keep the speed labels and
 * GameState speeds in step as the player moves them. StartGame reads the labels back into
 * GameState, stores the texts that ButtonManager.Quit later saves, and loads the GameMode scene at
 * level 0.
 */
using UnityEngine;
using System;
using UnityEngine.UI;


public class GameParams : MonoBehaviour
{
    public Text rotationText1;
    public Text rotationText2;
    public InputField playerName1Field;
    public Slider slider1;
    public Slider sliderBalloon;
    public int gameMode1;
    public Button clockButton, ballButton, barButton;

    void Start()
    {
        // A null name becomes empty, so the input field and the later empty-name check both get a
        // string.
        if (GameState.player1Name == null)
            GameState.player1Name = String.Empty;
        playerName1Field.text = GameState.player1Name;
        rotationText1.text = GameState.sliderValue;
        // Both saved values are text and must parse as floats here, or Start throws.
        slider1.value = float.Parse(GameState.sliderValue);
        sliderBalloon.value = float.Parse(GameState.balloonSpeedValue);
        // Only Clock and Ball are highlighted; any other control value leaves both buttons
        // unchanged.
        if (GameState.gameModePlayer == GameState.GameControl.Clock)
            Click_Clock();
        else if (GameState.gameModePlayer == GameState.GameControl.Ball)
            Click_Ball();
    }


    public void StartGame()
    {
        GameState.levelNumber = 0;
        int n;
        // TryParse leaves n at 0 when the label is not a whole number, so a bad label gives speed
        // 0.
        int.TryParse(rotationText1.text, out n);
        GameState.rotationSpeed = n;
        GameState.sliderValue = rotationText1.text;

        int.TryParse(rotationText2.text, out n);
        GameState.balloonSpeed = n;
        GameState.balloonSpeedValue = rotationText2.text;

        GameState.player1Name = playerName1Field.text;
        // An empty name is replaced by Player1 so that logs and later scenes always have a name.
        if (GameState.player1Name.CompareTo(String.Empty) == 0)
            GameState.player1Name = "Player1";
        Dbg.Trace(", click on 'Start'");
        Dbg.Trace(", Player1 name: " + GameState.player1Name);
        Dbg.Trace(", Player1 GameMode: " + GameState.gameModePlayer.ToString());
        Dbg.Trace(", Rotation Speed, " + GameState.sliderValue);

        GameState.actualScene = "GameMode";
        Application.LoadLevel("GameMode");
    }

    public void setRotationSpeed(float speed)
    {
        // The slider's float is truncated, so 3.7 stores 3 and the label shows "3".
        GameState.rotationSpeed = (int)speed;
        rotationText1.text = ((int)speed).ToString();
    }

    public void setBalloonsSpeed(float speed)
    {
        GameState.balloonSpeed = (int)speed;
        rotationText2.text = ((int)speed).ToString();
    }

    public void Click_Clock()
    {
        GameState.gameModePlayer = GameState.GameControl.Clock;
        // The selected control turns yellow and the other white, so only one is highlighted at a
        // time.
        clockButton.GetComponent<Image>().color = Color.yellow;
        ballButton.GetComponent<Image>().color = Color.white;
    }

    public void Click_Ball()
    {
        GameState.gameModePlayer = GameState.GameControl.Ball;
        ballButton.GetComponent<Image>().color = Color.yellow;
        clockButton.GetComponent<Image>().color = Color.white;
    }
}
