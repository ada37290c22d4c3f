/*
 * Keeps the global audio flag and two indicator objects, on and off, in step. Start shows the
 * indicator matching GameState.audioOn when the scene loads, and each click flips the flag and
 * swaps which indicator is visible.
 */
using UnityEngine;

public class AudioOnOff : MonoBehaviour
{
    public GameObject on, off;

    public AudioOnOff()
    {
    }

    public void Start()
    {

        if (GameState.audioOn)
        {
            on.SetActive(true);
            off.SetActive(false);
        }
        else
        {
            on.SetActive(false);
            off.SetActive(true);
        }

    }

    public void OnMouseDown()
    {

        if (GameState.audioOn)
        {
            GameState.audioOn = false;
            on.SetActive(false);
            off.SetActive(true);
        }
        else
        {
            GameState.audioOn = true;
            on.SetActive(true);
            off.SetActive(false);
        }
        // Called only after the flag and both indicators are updated, so GameState.audioOn already
        // holds the new value.
        GameState.gameState.changeAudioOnOff();
    }

}
