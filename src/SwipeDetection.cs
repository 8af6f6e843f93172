/*
 * Runs a swipe-command game in which each round shows a direction word, possibly prefixed with NOT
 * or NOT NOT, in a red or blue label with a countdown. While gameStart is set, Update reads a
 * mouse press and release as a swipe. A correct swipe sets nextRound, and the repeating
 * ReduceTimer tick then adds score and calls setRound. A wrong swipe, or a tick when the countdown
 * is at 1, starts gameOver, which stops the ticks, updates the rating counter and ad flags, and
 * saves the high score and game count through fs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SwipeDetection : MonoBehaviour
{
	public Vector2 firstPressPos;
	public Vector2 secondPressPos;
	public Vector2 currentSwipe;
	public int sTime;
	public bool gameStart;
	public bool nextRound;
	public Text commandText;
	public Text commandRed;
	public Text commandBlue;
	public Text startText;
	public Text scoreText;
	public Text finalScore;
	public Text roundText;
	public FileSave fs;

	public static int numRounds;

	public string[] commandArray;

	public int command;

	public int swipeNumber;

	public int x;
	public int y;

	public int colour;
	public int multiplier = 5;

	public GameObject ratePanel;
	public static int score = 0;

	public int gameNumber;

	public GameObject startPanel;
	public GameObject endPanel;

	public GameObject leftBrain;
	public GameObject rightBrain;
	public GameObject leftBrainImage;
	public GameObject rightBrainImage;

	public GameObject scorePanel;

	void Start ()
	{
		startPanel.gameObject.SetActive (true);
		gameStart = false;
		// Index 0 is shown only in round 1; indices 1 to 4 match the swipeNumber codes 1 right, 2
		// left, 3 up and 4 down.
		commandArray = new string[]{ "SWIPE", "RIGHT", "LEFT", "UP", "DOWN" };
	}
	
	void Update ()
	{
		if (gameStart) {
			Swipe ();

		}
	}

	public void initGame ()
	{
		print ("Start");
		AdmobMainScreen.isFullScreenLoaded = false;
		StartCoroutine (StartGame ());
	}

	/// <summary>
	/// Shows the intro for 2 s, resets the round, score and multiplier, then runs the first round
	/// before setting gameStart so swipes are read.
	/// </summary>
	public IEnumerator StartGame ()
	{
		startPanel.gameObject.SetActive (false);
		endPanel.gameObject.SetActive (false);
		leftBrain.gameObject.SetActive (true);
		print ("Something");
		commandText.text = string.Empty;
		commandText = commandRed;
		scoreText.text = string.Empty;
	
		yield return new WaitForSeconds (2.0f);
		leftBrain.gameObject.SetActive (false);
		leftBrainImage.gameObject.SetActive (true);
		rightBrainImage.gameObject.SetActive (false);
		scorePanel.SetActive (true);
		AdmobMainScreen.bannerShow = true;

		numRounds = 0;
		score = 0;
		multiplier = 5;
		scoreText.text = score.ToString ();

		StartCoroutine (setRound ());
		gameStart = true;
	
	}

	public void Swipe ()
	{
	
		if (Input.GetMouseButtonDown (0)) {
		
			firstPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

		}
	
		if (Input.GetMouseButtonUp (0)) {
		
			secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);

			currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
			// Normalizing makes the thresholds test direction only; a drag of (30, 40) becomes
			// (0.6, 0.8), matches no branch and leaves swipeNumber unchanged.
			currentSwipe.Normalize ();

			if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
				Debug.Log ("up swipe");
				swipeNumber = 3;
			}

			if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f) {
				Debug.Log ("down swipe");
				swipeNumber = 4;
			}

			if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
				Debug.Log ("left swipe");
				swipeNumber = 2;

			}

			if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f) {
				Debug.Log ("right swipe");
				swipeNumber = 1;
			}

			// nextRound blocks further swipes until the next tick consumes the answer; round 1
			// accepts any direction.
			if (swipeNumber > 0 && !nextRound) {
			
				if (numRounds == 1) {
					commandText.text = "-";
					startText.text = "-";
					nextRound = true;
				} else if (command == swipeNumber) {
					commandText.text = "-";
					startText.text = "-";
					nextRound = true;
				} else {
					startText.fontSize = 35;
					startText.text = "WRONG!";
					StartCoroutine (gameOver ());
				}



			}
		}
	}

	public IEnumerator gameOver ()
	{
		// Stops the repeating ReduceTimer ticks.
		CancelInvoke ();

		gameStart = false;

		int rateInt = PlayerPrefs.GetInt ("Rate");
		print ("rateInt: " + rateInt);

		if (rateInt != -1) {
			PlayerPrefs.SetInt ("Rate", rateInt + 1);
		}

		// A stored count of -1 is left as is; the rating panel opens when the count read is a
		// multiple of 5 from 10 up, e.g. 10 or 15.
		if (rateInt >= 6 && rateInt % 5 == 0) {
			StartCoroutine (showRating ());
		} else {
			// Counting games from 0, each odd-numbered game allows a fullscreen ad.
			if (gameNumber % 2 == 1) {
				AdmobMainScreen.canShowFullscreenAd = true;
			}

			if (AdmobMainScreen.canShowFullscreenAd) {
				AdmobMainScreen.isFullScreenLoaded = true;
			}
		}

		gameNumber++;
		yield return new WaitForSeconds (2.0f);	
		startText.text = string.Empty;
		commandText.text = string.Empty;

		if (score > fs.highScore) {
			print ("New highScore:" + score);
			fs.highScore = score;
		}
		fs.numGames++;
		fs.Save ();

		print ("Score:" + score);
		finalScore.text = "Score: " + score;
		score = 0;
		scorePanel.SetActive (false);

		endPanel.SetActive (true);
	}

	public IEnumerator setRound ()
	{
		numRounds++;
		print ("numRounds: " + numRounds);
		// Rounds 1 to 19 give 5 ticks at ×5, rounds 20 to 29 give 4 ticks at ×10, and later rounds
		// give 3 ticks at ×20, with each tick lasting 0.5 s.
		if (numRounds < 20) {
			multiplier = 5;
			sTime = 5;
		} else if (numRounds < 30) {
			multiplier = 10;
			sTime = 4;
		} else {
			multiplier = 20;
			sTime = 3;
		}


		startText.text = string.Empty;
		commandText.text = string.Empty;
		roundText.text = numRounds.ToString ();

		// Round 1 scores nothing and is the only round that starts the repeating timer.
		if (numRounds == 1) {
			multiplier = 0;
			commandText.text = "SWIPE";
			InvokeRepeating ("ReduceTimer", 0.5f, 0.5f);
		} else {
			// Round 7 pauses the timer ticks for the 2 s blue intro, then restarts them unless a
			// swipe during the intro has ended the game.
			if (numRounds == 7) {
				CancelInvoke ();
				scorePanel.SetActive (false);
				rightBrain.SetActive (true);
				yield return new WaitForSeconds (2.0f);
				rightBrain.SetActive (false);
				if (!gameStart) {
					yield break;
				}
				scorePanel.SetActive (true);
				InvokeRepeating ("ReduceTimer", 0.5f, 0.5f);
			}
			// Rounds below 7 use the red label and rounds 7 to 11 use the blue one; from round 12
			// the colour is random.
			if (numRounds < 7) {
				colour = 1;
			} else {
				colour = 0;
			}
		
		
			// Rounds 4 to 11 can add NOT, and rounds from 12 on can also add NOT NOT.
			if (numRounds < 4) {
				x = Random.Range (1, 5);
			} else if (numRounds < 12) {
				x = Random.Range (1, 5);
				y = Random.Range (0, 2);
				print ("y here: " + y);
			} else {
				colour = Random.Range (0, 2);
				x = Random.Range (1, 5);
				y = Random.Range (0, 3);
				print ("y there: " + y);
			}

			if (colour == 0) {
				leftBrainImage.SetActive (false);
				rightBrainImage.SetActive (true);
				commandText = commandBlue;
				commandRed.text = string.Empty;
			} else {
				leftBrainImage.SetActive (true);
				rightBrainImage.SetActive (false);
				commandText = commandRed;
				commandBlue.text = string.Empty;
			}

			// The expected swipe is always x; with one NOT the shown word is flipped, so x = 1
			// shows "NOT LEFT" and expects RIGHT.
			if (y == 0) {
				command = x;
			} else if (y == 1) {
				command = x;
				x = ChangeIndex (x);
				commandText.text += "NOT ";
			} else {
				command = x;
				commandText.text += "NOT NOT ";
			}
			commandText.text += commandArray [x];
		}

		print ("Stime is " + sTime);
		startText.text = sTime.ToString ();
	
	}

	public void ReduceTimer ()
	{
		print ("Called Timer MEthod");

		if (!nextRound) {
			if (sTime > 1) {
				sTime--;
				print ("Stime is " + sTime);
				startText.text = sTime.ToString ();
			} else {
				startText.fontSize = 35;
				startText.text = "TIME OVER!";
				StartCoroutine (gameOver ());
			}
		} else {
			// The score is the ticks left times the multiplier, e.g. 3 × 10 = 30 in round 25;
			// swipeNumber is reset so the last answer cannot carry into the next round.
			score += sTime * multiplier;
			StartCoroutine (setRound ());
			swipeNumber = 0;
			scoreText.text = score.ToString ();
			nextRound = false;
		}
	}

	IEnumerator showRating ()
	{
		print ("Show rating");
		yield return new WaitForSeconds (1.0f);
		ratePanel.SetActive (true);
	}

	/// <summary>
	/// Swaps right with left and up with down; any other value gives 0.
	/// </summary>
	public int ChangeIndex (int x)
	{
		switch (x) {
		
		case 1:
			return 2;
		case 2 :
			return 1;
		case 3 :
			return 4;
		case 4 :
			return 3;
		default :
			return 0;
		}
	}


}
