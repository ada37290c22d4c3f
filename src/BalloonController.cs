/*
 * Launches a balloon with one random push when it starts, and again each time makeFloat is called,
 * for example when GameModeController relaunches a wrongly chosen balloon. The push's strength
 * comes from GameState.balloonSpeed, and rotation is frozen after every launch.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Threading;

public class BalloonController : MonoBehaviour
{
    private System.Timers.Timer t;
    public Gnomon gnomon;
    public MyGnomonController myGnomonController;
    public int color;
    public AudioClip balloonPopAudio;

    private void Start()
    {
        makeFloat();
    }

    public void makeFloat()
    {
        // The sideways push is a whole number from -1500 to 1499, because Range with int arguments
        // excludes the maximum, so a balloon can drift either way.
        int xForce = UnityEngine.Random.Range(-1500, 1500);

        float speed = GameState.balloonSpeed;
        // Every scene except Level ignores the player's setting and uses speed band 2.
        if (GameState.actualScene != "Level")
            speed = 2;

        float yForce = UnityEngine.Random.Range(100, 500);

        // Bands 0 to 5 map to rising ranges; for example, speed 3 draws 1800 to 2599. A speed
        // outside 0 to 5 keeps the 100 to 499 draw above.
        if (speed == 0)
        {
            yForce = 0;
        }
        else if (speed == 1)
        {
            yForce = UnityEngine.Random.Range(100, 500);
        }
        else if (speed == 2)
        {
            yForce = UnityEngine.Random.Range(1000, 1500);
        }
        else if (speed == 3)
        {
            yForce = UnityEngine.Random.Range(1800, 2600);
        }
        else if (speed == 4)
        {
            yForce = UnityEngine.Random.Range(2800, 3500);
        }
        else if (speed == 5)
        {
            yForce = UnityEngine.Random.Range(3800, 5000);
        }

        // At speed 0 no force is added at all, so the balloon is not launched.
        if (yForce != 0)
            transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(xForce, yForce));

        // Rotation is frozen on every call, whether or not a force was added.
        transform.GetComponent<Rigidbody2D>().freezeRotation = true;
    }

    void Update()
    {
    }

}
