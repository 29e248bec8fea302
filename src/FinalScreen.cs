/*
 * Plays the arcade end-of-game summary as a sequence of timed stages in Update. Each stage runs
 * for its stageTimes entry, then shakes the screen and advances currentStage. Start hides
 * everything and limits the visible match tiles to the match count. It also writes any new best
 * score and combo into PlayerPrefs before the animation begins. Update fades in the background and
 * buttons, scrolls match tiles past a counting line until the game's match total is reached, then
 * fades in and counts up the highest combo and score. Stage 8 has no branch, so the sequence ends
 * after the score count.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScreen: MonoBehaviour {

	public ScreenShake screenShake;
	public AudioLowPassFilter lowPassFilter;

	public Text bestScoreText;
	public Text bestComboText;

	public tk2dSprite backgroundSprite;

	public GenericButton[] screenButtons;

	public Text matchesText;
	public Text matchesAmountText;
	public ColourPaletteSetter[] matchesTileShow;
	public ColourPaletteSetter[] tileMatches;
	/// <summary>
	/// Number of tiles placed on the strip so far. It starts as the number left active in Start and
	/// grows each time a tile is recycled in stage 3.
	/// </summary>
	private int currentMatchesSpawned;
	private int currentMatches;
	/// <summary>
	/// Tiles already counted while past x = 0, so each pass of a tile counts once. Entries fill
	/// from index 0, and lastTileMatchSize is how many are in use.
	/// </summary>
	private ColourPaletteSetter[] lastTileMatch;
	private int lastTileMatchSize;
		
	public Text comboText;
	public Text comboAmountText;
	private int totalSwapCombo;

	public Text scoreText;
	public Text scoreAmountText;
	public int totalScore;

	private float scorePopTime;

	private int currentStage;
	private float timeAmount;

	/// <summary>
	/// Duration in seconds of each stage, indexed by currentStage. Stage 3 ignores its entry
	/// because it ends on the match count, and the final 0.5 gives the score count-up twice the
	/// time of the others.
	/// </summary>
	private float[] stageTimes = new float[]{ 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.5f };
	
	
	private void Start () {
		lastTileMatch = new ColourPaletteSetter[tileMatches.Length];
		timeAmount = stageTimes[0];

		float newScale = 0.35f;
		for(int i = 0; i < screenButtons.Length; i++){
			// Buttons start at 0.035 scale and inactive; stage 1 reactivates them and grows them
			// to 0.96.
			screenButtons[i].transform.localScale = new Vector3 (newScale*0.1f, newScale*0.1f, newScale*0.1f);
		}

		// matches spawn
		int tileMatchAmount = ArcadeGameController.Instance ().GetAllMatches ();
		// Example: 7 matches deactivates the last 3 entries of tileMatches and records 7 as
		// spawned. With 10 or more matches, all ten stay and the rest arrive by recycling. This
		// path needs tileMatches to hold at least 10 entries.
		if (tileMatchAmount < 10) {
			for(int i = 0; i < 10-tileMatchAmount; i++){
				tileMatches[tileMatches.Length-1-i].gameObject.SetActive(false);
			}
			currentMatchesSpawned = tileMatchAmount;
		} else {
			currentMatchesSpawned = 10;
		}

		// Set alpha of all texts to 0;
		Color newCol = new Color (1f, 1f, 1f, 0f);

		backgroundSprite.color = newCol;

		matchesText.color = newCol;
		matchesAmountText.color = newCol;

		comboText.color = newCol;
		comboAmountText.color = newCol;

		scoreText.color = newCol;
		scoreAmountText.color = newCol;

		bestScoreText.color = newCol;
		bestComboText.color = newCol;

		// set tiles alpha to 0
		for(int i = 0; i < tileMatches.Length; i++){
			tileMatches[i].SetAlpha(0f);
		}

		for(int i = 0; i < matchesTileShow.Length; i++){
			matchesTileShow[i].SetAlpha(0f);
		}

		screenShake.forceAmount = 0.5f;

		// set best score text
		int highestScore = PlayerPrefs.GetInt("Score");
		// The new best is saved here, before the animation, so stage 7 later reads this same value
		// back and its >= test detects the new or tied best. While the best label shows, scoreText
		// sits lower and smaller.
		if (ArcadeGameController.Instance ().GetHighestScore () >= highestScore) {
			PlayerPrefs.SetInt("Score", ArcadeGameController.Instance().GetHighestScore() );
			PlayerPrefs.Save();
			scoreText.transform.localPosition = new Vector3 (0f, -0.22f, 1.05f);
			scoreText.transform.localScale = new Vector3 (0.076f, 0.076f, 0.076f);
			bestScoreText.gameObject.SetActive(true);
		} else {
			scoreText.transform.localPosition = new Vector3 (0f, -0.02f, 1.05f);
			scoreText.transform.localScale = new Vector3 (0.091f, 0.091f, 0.091f);
			bestScoreText.gameObject.SetActive(false);
		}


		// set best combo text
		int highestCombo = PlayerPrefs.GetInt("Combo");
		// Same pattern for the combo: a tie or better is saved now, and comboAmountText is moved
		// down and shrunk while bestComboText is shown.
		if (ArcadeGameController.Instance ().GetHighestCombo () >= highestCombo) {
			PlayerPrefs.SetInt("Combo", ArcadeGameController.Instance().GetHighestCombo() );
			PlayerPrefs.Save();
			comboAmountText.transform.localPosition = new Vector3 (0f, -0.44f, 1.05f);
			comboAmountText.transform.localScale = new Vector3 (0.053f, 0.053f, 0.053f);
			bestComboText.gameObject.SetActive(true);
		} else {
			comboAmountText.transform.localPosition = new Vector3 (0f, -0.21f, 1.05f);
			comboAmountText.transform.localScale = new Vector3 (0.066f, 0.066f, 0.066f);
			bestComboText.gameObject.SetActive(false);
		}

		for (int i = 0; i < screenButtons.Length; i++) {
			screenButtons[i].gameObject.SetActive(false);		
		}
	}
	
	private void Update () {
		// Each frame moves the cutoff a 2·deltaTime fraction of the remaining gap toward 700 Hz, a
		// time constant of about half a second, in every stage.
		lowPassFilter.cutoffFrequency = Mathf.Lerp (lowPassFilter.cutoffFrequency, 700, ( 2f * Time.deltaTime) );

		int tilesSwapped = ArcadeGameController.Instance ().GetAllMatches ();
		// After the counting stage, tiles keep sliding left until they pass -7.5 but are no longer
		// counted or recycled. Speed: 20 matches gives 12 units/s, 3 matches clamps up to 5, 40
		// clamps down to 20.
		if (currentStage > 3) {
			// Lerp tile matches
			float moveSpeed = Mathf.Clamp(tilesSwapped*0.6f,5f,20f);
			for(int i = 0; i < tileMatches.Length; i++){
				Vector3 tempPos = tileMatches[i].transform.localPosition;
				
				if (tempPos.x > -7.5f) {
					tileMatches[i].transform.localPosition -= new Vector3(moveSpeed,0f,0f) * Time.deltaTime;
				}
			}
		}


		if (currentStage == 0) {
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				// Alpha ramps from 0 to 1 as timeAmount counts down; 0.1 s left of 0.25 gives 0.6.
				float newAlpha = 1f-(timeAmount/stageTimes[currentStage]);
				backgroundSprite.color = new Color (225f/255f,225f/255f,225f/255f, newAlpha);
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 1) {
			for(int i = 0; i < screenButtons.Length; i++){
				screenButtons[i].gameObject.SetActive(true);		
			}
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				float newScale = 0.96f;
				// Scale follows stage progress clamped to at least 0.1. The first frame shows
				// 0.096, and 0.05 s left of 0.25 gives 0.768.
				float timeStage = Mathf.Clamp(1-(timeAmount/stageTimes[currentStage]),0.1f,1f);
				for(int i = 0; i < screenButtons.Length; i++){
					screenButtons[i].transform.localScale = new Vector3 (newScale*timeStage, newScale*timeStage, newScale*timeStage);
					screenButtons[i].initalScale = screenButtons[i].transform.localScale;
				}
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 2) {
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				float newAlpha = 1f-(timeAmount/stageTimes[currentStage]);
				matchesText.color = new Color (1f,1f,1f, newAlpha);
				matchesAmountText.color = new Color (1f,1f,1f, newAlpha);

				for(int i = 0; i < tileMatches.Length; i++){
					tileMatches[i].SetAlpha(newAlpha);
				}

				for(int i = 0; i < matchesTileShow.Length; i++){
					matchesTileShow[i].SetAlpha(newAlpha);
				}
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 3) {
			float moveSpeed = Mathf.Clamp(tilesSwapped*0.6f,5f,20f);
			for(int i = 0; i < tileMatches.Length; i++){
				Vector3 tempPos = tileMatches[i].transform.localPosition;
								
				if (tempPos.x > -7.5f) {
					tileMatches[i].transform.localPosition -= new Vector3(moveSpeed,0f,0f) * Time.deltaTime;
				}

				// tile matches
				if (tempPos.x <= 0f) {

					bool alreadyStoredTile = false;

					for(int j = 0; j < lastTileMatchSize; j++){
						if(tileMatches[i] == lastTileMatch[j]){
							alreadyStoredTile = true;
							break;
						}
					}
					
					if (!alreadyStoredTile && currentMatches < tilesSwapped) {
						lastTileMatch[lastTileMatchSize] = tileMatches[i];
						lastTileMatchSize++;
						currentMatches++;
						
						matchesAmountText.text = currentMatches + "x";

						AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);
						screenShake.ShakeScreen();
					}
				}

				// A tile leaving at -7.5 returns to 7.5 with a new random look only while fewer
				// tiles have been placed than matches exist; otherwise it stays parked. Shifting
				// lastTileMatch left drops its first entry and frees a slot.
				if(tempPos.x <= -7.5f) {
					if(currentMatchesSpawned < tilesSwapped){
						currentMatchesSpawned++;
						
						tileMatches[i].transform.localPosition = new Vector3 (7.5f, tempPos.y, tempPos.z);
						tileMatches[i].GenerateRandomTile();
						
						for(int j = 0; j < lastTileMatch.Length-1; j++){
							lastTileMatch[j] = lastTileMatch[j+1];
						}
						
						lastTileMatchSize--;
					} 
				}
			}

			// Ends once every match is counted. The tilesSwapped <= 0 test lets a game with no
			// matches move on, since nothing would ever be counted.
			if (currentMatches >= tilesSwapped  || tilesSwapped <= 0 ) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			}
		}
		else if (currentStage == 4) {
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				float newAlpha = 1f-(timeAmount/stageTimes[currentStage]);
				comboText.color = new Color (1f,1f,1f, newAlpha);
				comboAmountText.color = new Color (1f,1f,1f, newAlpha);
				
				bestComboText.color = new Color (0.1f,0.9f,0.1f, newAlpha);
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 5) {
			if (timeAmount <= 0f) {
				// The proportional count truncates and falls short of the full value, so the exact
				// highest combo is written when the stage ends. The >= check succeeds because
				// Start already stored this combo if it was a best.
				comboAmountText.text = ArcadeGameController.Instance().GetHighestCombo().ToString() + "x";
				
				screenShake.ShakeScreen();
				currentStage++;
				timeAmount = stageTimes[currentStage];
				

				AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);

				// beat score
				int highestCombo = PlayerPrefs.GetInt("Combo");
				if (ArcadeGameController.Instance().GetHighestCombo() >= highestCombo) {
					AudioController.Instance().PlaySound(AudioController.SoundNames.BeatScore, 1f);
				}

			} else {

				// Plays a tick at most every 0.1 s while counting, and none when the combo is
				// zero.
				if (scorePopTime <= 0f && ArcadeGameController.Instance().GetHighestCombo() > 0) {
					scorePopTime = 0.1f;
					
					AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);
				} else {
					scorePopTime -= Time.deltaTime;
				}
				
				// Shows the combo scaled by stage progress: a best combo of 12 with 0.1 s left of
				// 0.25 gives (int)(12 × 0.6) = 7, shown as 7x.
				float currentComboTime = 1f-(timeAmount/stageTimes[currentStage]);
				totalSwapCombo = (int)(ArcadeGameController.Instance().GetHighestCombo()*currentComboTime);
				comboAmountText.text = totalSwapCombo.ToString() + "x";
				
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 6) {
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				float newAlpha = 1f-(timeAmount/stageTimes[currentStage]);
				scoreText.color = new Color (1f,1f,1f, newAlpha);
				scoreAmountText.color = new Color (1f,1f,1f, newAlpha);
				
				bestScoreText.color = new Color (0.1f,0.9f,0.1f, newAlpha);
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 7) {
			if (timeAmount <= 0f) {
				// Writes the exact score with N0 group separators. currentStage becomes 8, which
				// no branch handles, so this is the final step.
				scoreText.text = ArcadeGameController.Instance().GetHighestScore().ToString("N0");
				
				screenShake.ShakeScreen();
				currentStage++;
				
				AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);

				// beat score
				int highestScore = PlayerPrefs.GetInt("Score");
				if (ArcadeGameController.Instance().GetHighestScore() >= highestScore) {
					AudioController.Instance().PlaySound(AudioController.SoundNames.BeatScore, 1f);
				}

			} else {
				
				if (scorePopTime <= 0f && ArcadeGameController.Instance().GetHighestScore() > 0) {
					scorePopTime = 0.1f;
					
					AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);
				} else {
					scorePopTime -= Time.deltaTime;
				}
				
				// Same count-up over 0.5 s: a score of 5000 with 0.25 s left gives 2500, shown
				// with N0 formatting.
				float currentScoreTime = 1f-(timeAmount/stageTimes[currentStage]);
				totalScore = (int)(ArcadeGameController.Instance().GetHighestScore()*currentScoreTime);
				scoreText.text = totalScore.ToString("N0");
				
				timeAmount -= Time.deltaTime;
			}
		}
	}
}
