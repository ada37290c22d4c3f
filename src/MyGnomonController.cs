/*
 * Runs a one-key scanning interface for a balloon-popping game across its menu, pause and play
 * scenes. Awake clones a Gnomon from the prefab and, depending on GameState.actualScene, registers
 * widget prefabs with it through add_bclock; in the play scene it registers the pause widget and
 * then the balloons. Each space press in Update asks the Gnomon to select one registered item and
 * acts on the returned id, treating -1 as a failed pick. In play, the game mode and level decide
 * how many balloons appear and how a pick is judged: a correct pick adds a point and unregisters
 * the balloon, a wrong one subtracts a point, and clearing every target balloon loads the Results
 * scene after three seconds. Pausing swaps the active Gnomon for a second one that holds four
 * pause widgets, and resuming reverses the swap and re-registers the balloons that were kept.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One instance is expected per scene, with its references wired in the scene; in the play scene
/// gmc must be set because generateBalloons always calls gmc.Init and, in Parole,
/// gmc.GetRandomWord.
/// </summary>
public class MyGnomonController : MonoBehaviour {

	/// <summary>
	/// Prefab cloned for every Gnomon this controller uses: once in Awake, once per Pause and once
	/// per endPause, each time at (-130, 160, 1).
	/// </summary>
	public Gnomon gnomonObj;
	/// <summary>
	/// Set only by Pause; holds the back, audio, continue and restart widgets while the game is
	/// paused.
	/// </summary>
	private Gnomon gnomonPause;
	/// <summary>
	/// Gnomon for menus and play. Pause sets it to null, which makes Update skip its main branch
	/// until endPause creates a new one.
	/// </summary>
	private Gnomon gnomon;
	/// <summary>
	/// Result of the last select made during the pause; Update resets it to -1 after every space
	/// press.
	/// </summary>
	private int winnerPause;
	public ButtonManager buttonManager;
	public AudioOnOff audioOnOff;
	public GameParams gameParams;
	public SelectGameMode selectStage;
	/// <summary>
	/// Widget prefabs indexed by (int)GameState.gameModePlayer; every clickable widget is a clone
	/// of the entry for the current player mode, and the balloon lists below are indexed the same
	/// way.
	/// </summary>
	public List<GameObject> widgets;
	public Text resultText;
	public GameObject star1, star2, star3;
	public GameObject whiteStar1, whiteStar2, whiteStar3;

	/// <summary>
	/// Ids read from next_clock_id just before a widget is registered, so they can later be
	/// compared with a select result and passed to remove_clock. pauseClock belongs to the play
	/// Gnomon and continueClock and restartClock to gnomonPause; backClock and audioClock are
	/// written for whichever Gnomon registered them last.
	/// </summary>
	private int pauseClock;
	private int audioClock;
	private int backClock;
	private int continueClock;
	private int restartClock;

	public GameObject canvasGame;
	public GameObject canvasImages;
	public GameObject canvasPause;

	/// <summary>
	/// Id picked on the current space press, or -1. RemoveBalloon reads this field, not a
	/// parameter, to know which clock to remove.
	/// </summary>
	private int winner = -1;

	/// <summary>
	/// Counts space presses since the pause opened; Update uses it to ignore the press that opened
	/// the pause.
	/// </summary>
	private int doNotConsiderFirstClick;

	public AudioClip myClipWin;
	public AudioClip audioClick;
	public AudioClip endGameClip;
	public AudioClip balloonPopAudio;

	public Text nextLevelText;
	public GameModeController gmc;

	// ======================================================
	// PARAMETERS gnomon ballon generation

	private string word;
	private int wordCounter;
	/// <summary>
	/// Colour of the previous text balloon. 50 lies outside the 0 to 3 range of Random.Range(0, 4),
	/// so the first balloon of a level may take any colour.
	/// </summary>
	private int color0 = 50;
	/// <summary>
	/// Label given to the next Numeri balloon; generateBalloons starts it at sequence.
	/// </summary>
	private int number;
	/// <summary>
	/// In Dimensioni, start is the scale of the next balloon and gap is added to it after each one;
	/// generateBalloons overwrites both.
	/// </summary>
	public float gap;
	public float start;
	/// <summary>
	/// Target balloons still on screen; the level ends when this list becomes empty.
	/// </summary>
	public List<GameObject> instancesPlayer1;
	/// <summary>
	/// Balloons of the wrong colour in Colori; they never count toward the score or the end of the
	/// level.
	/// </summary>
	public List<GameObject> instancesDisturbing;
	/// <summary>
	/// Balloons kept alive across a pause. A non-empty list makes generateBalloons re-register
	/// these balloons instead of building a new level.
	/// </summary>
	public List<GameObject> instancesToRecreate;

	// GameObjects
	public List<GameObject> green_balloon;
	public List<GameObject> red_balloon;
	public List<GameObject> yellow_balloon;
	public List<GameObject> blue_balloon;

	// selction zone parameters
	public float velocity;
	/// <summary>
	/// Bounds of the rectangle in which generateBalloons draws a random position for each balloon.
	/// </summary>
	public float minX, maxX, minY, maxY;

	// integers
	private int colorDisturbing;
	private int balloonToCreatePlayer1;
	private int balloonToCreateDist;

	// GameObjects
	private GameObject inst;
	// VectorOfCoordinates
	private List<Vector3> coordinates;

	private string path;

	// =======================================================================
	// Gnomon parameters - Sequenze ballons

	private int sequence = 1;
	/// <summary>
	/// Set by manageDimensioni when a pick matches the requested size order.
	/// </summary>
	private bool inOrder;

	private char nextLetter;
	/// <summary>
	/// Index into word of the letter expected next in Parole; it advances only on a correct pick.
	/// </summary>
	private int nextLetterId;

	// ======================================================================

	void Start() {
        // Start runs after Awake, so gnomon and its widgets already exist when gnomon is handed to
        // gmc below.
        if(canvasGame != null)
            canvasGame.GetComponent<CanvasScaler>().dynamicPixelsPerUnit = 2;
		if( GameState.actualScene.CompareTo("Results") == 0) {
			AudioSource.PlayClipAtPoint(myClipWin, transform.position);

            // Show the result
            int nextLevel = GameState.levelNumber + 1;
            // Clamping the score to totBalloons keeps missed in showStars from going negative.
            if(GameState.player1Points > GameState.totBalloons) GameState.player1Points = GameState.totBalloons;
            // nextLevel is levelNumber + 1, so with levelNumber 0 the text reports level 1 as
            // completed.
            resultText.text = "COMPLIMENTI\n Livello " + (nextLevel) + " completato!\n";

            showStars();
            Dbg.Trace(", " + resultText.text);
		}
	
		if(gmc != null)
			gmc.myGnomon = gnomon;
	}

	// show the stars based on how much points has been signed by the
	// player
	private void showStars() {
		// missed counts how far the score fell short of a perfect level.
		int stars = 0;
		int missed = 0;
		// A score of zero or below forces missed to 10, which always gives zero stars. Example: 5
		// balloons and 4 points leaves missed at 1, so 2 stars; 5 balloons and 1 point leaves
		// missed at 4, so 1 star.
		if(GameState.player1Points > 0)
			missed = GameState.totBalloons - GameState.player1Points;
		else
			missed = 10;
		// missed 0 gives 3 stars, 1 or 2 gives 2, 3 or 4 gives 1, and 5 or more gives 0.
		if(missed == 0) // 3 stars
			stars = 3;
		else if(missed < 3) // 2 stars
			stars = 2;
		else if(missed < 5) // 1 star
			stars = 1;
		else
			stars = 0;
		// Each of the three slots shows either its coloured star or its white star and never both,
		// so each branch switches the two objects of a slot in opposite directions.
		if(stars == 0) {
			// no stars
			star1.SetActive(false);
			star2.SetActive(false);
			star3.SetActive(false);
			whiteStar1.SetActive(true);
			whiteStar2.SetActive(true);
			whiteStar3.SetActive(true);
		} else if(stars == 1) {
			// 1 star
			star1.SetActive(true);
			star2.SetActive(false);
			star3.SetActive(false);
			whiteStar1.SetActive(false);
			whiteStar2.SetActive(true);
			whiteStar3.SetActive(true);

		} else if(stars == 2) {
			// 2 stars
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(false);
			whiteStar1.SetActive(false);
			whiteStar2.SetActive(false);
			whiteStar3.SetActive(true);
		} else if(stars == 3) {
			// 3 stars
			star1.SetActive(true);
			star2.SetActive(true);
			star3.SetActive(true);
			whiteStar1.SetActive(false);
			whiteStar2.SetActive(false);
			whiteStar3.SetActive(false);
		}
	}

	/// <summary>
	/// The canvases are set before anything is registered, and the Gnomon is built before
	/// setClocksPosition, which registers every widget with it.
	/// </summary>
	void Awake () {
		if( canvasPause != null )
			canvasPause.SetActive(false);
		if( canvasGame != null ) {
			canvasGame.SetActive(true);
			canvasImages.SetActive(true);
		}

		// Zeroing both counts gives Parole, whose branch never sets balloonToCreateDist, no
		// distractor balloons.
		balloonToCreateDist = 0;
		balloonToCreatePlayer1 = 0;

		instancesPlayer1 = new List<GameObject> () ;
		instancesDisturbing = new List<GameObject> () ;

		Vector3 pos = new Vector3(-130f, 160f, 1f);
		// This clone is the menu and play Gnomon; Start passes it to gmc.
		gnomon = Instantiate(gnomonObj, pos, Quaternion.identity) as Gnomon;

		winner = -1;
		winnerPause = -1;

		// In the play scene this call also builds the level's balloons.
		setClocksPosition();
	}

	/// <summary>
	/// Registers the back widget at (-130, 156), then the audio widget at (216, 156), and records
	/// both ids. Every scene except the play scene calls this first. Update's menu branches treat
	/// picks 0 and 1 as back (or quit) and audio, which matches this order.
	/// </summary>
	private void addAudioAndBackWidget() {
		int sep = -130;

		int x2 = 216;

		int horizontalLevel = 156;

		Vector3 pos2 = new Vector3(sep, horizontalLevel, 1f);
		GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		backClock = gnomon.next_clock_id;
		gnomon.add_bclock(gameObject2);

		pos2 = new Vector3(x2, horizontalLevel, 1f);
		gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		audioClock = gnomon.next_clock_id;
		gnomon.add_bclock(gameObject2);
	}

	/// <summary>
	/// Registers the scene's extra widgets after back and audio. Update's branch numbers follow
	/// this order: in GameMode, for example, the five extra widgets become picks 2 to 6. The play
	/// scene instead registers only the pause widget and then the balloons.
	/// </summary>
	private void setClocksPosition() {

		int y = 60;

		int x = -162;
		int x1 = -109;

		if(GameState.actualScene.CompareTo("Welcome") == 0) {
			addAudioAndBackWidget();

			// Welcome's third widget, which Update handles as pick 2 (Settings); x1 is used here
			// as its y coordinate.
			Vector3 pos2 = new Vector3(89f, x1, 1f);
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

		} else if(GameState.actualScene.CompareTo("Credits") == 0) {
			addAudioAndBackWidget();
		} else if(GameState.actualScene.CompareTo("EndGame") == 0) {
			addAudioAndBackWidget();

			Vector3 pos2 = new Vector3(43.5f, 156f, 1f);
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			// EndGame also plays its closing clip once the widgets are registered.
			AudioSource.PlayClipAtPoint(endGameClip, transform.position);
		} else if(GameState.actualScene.CompareTo("Settings") == 0 || GameState.actualScene.CompareTo("TwoPlayers") == 0) {
			addAudioAndBackWidget();

			Vector3 pos2 = new Vector3(87.6f, -138.6f, 1f); 
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);
		} else if(GameState.actualScene.CompareTo("GameMode") == 0) {
			// GameMode lays out one row of two widgets at y -19 and one row of three below it; x
			// is used as the y coordinate of the lower row.
			y = -19;
			x = -125;
			addAudioAndBackWidget();

			Vector3 pos2 = new Vector3(-50f, y, 1f);
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			pos2 = new Vector3(71f, y, 1f);
			gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			pos2 = new Vector3(-110f, x, 1f);
			gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			pos2 = new Vector3(15f, x, 1f);
			gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			pos2 = new Vector3(145f, x, 1f);
			gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);
		} else if(GameState.actualScene.CompareTo("Results") == 0) {
			addAudioAndBackWidget();

			// Results registers the widget at (110, -114) before the one at (-85, -114), so they
			// become picks 2 (next level) and 3 (restart).
			Vector3 pos2 = new Vector3(110f, -114f, 1f);
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);

			pos2 = new Vector3(-85f, -114f, 1f);
			gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
			gnomon.add_bclock(gameObject2);
		} else { // The play scene !
			// The pause widget is registered before any balloon, and pauseClock keeps its id so
			// Update can tell a pause pick from a balloon pick.
			Vector3 pos2 = new Vector3(-193, 158, 1);
			GameObject gameObject2 = Instantiate(widgets[(int)GameState.gameModePlayer], 
			                                     pos2,
			                                     Quaternion.identity) as GameObject;
			pauseClock = gnomon.next_clock_id;
			gnomon.add_bclock(gameObject2);
			generateBalloons();
		}
	}

	// number of ballons to create for the current level
	public void generateBalloons() {
		// terrible 
		// to manage the return of the pause
		if(instancesToRecreate.Count != 0) {
			// After endPause the list still holds the paused level's balloons, so they go to the
			// new Gnomon and no new level, word or colour sequence is drawn.
			regenerateBalloons();
			return;
		}

		// else, create it. The user don't come back from a pause
		if(GameState.gameMode == "Colori") {
			// Colori makes targets in color1 plus distractors: for example, level 2 makes 3
			// targets and 3 distractors, and levels 4 and up make 4 of each.
			if(GameState.levelNumber == 0) {
				balloonToCreatePlayer1 = 2;
				balloonToCreateDist = 0;
			} else if(GameState.levelNumber == 1) {
				balloonToCreatePlayer1 = 3;
				balloonToCreateDist = 1;
			} else if (GameState.levelNumber == 2) {
				balloonToCreatePlayer1 = 3;
				balloonToCreateDist = 3;
			} else if (GameState.levelNumber == 3) {
				balloonToCreatePlayer1 = 3;
				balloonToCreateDist = 4;
			} else {
				balloonToCreatePlayer1 = 4;
				balloonToCreateDist = 4;
			}
		}

		// Both modes use only targets, 3, 4, 6, 8 and then 10 from level 4 on.
		if(GameState.gameMode == "Numeri" || GameState.gameMode == "SequenzeColori") {
			balloonToCreateDist = 0;
			if(GameState.levelNumber == 0) {
				balloonToCreatePlayer1 = 3;
			} else if(GameState.levelNumber == 1) {
				balloonToCreatePlayer1 = 4;
			} else if(GameState.levelNumber == 2) {
				balloonToCreatePlayer1 = 6;
			} else if (GameState.levelNumber == 3) {
				balloonToCreatePlayer1 = 8;
			} else {
				balloonToCreatePlayer1 = 10;
			}
		}

		// Level 0 makes two balloons at scales 1.6 and 2.4. Levels 1 to 3 start at 1.2 and step by
		// 0.4, so level 2 gives 1.2, 1.6, 2.0 and 2.4.
		if(GameState.gameMode == "Dimensioni") {
			balloonToCreateDist = 0;
			start = 1.2f;
			gap = 0.4f;
			if(GameState.levelNumber == 0) {
				balloonToCreatePlayer1 = 2;
				start = 1.6f;
				gap = 0.8f;
			} else if(GameState.levelNumber == 1) {
				balloonToCreatePlayer1 = 3;
			} else if (GameState.levelNumber == 2) {
				balloonToCreatePlayer1 = 4;
			} else if (GameState.levelNumber == 3) {
				balloonToCreatePlayer1 = 5;
			} else {
				balloonToCreatePlayer1 = 5;
			}
		}

		if(GameState.gameMode == "Parole") {
			if(GameState.levelNumber == 0) {
				balloonToCreatePlayer1 = 3;
			} else if(GameState.levelNumber == 1) {
				balloonToCreatePlayer1 = 4;
			} else if(GameState.levelNumber == 2) {
				balloonToCreatePlayer1 = 5;
			} else if (GameState.levelNumber == 3) {
				balloonToCreatePlayer1 = 6;
			} else {
				balloonToCreatePlayer1 = 7;
			}
			// The word's length matches the balloon count, since CreateBalloon puts one letter of
			// the word on each balloon.
			word = gmc.GetRandomWord(balloonToCreatePlayer1);
			GameState.word = word; // this is for the application to start
		}

		// Only targets count toward totBalloons, which showStars uses as the perfect score; next
		// gets one slot per target for the colour sequence.
		GameState.totBalloons = balloonToCreatePlayer1;
		GameState.next = new int[GameState.totBalloons];
		GameState.nextCounter = 0;

		coordinates = new List<Vector3>();
		// Distractors use the coordinate slots after the targets, so the list needs one entry per
		// balloon of either kind.
		for(int i=0; i<balloonToCreatePlayer1+balloonToCreateDist; ++i) {
			Vector3 nextV = new Vector3(UnityEngine.Random.Range(minX, maxX),
			                            UnityEngine.Random.Range(minY, maxY),
			                            0f);
			coordinates.Add(nextV);
		}
		
		int counter;
		// Numeri labels start at sequence, which is also the first number manageNumeri expects.
		number = sequence;
		for(counter=0; counter<balloonToCreatePlayer1; ++counter) {
			CreateBalloon(GameState.color1, counter, 1);
		}

		if(GameState.gameMode == "Colori") {
			for(counter=balloonToCreatePlayer1; counter<balloonToCreatePlayer1+balloonToCreateDist; ++counter) {
				colorDisturbing = GameState.color1;
				// The distractor colour is redrawn from 0 to 3 until it differs from color1, so a
				// distractor can never pass manageColori.
				while(colorDisturbing == GameState.color1)
					colorDisturbing = UnityEngine.Random.Range(0, 4);

				CreateBalloon(colorDisturbing, counter, 3);
			}
		}
		
		// nextCounter is rewound because CreateBalloon advanced it while filling next in
		// SequenzeColori. gmc.Init runs only after every balloon exists.
		balloonToCreateDist = 0;
		balloonToCreatePlayer1 = 0;
		GameState.nextCounter = 0;
		gmc.Init();
	}

	/// <summary>
	/// Reattaches each kept balloon to the current gnomon, calls makeFloat on it and registers it.
	/// The list is cleared afterwards so that the next generateBalloons builds a fresh level.
	/// </summary>
	private void regenerateBalloons() {
		// time to recreate some balloons
		foreach(GameObject bObj in instancesToRecreate) {
			bObj.GetComponent<BalloonController>().gnomon = gnomon;
			bObj.GetComponent<BalloonController>().makeFloat();
			gnomon.add_bclock(bObj);
		}
		instancesToRecreate.Clear();
	}

	/// <summary>
	/// Creates balloon i at coordinates[i] in colour 0 green, 1 red, 2 yellow or 3 blue. It wires
	/// the balloon to this controller and the Gnomon, registers it, files it as a target (player 1)
	/// or a distractor (player 3), and applies the mode's label or scale.
	/// </summary>
	private void CreateBalloon(int color, int i, int player) {

		if(GameState.gameMode == "Numeri" || GameState.gameMode == "Parole" || GameState.gameMode == "SequenzeColori") {
			// In the text and sequence modes the colour argument is replaced by a draw that
			// differs from the previous balloon's; for example, after red (1) only green, yellow
			// or blue can follow.
			color = UnityEngine.Random.Range(0, 4);
			while(color0 == color)
				color = UnityEngine.Random.Range(0, 4);
			color0 = color;
			if(GameState.gameMode == "SequenzeColori") {
				// The drawn colours are recorded in creation order, and manageSequenzeColori
				// compares picks against them.
				GameState.next[GameState.nextCounter] = color;
				GameState.nextCounter += 1;
			}
		}

		if(color == 0) {
			inst = Instantiate(green_balloon[(int)GameState.gameModePlayer], coordinates[i], Quaternion.identity) as GameObject;
		} else if(color == 1) {
			inst = Instantiate(red_balloon[(int)GameState.gameModePlayer], coordinates[i], Quaternion.identity) as GameObject;
		} else if(color == 2) {
			inst = Instantiate(yellow_balloon[(int)GameState.gameModePlayer], coordinates[i], Quaternion.identity) as GameObject;
		} else if(color == 3) {
			inst = Instantiate(blue_balloon[(int)GameState.gameModePlayer], coordinates[i], Quaternion.identity) as GameObject;
		}
		inst.GetComponent<BalloonController>().gnomon = gnomon;
		inst.GetComponent<BalloonController>().myGnomonController = this;
		inst.GetComponent<BalloonController>().balloonPopAudio = balloonPopAudio;

		// Because balloons are children of canvasGame, hiding that canvas in Pause also hides
		// every balloon. z is then set to 19.
		inst.transform.SetParent(canvasGame.transform);
		inst.transform.position = new Vector3(inst.transform.position.x, inst.transform.position.y, 19);

		gnomon.add_bclock(inst);

		// terrible, but hopefully useful in the future
		if(player == 1) {
			instancesPlayer1.Add(inst);
			// Numeri and Parole targets store GameState.color1 here even though they are drawn in
			// another colour; only the two colour modes read this field when judging a pick.
			inst.GetComponent<BalloonController>().color = GameState.color1;

			if(GameState.gameMode == "SequenzeColori") {
				inst.GetComponent<BalloonController>().color = color;
			}
		} else if(player == 3) {
			instancesDisturbing.Add(inst);
			inst.GetComponent<BalloonController>().color = colorDisturbing;
		}

		// if GameMode, set the text
		if(GameState.gameMode == "Numeri") {
			// if too long -5 on x
			if( number >= 10)
				inst.transform.FindChild("Associated_Text").gameObject.transform.position =
					new Vector3(inst.transform.FindChild("Associated_Text").gameObject.transform.position.x - 5,
				                inst.transform.FindChild("Associated_Text").gameObject.transform.position.y,
				                inst.transform.FindChild("Associated_Text").gameObject.transform.position.z);
			// Labels count up from sequence, and labels of two digits are first moved 5 units
			// left. Balloons of colour 2 (yellow) get black text.
			inst.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().text = number.ToString();
			if(color == 2)
				inst.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().color = Color.black;
			number++;
		} else if(GameState.gameMode == "Parole") {
			// wordCounter walks the word, so the k-th target created carries the k-th letter.
			inst.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().text = word[wordCounter]+"";
			wordCounter++;
			if(color == 2)
				inst.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().color = Color.black;
		} else if(GameState.gameMode == "Colori" || GameState.gameMode == "SequenzeColori") {
			inst.transform.FindChild("Associated_Text").gameObject.SetActive(false);
		} else if(GameState.gameMode == "Dimensioni") {
			inst.transform.FindChild("Associated_Text").gameObject.SetActive(false);
			// Sizes grow in creation order, but positions are random, so on screen the order of
			// sizes has to be found by the player.
			inst.transform.localScale = new Vector3(start, start, 1f);
			start += gap;
		}
	}

	/// <summary>
	/// Removes the pause widget, swaps in gnomonPause, keeps the balloons for endPause and
	/// registers four pause widgets. The widget's GameObject is found as the parent of its clock
	/// view's object.
	/// </summary>
	public void Pause() {
		GameObject gameObject2 = gnomon.BClocks[pauseClock].view.get_gameObject().transform.parent.gameObject;

		DestroyObject(gameObject2);
		gnomon.remove_clock(pauseClock);

		instancesToRecreate = new List<GameObject>();

		Vector3 pos = new Vector3(-130f, 160f, 1f);
		gnomonPause = Instantiate(gnomonObj, pos, Quaternion.identity) as Gnomon;	
		// With gnomon null, Update skips its main branch and only gnomonPause receives picks.
		DestroyObject(gnomon);
		gnomon = null;

		// Both targets and distractors are kept, so Pause leaves every balloon object in place for
		// regenerateBalloons.
		foreach(GameObject bObj in instancesPlayer1) {
			instancesToRecreate.Add(bObj);
		}
		foreach(GameObject bObj in instancesDisturbing) {
			instancesToRecreate.Add(bObj);
		}

		GameState.pauseGame = true;

		// Hiding canvasGame also hides the balloons, which are its children.
		canvasGame.SetActive(false);
		canvasImages.SetActive(false);
		canvasPause.SetActive(true);
		canvasPause.transform.position = new Vector3(-10f, 2f, 0f);

		int sep = -130;
		
		int x2 = 216;
		int horizontalLevel = 156;
		
		// The four widgets are registered as back, audio, continue and restart, and each id is
		// stored for Update's pause branch.
		Vector3 pos2 = new Vector3(sep, horizontalLevel, 1f);
		GameObject gameObject3 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		backClock = gnomonPause.next_clock_id;
		gnomonPause.add_bclock(gameObject3);

		pos2 = new Vector3(x2, horizontalLevel, 1f);
		gameObject3 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		audioClock = gnomonPause.next_clock_id;
		gnomonPause.add_bclock(gameObject3);

		// continua
		pos2 = new Vector3(94, -63, 0);
		gameObject3 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		continueClock = gnomonPause.next_clock_id;
		gnomonPause.add_bclock(gameObject3);

		// ricomincia
		pos2 = new Vector3(-98, -63, 0);
		gameObject3 = Instantiate(widgets[(int)GameState.gameModePlayer], pos2, Quaternion.identity) as GameObject;
		restartClock = gnomonPause.next_clock_id;
		gnomonPause.add_bclock(gameObject3);
	}

	/// <summary>
	/// Destroys the four pause widgets, drops gnomonPause, builds a fresh gnomon and reruns
	/// setClocksPosition. In the play scene that registers a new pause widget and then, through
	/// generateBalloons, the kept balloons. Resetting the counter prepares the skip for the next
	/// Pause.
	/// </summary>
	public void endPause() {
		doNotConsiderFirstClick = 0;

		// Each widget is looked up through BClocks by its stored id while its clock is still
		// registered, and the clocks are removed afterwards.
		GameObject gameObject2 = gnomonPause.BClocks[backClock].view.get_gameObject().transform.parent.gameObject;
		DestroyObject(gameObject2);
		gameObject2 = gnomonPause.BClocks[audioClock].view.get_gameObject().transform.parent.gameObject;
		DestroyObject(gameObject2);
		gameObject2 = gnomonPause.BClocks[continueClock].view.get_gameObject().transform.parent.gameObject;
		DestroyObject(gameObject2);
		gameObject2 = gnomonPause.BClocks[restartClock].view.get_gameObject().transform.parent.gameObject;
		DestroyObject(gameObject2);

		gnomonPause.remove_clock(backClock);
		gnomonPause.remove_clock(audioClock);
		gnomonPause.remove_clock(continueClock);
		gnomonPause.remove_clock(restartClock);

		DestroyObject(gnomonPause);
		Vector3 pos = new Vector3(-130f, 160f, 1f);
		gnomon = Instantiate(gnomonObj, pos, Quaternion.identity) as Gnomon;
		// gmc has to get the new gnomon, since its old reference belongs to the Gnomon that Pause
		// destroyed.
		gmc.myGnomon = gnomon;

		GameState.pauseGame = false;

		canvasGame.SetActive(true);
		canvasImages.SetActive(true);
		canvasPause.SetActive(false);

		setClocksPosition();
	}

	void Update () {
		// Escape quits from any scene, including while paused.
		if( Input.GetKeyDown(KeyCode.Escape)) {
			Dbg.Trace(", ESC pressed - Saving Data");
			buttonManager.Quit();
		}
		
		if( Input.GetKeyDown("space") ) {

			if(gnomon != null) {
				AudioSource.PlayClipAtPoint(audioClick, transform.position);
			
				// Nothing is selected while the Gnomon holds no items, for example after the level
				// ends.
				if(gnomon.current_number_clocks > 0) {
					winner = gnomon.select(Time.time);
			
					if(winner != -1) {
						// The numbers below follow the order in which setClocksPosition registered
						// each scene's widgets.
						if(GameState.actualScene.CompareTo("Welcome") == 0) {
							if(winner == 0) {
								buttonManager.Quit();
								Dbg.Trace(", Gnomon click 'Quit' on Welcome scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on Welcome scene");
							} else if( winner == 2 ) {
								buttonManager.Settings();
								Dbg.Trace(", Gnomon click 'ONE' on Welcome scene");
							}
						} else if(GameState.actualScene.CompareTo("Settings") == 0 || GameState.actualScene.CompareTo("TwoPlayers") == 0) {
							if(winner == 0) {
								buttonManager.Back("Welcome");
								Dbg.Trace(", Gnomon click 'Back' on Settings scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on Settings scene");
							} else if(winner == 2 ) {
								gameParams.StartGame();
								Dbg.Trace(", Gnomon click 'StartGame' on Settings scene");
							}
						} else if(GameState.actualScene.CompareTo("Credits") == 0) {
							if(winner == 0) {
								buttonManager.Back("Welcome");
								Dbg.Trace(", Gnomon click 'Back' on Credits scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on Credits scene");
							}
						} else if(GameState.actualScene.CompareTo("EndGame") == 0) {
							if(winner == 0) {
								buttonManager.Back("GameMode");
								Dbg.Trace(", Gnomon click 'Back' on EndGame scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on EndGame scene");
							} else if( winner == 2 ) {
								buttonManager.Quit();
								Dbg.Trace(", Gnomon click 'Quit' on EndGame scene");
							}
						} else if(GameState.actualScene.CompareTo("GameMode") == 0) {
							if(winner == 0) {
								buttonManager.Back("Settings");
								Dbg.Trace(", Gnomon click 'Back' on GameMode scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on GameMode scene");
							} else if( winner == 2 ) {
								// GameMode picks 2 to 6 become stage numbers 1 to 5 in
								// selectStage.click.
								selectStage.click(1);
								Dbg.Trace(", Gnomon click 'Colori' on GameMode scene");
							} else if( winner == 3 ) {
								selectStage.click(2);
								Dbg.Trace(", Gnomon click 'Numeri' on GameMode scene");
							} else if( winner == 4 ) {
								selectStage.click(3);
								Dbg.Trace(", Gnomon click 'Parole' on GameMode scene");
							} else if( winner == 5 ) {
								selectStage.click(4);
								Dbg.Trace(", Gnomon click 'Dimensioni' on GameMode scene");
							} else if( winner == 6 ) {
								selectStage.click(5);
								Dbg.Trace(", Gnomon click 'SequenzaColori' on GameMode scene");
							}
						} else if(GameState.actualScene.CompareTo("Results") == 0) {
							if(winner == 0) {
								buttonManager.Back("GameMode");
								Dbg.Trace(", Gnomon click 'Back' on Result scene");
							} else if(winner == 1) {
								audioOnOff.OnMouseDown();
								Dbg.Trace(", Gnomon click 'AudioOnOff' on Result scene");
							} else if(winner == 2) {
								buttonManager.GoToNextLevel();
								Dbg.Trace(", Gnomon click 'GoToNextLevel' on Result scene");
							} else if(winner == 3) {
								buttonManager.restartLevel();
								Dbg.Trace(", Gnomon click 'restartLevel' on Result scene");
							}
						} else {
							// In the play scene any id other than pauseClock is a balloon, and the
							// current mode's manage method judges it; winner is cleared right
							// after.
							if(winner == pauseClock) {
								Pause();
								Dbg.Trace(", Gnomon press Pause");
							} else if(GameState.gameMode == "Colori") {
								manageColori(winner);
							} else if (GameState.gameMode == "Numeri") {
								manageNumeri(winner);
							} else if (GameState.gameMode == "Dimensioni") {
								manageDimensioni(winner);
							} else if (GameState.gameMode == "SequenzeColori") {
								manageSequenzeColori(winner);
							} else if (GameState.gameMode == "Parole") {
								manageParole(winner);
							}
							winner = -1;
						}
					} else {
						Dbg.Trace(", Gnomon click error on scene: " + GameState.actualScene);
					}
				}
			}
			// When the pause widget is picked, Pause builds gnomonPause during the same key press,
			// so execution reaches this block at once. That press raises the counter to 1 and is
			// skipped. Presses after it select normally.
			if(gnomonPause != null && gnomonPause.current_number_clocks > 0) {
				doNotConsiderFirstClick++;
				if(doNotConsiderFirstClick != 1) { // It is use to don't consider the clock moved to the centre !
					winnerPause = gnomonPause.select(Time.time);
				}
				if(winnerPause != -1 && doNotConsiderFirstClick != 1) {
					if(winnerPause == backClock) {
						buttonManager.Back("GameMode");
						Dbg.Trace(", Gnomon clicked 'Back' in pause");
					}
					if(winnerPause == audioClock) {
						audioOnOff.OnMouseDown();
						Dbg.Trace(", Gnomon clicked 'AudioOnOff' in pause");
					}
					if(winnerPause == continueClock) {
						endPause();
						Dbg.Trace(", Gnomon clicked 'Continue' in pause");
					}
					if(winnerPause == restartClock) {
						buttonManager.restartLevel();
						Dbg.Trace(", Gnomon clicked 'RestartLevel' in pause");
					}
				} else if(winnerPause == -1) {
					Dbg.Trace(", Gnomon click Err in pause");
				}
			}
			// Both results are cleared so that a stale id cannot carry over to the next press.
			winner = -1;
			winnerPause = -1;
		}
	}

	/// <summary>
	/// GameState.order 0 asks for the smallest remaining target and 1 for the biggest. For example,
	/// with scales 1.2, 1.6 and 2.0 and order 0, only the 1.2 balloon passes, and after it is
	/// removed the 1.6 balloon becomes the smallest.
	/// </summary>
	private void manageDimensioni(int winner) {
		// get selected balloon
		GameObject gameObject2 = gnomon.BClocks[winner].view.get_gameObject().transform.parent.gameObject;
		// check it against the requested order
		if(GameState.order == 0) {
			if(isTheSmallest(gameObject2)) {
				inOrder = true;
			}
		} else if(GameState.order == 1) {
			if(isTheBiggest(gameObject2)) {
				inOrder = true;
			}
		}
		if(inOrder) {
			// correct !
			gmc.MoveTowards(gameObject2, true);
			// remove baloon
			RemoveBalloon(gameObject2);
		} else {
			gmc.MoveTowards(gameObject2, false);
			// wrong !
			Dbg.Trace(", click on wrong balloon");
			GameState.player1Points--;
		}
		// inOrder is a field, so it must be cleared here or a later wrong pick would count as
		// correct.
		inOrder = false;
	}

	// return true if go is the biggest balloon in the list
	private bool isTheBiggest(GameObject go) {
		// go is itself in the list, and the comparison is strict, so go never rules itself out;
		// equal scales count as biggest.
		foreach(GameObject gi in instancesPlayer1) {
			Vector3 size = gi.transform.localScale;
			if(size.x > go.transform.localScale.x) {
				return false;
			}
		}
		return true; // yeah
	}

	// return true if go is the smallest balloon in the list
	private bool isTheSmallest(GameObject go) {
		
		// As in isTheBiggest, a balloon that ties with the smallest still counts as the smallest.
		foreach(GameObject gi in instancesPlayer1) {
			Vector3 size = gi.transform.localScale;
			if(size.x < go.transform.localScale.x) {
				return false; 
			}
		}
		return true; // yeah
	}

	/// <summary>
	/// A pick is correct only when its label text equals sequence exactly; for example, with
	/// sequence 3 only the balloon showing 3 passes.
	/// </summary>
	private void manageNumeri(int winner) {
		// get selected balloon
		GameObject gameObject2 = gnomon.BClocks[winner].view.get_gameObject().transform.parent.gameObject;
		// get text in gameObject's Associated_Text
		if(gameObject2.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().text 
		   == sequence.ToString()) {
			gmc.MoveTowards(gameObject2, true);
			// remove baloon
			RemoveBalloon(gameObject2);
			// sequence advances only after RemoveBalloon, so the trace there shows the number just
			// popped.
			sequence++;
		} else {
			// wrong !
			gmc.MoveTowards(gameObject2, false);
			Dbg.Trace(", click on wrong balloon");
			GameState.player1Points--;
		}
	}

	private void manageParole(int winner) {
		// The label is compared with the expected letter, so when a word repeats a letter either
		// balloon carrying it is accepted.
		nextLetter = word[nextLetterId];
		// get selected balloon
		GameObject gameObject2 = gnomon.BClocks[winner].view.get_gameObject().transform.parent.gameObject;
		// get text in gameObject's Associated_Text
		if(gameObject2.transform.FindChild("Associated_Text").gameObject.GetComponent<Text>().text 
		   == nextLetter.ToString()) {
			gmc.MoveTowards(gameObject2, true);
			// remove baloon
			RemoveBalloon(gameObject2);
			nextLetterId++;
		} else {
			gmc.MoveTowards(gameObject2, false);
			// wrong !
			Dbg.Trace(", click on wrong balloon");
			GameState.player1Points--;
		}
	}

	private void manageColori(int winner) {
		// get selected balloon
		GameObject gameObject2 = gnomon.BClocks[winner].view.get_gameObject().transform.parent.gameObject;
		// it the color of the clicked balloon is the right one...
		if(gameObject2.GetComponent<BalloonController>().color == GameState.color1) {
			gmc.MoveTowards(gameObject2, true);
			RemoveBalloon(gameObject2);
		} else {
			gmc.MoveTowards(gameObject2, false);
			// not yet...
			Dbg.Trace(", click on wrong balloon");
			GameState.player1Points--;
		}
	}

	private void manageSequenzeColori(int winner) {
		// get selected balloon
		GameObject gameObject2 = gnomon.BClocks[winner].view.get_gameObject().transform.parent.gameObject;
		// The pick must match the colour stored at next[nextCounter], which generateBalloons
		// rewound to 0.
		if(gameObject2.GetComponent<BalloonController>().color == GameState.next[GameState.nextCounter]) {
			gmc.MoveTowards(gameObject2, true);
			RemoveBalloon(gameObject2);
		} else {
			gmc.MoveTowards(gameObject2, false);
			// not yet...
			Dbg.Trace(", click on wrong balloon");
			GameState.player1Points--;
		}
	}

	/// <summary>
	/// Unregisters the picked balloon using the winner field, so it must run while Update's winner
	/// still holds this pick. Only targets are in instancesPlayer1, so the level ends when the last
	/// target is gone, whatever distractors remain.
	/// </summary>
	private void RemoveBalloon(GameObject go) {
		gnomon.remove_clock(winner);
		instancesPlayer1.Remove(go);
		GameState.player1Points++;
		if(GameState.gameMode == "Parole") {
			Dbg.Trace("BalloonRemoved: letter " + nextLetter);
		} else if(GameState.gameMode == "Numeri") {
			Dbg.Trace("BalloonRemoved: number " + sequence);
		} else if(GameState.gameMode == "SequenzeColori") {
			Dbg.Trace("BalloonRemoved: " + GameState.nextCounter);
		} else if(GameState.gameMode == "Colori") {
			Dbg.Trace("BalloonRemoved: color " + GameState.color1);
		} else {
			Dbg.Trace("BalloonRemoved: big-small mode");
		}
		// The Gnomon is paused and the Results scene loads only after the delay, so no further
		// picks are made in between.
		if(instancesPlayer1.Count == 0) {
			// congratulations
			gnomon.pause();
			StartCoroutine(Wait());
		}
	}

	/// <summary>
	/// Waits three seconds, then sets actualScene before loading, because Start and
	/// setClocksPosition in the next scene choose their branch from it.
	/// </summary>
	IEnumerator Wait() {
		yield return new WaitForSeconds(3);
		GameState.actualScene = "Results";
		Application.LoadLevel("Results");
	}
}
