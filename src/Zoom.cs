/*
 * Enlarges the shared current image while the mouse is over this object and restores it on exit.
 */
using UnityEngine;

public class Zoom : MonoBehaviour {

    public MyGnomonController myGnomonController;
    public GameModeController gmc;
    private Vector3 originalScale;
    private Vector3 originalPosition;

    /// <summary>
    /// Saves scale and position on each enter so exit can put them back.
    /// </summary>
    private void OnMouseEnter() {
        originalScale = GameState.currImage.transform.localScale;
        originalPosition = GameState.currImage.transform.position;
        zoomHint();
    }

    private void zoomHint()
    {
        GameState.currImage.layer = 10;
        GameState.currImage.transform.localScale = new Vector3(2f, 2f, 0f);
        // Moves the image 50 units down and sets z to 0.
        GameState.currImage.transform.position = new Vector3(GameState.currImage.transform.position.x, GameState.currImage.transform.position.y - 50f, 0f);
    }

    private void OnMouseExit() {
        GameState.currImage.transform.position = originalPosition;
        GameState.currImage.transform.localScale = originalScale;
    }
}
