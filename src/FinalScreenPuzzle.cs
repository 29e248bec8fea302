/*
 * Plays the puzzle level's end screen as a timed stage sequence that reports moves and stars.
 * Start saves a new best move count and star count for the current level in PlayerPrefs, skipping
 * both for custom levels. It also styles each star as earned or not from the level's move
 * thresholds. Update fades in the background, buttons and match tiles, then scrolls tiles past a
 * counting line until the match total is reached. It then counts up the moves and finally reveals
 * the stars, with particle bursts for the earned ones. Stage 7 has no branch, so the sequence
 * stops there.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenPuzzle : MonoBehaviour {
	
	public ScreenShake screenShake;

	public Text bestMovesText;

	public AudioLowPassFilter lowPassFilter;

	public tk2dSprite backgroundSprite;
	
	public GenericButton[] screenButtons;
	
	public Text matchesText;
	public Text matchesAmountText;
	public ColourPaletteSetter[] matchesTileShow;
	public ColourPaletteSetter[] tileMatches;
	private int currentMatchesSpawned;
	private int currentMatches;
	private ColourPaletteSetter[] lastTileMatch;
	private int lastTileMatchSize;
	
	public Text movesText;
	public Text movesAmountText;
	/// <summary>
	/// Move count currently displayed during the stage 5 count-up, not the level's final total.
	/// </summary>
	public int totalMoves;
	/// <summary>
	/// Countdown between tick sounds in stage 5.
	/// </summary>
	private float movesPopTime;

	public ColourPaletteSetter[] stars;
	public Text[] starAmountText;
	public ParticleSystem[] explodeStars;
	
	private int currentStage;
	private float timeAmount;

	/// <summary>
	/// Stored best star count for this level. Start raises it to this run's stars when they match
	/// or beat it. It gates button 2 and the star fanfare.
	/// </summary>
	private int highestStarsFile;
	
	/// <summary>
	/// Stage durations in seconds by currentStage. Stage 3 ends on the match count instead, and the
	/// last entry is only assigned when stage 6 finishes.
	/// </summary>
	private float[] stageTimes = new float[]{ 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f, 0.25f };
	
	
	private void Start () {
		lastTileMatch = new ColourPaletteSetter[tileMatches.Length];
		timeAmount = stageTimes[0];
		
		float newScale = 0.35f;
		for(int i = 0; i < screenButtons.Length; i++){
			screenButtons[i].transform.localScale = new Vector3 (newScale*0.1f, newScale*0.1f, newScale*0.1f);
		}
		
		// matches spawn
		int tileMatchAmount = PuzzleGameController.Instance ().GetAllMatches ();
		// Fewer than 10 matches hides the surplus from the end of tileMatches: 4 matches
		// deactivates the last 6.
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
		
		movesText.color = newCol;
		movesAmountText.color = newCol;

		bestMovesText.color = newCol;
		
		// set tiles alpha to 0
		for(int i = 0; i < tileMatches.Length; i++){
			tileMatches[i].SetAlpha(0f);
		}
		
		for(int i = 0; i < matchesTileShow.Length; i++){
			matchesTileShow[i].SetAlpha(0f);
		}

		// Loops over the level's threshold count, so starAmountText, stars and explodeStars each
		// need at least that many entries.
		for(int i = 0; i < MapController.Instance().starMovesAmount.Length; i++){
			starAmountText[i].color = newCol;
		}
		
		screenShake.forceAmount = 0.5f;
		
		// set best moves text
		int highestMoves = PlayerPrefs.GetInt("PuzzleLevelMoves"+(MapController.currentLevel+1));
		// A stored 0 means no record yet, since PlayerPrefs.GetInt returns 0 for a missing key.
		// Fewer or equal moves count as a best. Keys use the level index plus one, and custom
		// levels never save or show the best label.
		if (!MapController.isCustomLevel && (highestMoves == 0 || PuzzleGameController.Instance ().GetTotalMoves () <= highestMoves)) {
			PlayerPrefs.SetInt("PuzzleLevelMoves"+(MapController.currentLevel+1), PuzzleGameController.Instance().GetTotalMoves() );
			PlayerPrefs.Save();
			movesText.transform.localPosition = new Vector3 (0f, -0.44f, 1.05f);
			movesText.transform.localScale = new Vector3 (0.053f, 0.053f, 0.053f);
			bestMovesText.gameObject.SetActive(true);
		} else {
			movesText.transform.localPosition = new Vector3 (0f, -0.21f, 1.05f);
			movesText.transform.localScale = new Vector3 (0.066f, 0.066f, 0.066f);
			bestMovesText.gameObject.SetActive(false);
		}

		highestStarsFile = PlayerPrefs.GetInt("PuzzleLevelStars"+(MapController.currentLevel+1));
		int currentStars = PuzzleGameController.Instance().GetLevelStars();

		// Ties also save. Updating highestStarsFile lets stage 6 compare this run against the
		// saved best.
		if (!MapController.isCustomLevel && currentStars >= highestStarsFile) {
			PlayerPrefs.SetInt("PuzzleLevelStars"+(MapController.currentLevel+1), currentStars);
			PlayerPrefs.Save();
			highestStarsFile = currentStars;
		}

		for(int i = 0; i < MapController.Instance().starMovesAmount.Length; i++){
			starAmountText[i].text = MapController.Instance().starMovesAmount[i].ToString();

			// A star is lit when the move total is within its threshold. With thresholds 10, 15
			// and 20 and 14 moves, the second and third stars are lit and the first is dimmed to
			// 0.2 alpha and half saturation. Stars stay hidden until stage 6.
			if(PuzzleGameController.Instance().GetTotalMoves() <= MapController.Instance().starMovesAmount[i]) {
				stars[i].alphaLevel = 1f;
				stars[i].saturateLevel = 1f;
			} else {
				stars[i].alphaLevel = 0.2f;
				stars[i].saturateLevel = 0.5f;
			}

			stars[i].GenerateRandomTile();
			stars[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < screenButtons.Length; i++) {
			screenButtons[i].gameObject.SetActive(false);		
		}
	}
	
	private void Update () {
		lowPassFilter.cutoffFrequency = Mathf.Lerp (lowPassFilter.cutoffFrequency, 700, ( 2f * Time.deltaTime) );

		int tilesSwapped = PuzzleGameController.Instance ().GetAllMatches ();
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
				float newAlpha = 1f-(timeAmount/stageTimes[currentStage]);
				backgroundSprite.color = new Color (225f/255f,225f/255f,225f/255f, newAlpha);
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 1) {
			for(int i = 0; i < screenButtons.Length; i++){
				// Button 2 appears only when the level has a stored star, a next level exists
				// below PuzzleSelect.playableLevels, and the level is not custom. Every other
				// button always appears.
				if( (i == 2 && highestStarsFile > 0 && MapController.currentLevel+1 < PuzzleSelect.playableLevels && !MapController.isCustomLevel || i != 2) ){
					screenButtons[i].gameObject.SetActive(true);	
				}
			}
			if (timeAmount <= 0f) {
				currentStage++;
				timeAmount = stageTimes[currentStage];
				screenShake.ShakeScreen();
			} else {
				float newScale = 0.96f;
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
			// The minimum speed here is 10: 10 matches gives 6, which clamps up to 10.
			float moveSpeed = Mathf.Clamp(tilesSwapped*0.6f,10f,20f);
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
				
				// Recycles an exited tile to 7.5 only while more matches remain to place. The
				// shift drops the first stored entry, freeing a slot.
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
			
			// Ends once all matches are counted. A level with no matches passes straight through.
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
				movesText.color = new Color (1f,1f,1f, newAlpha);
				movesAmountText.color = new Color (1f,1f,1f, newAlpha);
				bestMovesText.color = new Color (0.1f,0.9f,0.1f, newAlpha);
				
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 5) {
			if (timeAmount <= 0f) {
				// Writes the exact total, since the proportional count truncates below it. On a
				// best, Start already saved this total, so the <= check succeeds for a new or tied
				// best.
				movesText.text = PuzzleGameController.Instance().GetTotalMoves().ToString() + "x";
				
				screenShake.ShakeScreen();
				currentStage++;
				timeAmount = stageTimes[currentStage];
				
				AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);

				int highestMoves = PlayerPrefs.GetInt("PuzzleLevelMoves"+(MapController.currentLevel+1));
				if (PuzzleGameController.Instance().GetTotalMoves() <= highestMoves) {
					AudioController.Instance().PlaySound(AudioController.SoundNames.BeatScore, 1f);
				}
				
			} else {				
				// Ticks every 0.1 s while counting, and is silent for zero moves.
				if (movesPopTime <= 0f && PuzzleGameController.Instance().GetTotalMoves() > 0) {
					movesPopTime = 0.1f;
					AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);
				} else {
					movesPopTime -= Time.deltaTime;
				}
				
				// 18 moves with 0.05 s left of 0.25 gives (int)(18 × 0.8) = 14, shown as 14x.
				float currentMovesTime = 1f-(timeAmount/stageTimes[currentStage]);
				totalMoves = (int)(PuzzleGameController.Instance().GetTotalMoves()*currentMovesTime);
				movesText.text = totalMoves.ToString() + "x";
				
				timeAmount -= Time.deltaTime;
			}
		}
		else if (currentStage == 6) {
			// Waits 0.25 s, then reveals every star at once. Earned stars burst with particles
			// tinted to the sprite's colour.
			if (timeAmount <= 0f) {
				
				currentStage++;
				timeAmount = stageTimes[currentStage];
				AudioController.Instance().PlaySound(AudioController.SoundNames.FinalScreen, 1f);

				for(int i = 0; i < MapController.Instance().starMovesAmount.Length; i++){
					stars[i].gameObject.SetActive(true);	
					
					if(PuzzleGameController.Instance().GetTotalMoves() <= MapController.Instance().starMovesAmount[i]) {
						explodeStars[i].startColor = stars[i].GetComponent<tk2dSprite>().color;
						explodeStars[i].Play();
					}
				}

				for(int i = 0; i < starAmountText.Length; i++){
					starAmountText[i].color = new Color (1f,1f,1f, 1f);
				}

				int currentStars = PuzzleGameController.Instance().GetLevelStars();
				// The fanfare needs at least one star matching the stored best, which Start
				// already raised to this run's stars when they qualified.
				if (currentStars > 0 && currentStars >= highestStarsFile) {
					AudioController.Instance().PlaySound(AudioController.SoundNames.BeatScore, 1f);
				}
				
				screenShake.ShakeScreen();
			} else {								
				timeAmount -= Time.deltaTime;
			}
		}
	}
	
}
