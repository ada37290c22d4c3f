/*
 * Runs one round of a balloon level. Init shows the target picture and the slot objects for
 * GameState.gameMode, MoveTowards sends a chosen balloon flying toward the next slot, and Update
 * animates that flight frame by frame. A correct balloon settles and the round moves to the next
 * slot; a wrong one flies there, comes back and is relaunched. GameState is the shared store:
 * color1, order, next, nextCounter and currImage are read and written here, and restart decides
 * whether earlier random choices are kept. Init must run before MoveTowards, because MoveTowards
 * reads currShape.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class GameModeController : MonoBehaviour
{
    public Gnomon myGnomon;
    public Text gameModeText;
    public Text level;


    public List<GameObject> shapes;
    public List<GameObject> shapes2Balloons;
    public List<GameObject> shapes3Balloons;
    public List<GameObject> shapes4Balloons;
    public List<GameObject> shapes5Balloons;
    public List<GameObject> shapes2BalloonsInv;
    public List<GameObject> shapes3BalloonsInv;
    public List<GameObject> shapes4BalloonsInv;
    public List<GameObject> shapes5BalloonsInv;

    public List<Image> colors;

    public List<string> ThreeLetters;
    public List<string> FourLetters;
    public List<string> FiveLetters;
    public List<string> SixLetters;
    public List<string> SevenLetters;

    public List<Image> ThreeLettersImages;
    public List<Image> FourLettersImages;
    public List<Image> FiveLettersImages;
    public List<Image> SixLettersImages;
    public List<Image> SevenLettersImages;
    public List<GameObject> frames;
    public GameObject frame;

    public Image numbers;

    /// <summary>
    /// Index of the slot the next correct balloon fills. It only increases, by one per correct
    /// balloon, and it indexes both currShape and shapes.
    /// </summary>
    private int nextShape;
    private bool isWinner;
    /// <summary>
    /// The balloon that Update is animating; each MoveTowards call replaces it.
    /// </summary>
    private GameObject objToLerp;
    /// <summary>
    /// Together with journeyLength, this makes the flight time-based: journeyLength is a duration
    /// in seconds, not a distance.
    /// </summary>
    private float startTime;
    private float journeyLength;
    private float distCovered;
    private float fracJourney;
    private Vector3 origin;
    private Vector3 dest;
    public AudioClip balloonPopAudio;
    public AudioClip balloonErrorAudio;
    /// <summary>
    /// The slot list Init chooses: shapes in most modes, or a list sized and ordered for
    /// Dimensioni.
    /// </summary>
    private List<GameObject> currShape;
    private bool lerping = false;
    /// <summary>
    /// Counts the finished legs of a wrong balloon's flight: 0 on the way out, 1 on the way back.
    /// </summary>
    int cnt;

    void Awake()
    {
        // Unless the level is restarting, color1 is drawn as 0, 1 or 2 (Range excludes 3) and
        // later indexes colors.
        if (!GameState.restart)
        {
            GameState.color1 = UnityEngine.Random.Range(0, 3);
        }
        // A new three-entry next array is allocated only when actualScene is SequenzeColori; in
        // that mode Init and ChangeNext index it by nextCounter.
        if (GameState.actualScene == "SequenzeColori")
            GameState.next = new int[3];
    }

    public void Init()
    {
        // Shows the frame matching the balloon count; for example, totBalloons 3 activates
        // frames[2]. totBalloons must be at least 1.
        frames[GameState.totBalloons - 1].gameObject.SetActive(true);
        // Every mode except Dimensioni uses the first totBalloons entries of shapes as its slots.
        if (GameState.gameMode != "Dimensioni")
        {
            for (int i = 0; i < GameState.totBalloons; i++)
            {
                shapes[i].gameObject.SetActive(true);
            }
            currShape = shapes;
        }

        if (GameState.gameMode == "Colori")
        {
            foreach (Image im in colors)
            {
                im.gameObject.SetActive(false);
            }
            // The same color1 survives a restart, because Awake redraws it only on a fresh level.
            colors[GameState.color1].gameObject.SetActive(true);
            GameState.currImage = colors[GameState.color1].gameObject;
        }


        else if (GameState.gameMode == "Dimensioni")
        {
            foreach (Image im in colors)
            {
                im.gameObject.SetActive(false);
            }
            colors[GameState.color1].gameObject.SetActive(true);
            GameState.currImage = colors[GameState.color1].gameObject;
            
            // order chooses the list direction: 0 uses the regular lists and 1 the Inv lists. It
            // is kept on restart.
            if (!GameState.restart)
            {
                GameState.order = UnityEngine.Random.Range(0, 2);
            }

            // The level number picks the list: two-balloon lists at level 0, three at 1, four at
            // 2, and the five-balloon lists at both 3 and 4. Only the first totBalloons entries
            // are shown.
            if (GameState.levelNumber == 0)
            {
                for (int i = 0; i < GameState.totBalloons; i++)
                {
                    if (GameState.order == 0)
                    {
                        shapes2Balloons[i].gameObject.SetActive(true);
                        currShape = shapes2Balloons;
                    }
                    else
                    {
                        shapes2BalloonsInv[i].gameObject.SetActive(true);
                        currShape = shapes2BalloonsInv;
                    }
                }
            }
            else if (GameState.levelNumber == 1)
            {
                for (int i = 0; i < GameState.totBalloons; i++)
                {
                    if (GameState.order == 0)
                    {
                        shapes3Balloons[i].gameObject.SetActive(true);
                        currShape = shapes3Balloons;
                    }
                    else
                    {
                        shapes3BalloonsInv[i].gameObject.SetActive(true);
                        currShape = shapes3BalloonsInv;
                    }
                }
            }
            if (GameState.levelNumber == 2)
            {
                for (int i = 0; i < GameState.totBalloons; i++)
                {
                    if (GameState.order == 0)
                    {
                        shapes4Balloons[i].gameObject.SetActive(true);
                        currShape = shapes4Balloons;
                    }
                    else
                    {
                        shapes4BalloonsInv[i].gameObject.SetActive(true);
                        currShape = shapes4BalloonsInv;
                    }
                }
            }
            if (GameState.levelNumber == 3)

            {
                for (int i = 0; i < GameState.totBalloons; i++)
                {
                    if (GameState.order == 0)
                    {
                        shapes5Balloons[i].gameObject.SetActive(true);
                        currShape = shapes5Balloons;
                    }
                    else
                    {
                        shapes5BalloonsInv[i].gameObject.SetActive(true);
                        currShape = shapes5BalloonsInv;
                    }
                }
            }
            else if (GameState.levelNumber == 4)
            {
                for (int i = 0; i < GameState.totBalloons; i++)
                {
                    if (GameState.order == 0)
                    {
                        shapes5Balloons[i].gameObject.SetActive(true);
                        currShape = shapes5Balloons;
                    }
                    else
                    {
                        shapes5BalloonsInv[i].gameObject.SetActive(true);
                        currShape = shapes5BalloonsInv;

                    }
                }
            }
            


        }
        else if (GameState.gameMode == "SequenzeColori")
        {
            foreach (Image im in colors)
            {
                im.gameObject.SetActive(false);
            }
            // The target colour is the entry of next at nextCounter; ChangeNext repeats this step
            // each time the counter advances.
            colors[GameState.next[GameState.nextCounter]].gameObject.SetActive(true);
            GameState.currImage = colors[GameState.next[GameState.nextCounter]].gameObject;
        }
        else if (GameState.gameMode == "Numeri")
        {
            // Numeri shows one fixed numbers image instead of choosing one from colors.
            numbers.gameObject.SetActive(true);
            GameState.currImage = numbers.gameObject;
        } 
    }



    /// <summary>
    /// While lerping is set, each frame writes the balloon's position directly, overriding physics
    /// until the flight ends.
    /// </summary>
    void Update()
    {
        if (lerping)
        {
            // Elapsed seconds divided by journeyLength gives the fraction; for example, 1 s into a
            // 2 s flight gives 0.5, halfway between origin and dest.
            distCovered = (Time.time - startTime);
            fracJourney = distCovered / journeyLength;
            objToLerp.transform.position = Vector3.Lerp(origin, dest, fracJourney);
            // Vector3.Lerp clamps at 1, so the last frame lands exactly on dest before the outcome
            // is handled.
            if (fracJourney >= 1)
            {
                lerping = false;
                if (isWinner)
                {
                    
                    // The body is stopped and then removed, so the settled balloon no longer moves
                    // or collides under physics.
                    objToLerp.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                    Destroy(objToLerp.GetComponent<Rigidbody2D>());
                    objToLerp.transform.FindChild("Selector").gameObject.SetActive(false);
                    if (GameState.gameMode == "Dimensioni")
                    {
                        // Dimensioni keeps each balloon's relative size by scaling it (for
                        // example, 2.0 becomes 1.2); other modes set a fixed scale of 1.2.
                        objToLerp.transform.localScale = new Vector3(objToLerp.transform.localScale.x * 0.6f, objToLerp.transform.localScale.y * 0.6f, objToLerp.transform.localScale.z);
                    }
                    else
                    {
                        objToLerp.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
                    }
                    AudioSource.PlayClipAtPoint(balloonPopAudio, objToLerp.transform.position);

                    if (GameState.gameMode == "SequenzeColori")
                    {
                        // nextCounter stops at totBalloons - 1, so after the last correct balloon
                        // the final target colour stays on screen.
                        if (GameState.nextCounter < GameState.totBalloons - 1)
                        {
                            GameState.nextCounter++;
                            ChangeNext();
                        }
                    }

                    // The slot just filled is hidden, and nextShape moves to the following slot
                    // before play resumes.
                    currShape[nextShape].gameObject.SetActive(false);
                    nextShape++;
                    myGnomon.end_pause();
                }

                else
                {
                    // A wrong balloon makes two legs. On reaching the slot it swaps origin and
                    // dest and returns in 1 s with the error sound; on arriving back it is
                    // relaunched and play resumes.
                    if (cnt == 0)
                    {
                        // Swapping the endpoints lets the same lerp carry the balloon back.
                        Vector3 tmp = dest;
                        dest = origin;
                        origin = tmp;
                        lerping = true;
                        fracJourney = 0;
                        startTime = Time.time;
                        journeyLength = 1.0f;
                        AudioSource.PlayClipAtPoint(balloonErrorAudio, objToLerp.transform.position);
                        cnt += 1;
                    }
                    
                    else
                    {
                        myGnomon.end_pause();
                        objToLerp.GetComponent<BalloonController>().makeFloat();
                    }
                }

            }


        }
    }

    /// <summary>
    /// Shows only the colours image at next[nextCounter] and stores it as currImage; nextCounter
    /// must already be advanced.
    /// </summary>
    internal void ChangeNext()
    {
        foreach (Image im in colors)
        {
            im.gameObject.SetActive(false);
        }
        colors[GameState.next[GameState.nextCounter]].gameObject.SetActive(true);
        GameState.currImage = colors[GameState.next[GameState.nextCounter]].gameObject;
    }


    /// <summary>
    /// On a fresh level, picks a random word of the given length and stores its index in
    /// GameState.wordIndex. When GameState.word is already set, it reuses wordIndex to show the
    /// same picture and returns GameState.word. Word and image lists of one length must share
    /// indexes. A length outside 3–7 shows nothing, and on the fresh path returns an empty string
    /// with wordIndex set to 0.
    /// </summary>
    public string GetRandomWord(int NumberOfLetters)
    {
        int index = 0;
        string word = String.Empty;
        // The check compares with the empty string, so a null GameState.word takes the reuse path
        // and returns null.
        if (GameState.word == string.Empty)
        {
            switch (NumberOfLetters)
            {
                case 3:
                    // Range excludes Count, so the index is a valid entry of a non-empty list; the
                    // same index also picks the picture.
                    index = UnityEngine.Random.Range(0, ThreeLetters.Count);
                    word = ThreeLetters[index];
                    foreach (Image im in ThreeLettersImages)
                    {
                        im.gameObject.SetActive(false);
                    }
                    ThreeLettersImages[index].gameObject.SetActive(true);
                    GameState.currImage = ThreeLettersImages[index].gameObject;
                    break;
                case 4:
                    index = UnityEngine.Random.Range(0, FourLetters.Count);
                    word = FourLetters[index];
                    foreach (Image im in FourLettersImages)
                    {
                        im.gameObject.SetActive(false);
                    }
                    FourLettersImages[index].gameObject.SetActive(true);
                    GameState.currImage = FourLettersImages[index].gameObject;
                    break;
                case 5:
                    index = UnityEngine.Random.Range(0, FiveLetters.Count);
                    word = FiveLetters[index];
                    foreach (Image im in FiveLettersImages)
                    {
                        im.gameObject.SetActive(false);
                    }
                    FiveLettersImages[index].gameObject.SetActive(true);
                    GameState.currImage = FiveLettersImages[index].gameObject;
                    break;
                case 6:
                    index = UnityEngine.Random.Range(0, SixLetters.Count);
                    word = SixLetters[index];
                    foreach (Image im in SixLettersImages)
                    {
                        im.gameObject.SetActive(false);
                    }
                    SixLettersImages[index].gameObject.SetActive(true);
                    GameState.currImage = SixLettersImages[index].gameObject;
                    break;
                case 7:
                    index = UnityEngine.Random.Range(0, SevenLetters.Count);
                    word = SevenLetters[index];
                    foreach (Image im in SevenLettersImages)
                    {
                        im.gameObject.SetActive(false);
                    }
                    SevenLettersImages[index].gameObject.SetActive(true);
                    GameState.currImage = SevenLettersImages[index].gameObject;
                    break;
            }
            // Storing the index lets a later call, made while the word is still set, show the same
            // picture.
            GameState.wordIndex = index;
            return word;
        }
        // On the reuse path, only the picture is found from wordIndex; the word itself is not
        // looked up again.
        index = GameState.wordIndex;
        switch (NumberOfLetters)
        {
            case 3:
                foreach (Image im in ThreeLettersImages)
                {
                    im.gameObject.SetActive(false);
                }
                ThreeLettersImages[index].gameObject.SetActive(true);
                GameState.currImage = ThreeLettersImages[index].gameObject;
                break;
            case 4:
                foreach (Image im in FourLettersImages)
                {
                    im.gameObject.SetActive(false);
                }
                FourLettersImages[index].gameObject.SetActive(true);
                GameState.currImage = FourLettersImages[index].gameObject;
                break;
            case 5:
                foreach (Image im in FiveLettersImages)
                {
                    im.gameObject.SetActive(false);
                }
                FiveLettersImages[index].gameObject.SetActive(true);
                GameState.currImage = FiveLettersImages[index].gameObject;
                break;
            case 6:
                foreach (Image im in SixLettersImages)
                {
                    im.gameObject.SetActive(false);
                }
                SixLettersImages[index].gameObject.SetActive(true);
                GameState.currImage = SixLettersImages[index].gameObject;
                break;
            case 7:
                foreach (Image im in SevenLettersImages)
                {
                    im.gameObject.SetActive(false);
                }
                SevenLettersImages[index].gameObject.SetActive(true);
                GameState.currImage = SevenLettersImages[index].gameObject;
                break;
        }

        return GameState.word;
    }




    /// <summary>
    /// Starts a 2 s flight of go toward the next slot, and correct decides whether Update settles
    /// it or sends it back. The gnomon stays paused for the flight, and Update resumes it when the
    /// outcome finishes.
    /// </summary>
    public void MoveTowards(GameObject go, bool correct)
    {
        myGnomon.pause();

        // Resetting cnt lets every new wrong balloon make its return leg.
        cnt = 0;
        isWinner = correct;
        startTime = Time.time;
        journeyLength = 2f;

        // The destination is the next slot's position plus an offset; z is always raised by 10.
        if (GameState.gameMode == "Dimensioni")
        {

            if (GameState.order == 0)
            {
                if (GameState.levelNumber == 0 )
                {
                    // For order 0 the offset grows with nextShape; for example, at level 0 with
                    // nextShape 1 it is x +16 and y +30.
                    dest = new Vector3(currShape[nextShape].gameObject.transform.position.x + (8f) + (nextShape * 8), currShape[nextShape].gameObject.transform.position.y + (20f) + (nextShape * 10), currShape[nextShape].gameObject.transform.position.z + (10f));
                }
                else
                    if (GameState.levelNumber == 1 )
                    {
                        dest = new Vector3(currShape[nextShape].gameObject.transform.position.x + (8f) + (nextShape * 8), currShape[nextShape].gameObject.transform.position.y + (20f) + (nextShape * 10), currShape[nextShape].gameObject.transform.position.z + (10f));
                    }
                else
                    if (GameState.levelNumber == 2)
                    {
                        // Level 2 keeps the x step but lowers the y offset to 16 plus 5 per slot.
                        dest = new Vector3(currShape[nextShape].gameObject.transform.position.x + (8f) + (nextShape * 8), currShape[nextShape].gameObject.transform.position.y + (16f) + (nextShape * 5), currShape[nextShape].gameObject.transform.position.z + (10f));

                    }
                else
                {
                    // Levels 3 and above use x +4 and y +19, plus 8 and 5 per slot.
                    dest = new Vector3(currShape[nextShape].gameObject.transform.position.x + (4f) + (nextShape * 8), currShape[nextShape].gameObject.transform.position.y + (19f) + (nextShape * 5), currShape[nextShape].gameObject.transform.position.z + (10f));
                }
            }
            else
            {
                // For the Inv order the offset shrinks as slots fill; for example, totBalloons 3
                // and nextShape 0 give x +20 and y +31.
                dest = new Vector3(currShape[nextShape].gameObject.transform.position.x + (8f) + ((GameState.totBalloons - nextShape) * 4), currShape[nextShape].gameObject.transform.position.y + (16f) + ((GameState.totBalloons - nextShape) * 5), currShape[nextShape].gameObject.transform.position.z + (10f));
            }
        }
        else
        {
            // Other modes offset from shapes rather than currShape, by a fixed x +15 and y +25.
            dest = new Vector3(shapes[nextShape].gameObject.transform.position.x + 15f, shapes[nextShape].gameObject.transform.position.y + 25f, shapes[nextShape].gameObject.transform.position.z + 10f);
        }
        // The flight starts from the balloon's current position.
        origin = go.transform.position;
        objToLerp = go;

        lerping = true;
    }

}
