/*
 * Runs a memory pairs game. Awake reads the "GameMode" preference and finds the scene's text and
 * button objects. Start turns on that difficulty's board, lists its cards, gives each two cards a
 * shared random picture and pops them in. Update raycasts taps into mBufferCards, two at most, and
 * ShowCard flips each one and raises mCurrentIndex. When that index turns even, Update asks
 * AreCouple, then either flips both cards back through HideCard with a penalty or keeps them
 * through AnimationFound for points, until mCouplesFound reaches mSize.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class LoadMemory : MonoBehaviour {
	
	// OBJETS
	public GameObject mEasyGame;
	public GameObject mMediumGame;
	public GameObject mHardGame;
	
	// TEXTURE
	public tk2dSpriteCollectionData mCardsModels;
	
	// CAMERA
	public Camera mCamera;
	
	// POINTS
		public GameObject mPointsGood;
		public GameObject mPointsWrong;
	
	private string mGameType;
	
	// OBJETS
	private GameObject mGame;
	private GameObject mBtnBack;
	private GameObject mPairOneAnim;
	private GameObject mPairTwoAnim;
	private GameObject mAnimationPoints;
	
	// TEXTE
	private tk2dTextMesh mGameModeText;
	private tk2dTextMesh mGameTime;
	private tk2dTextMesh mGameScore;
	
	// INTENGER/FLOAT	
	private int mTurningcards;
	/// <summary>
	/// mCurrentIndex counts cards flipped in the current attempt; ShowCard raises it, AreCouple
	/// lowers it, and Update resets it to 0.
	/// </summary>
	private int mCurrentIndex;
	private int mCouplesFound;
	private int mSize;
	private int mTotalPoints;
	/// <summary>
	/// Points lost for a wrong pair, and only while the total is above zero; mPointsToAdd is gained
	/// for each pair found.
	/// </summary>
	private int mPointsToGo = 5;
	private int mPointsToAdd = 20;
	
	// BOOLEAN
	private bool mHaveCouple;
	
	// VECTOR3
	public static Vector3 sFinalScale;
	
	// LIST
	public static List<GameObject> mBufferCards;
	private List<GameObject> mCardsList;
	
	// AUDIO
	private AudioClip sfx_pickup;
	private AudioClip sfx_found;
	private AudioClip sfx_whops;
	private AudioSource sound;
	
	void Awake()
	{
		if (PlayerPrefs.HasKey("GameMode"))
			mGameType = PlayerPrefs.GetString("GameMode");
		else
			mGameType = "none";
		BGM.Instance.audio.volume = 0.3f;

		// Created fresh here because the static list would otherwise keep cards from an earlier
		// game scene.
		mBufferCards = new List<GameObject>();
		mBtnBack = GameObject.Find("btn_back");
		mGameModeText = GameObject.Find("modejeu").GetComponent<tk2dTextMesh>();
		mGameScore = GameObject.Find("score").GetComponent<tk2dTextMesh>();
		
		//music
		sound = gameObject.AddComponent<AudioSource>();
		
		//Load the sounds
		sfx_pickup = Resources.Load("card_turn") as AudioClip; 
		sfx_found = Resources.Load("correct_answer") as AudioClip; 
		sfx_whops = Resources.Load("wa_whoops") as AudioClip;
		
		// The popup flag is static and keeps its value across scene loads, so it is cleared before
		// play starts.
		EOGPopup.EOGDisplay = false;
	}

	// Use this for initialization
	void Start () {

		mCurrentIndex = 0;

        oblatra_statistics.SaveGameStartData();
        PlayerPrefs.SetInt("mode", 1);		
        PlayerPrefs.SetInt("penalty", 0);
		
		// The mode picks the board, the pair-count label, the stored level, the card scale and
		// mSize, the number of pairs needed to finish; an unknown mode only logs a message.
		switch (mGameType)
		{
		case "easy":
			mEasyGame.SetActive(true);
			mGame = mEasyGame;
			mGameModeText.text = "06";
			PlayerPrefs.SetInt("level", 1);
			mGameModeText.Commit();
			sFinalScale = new Vector3(0.8f, 0.8f, 0.8f);
			mSize = 3;
			break;
		case "medium":
			mMediumGame.SetActive(true);
			mGame = mMediumGame;
			mGameModeText.text = "12";
			PlayerPrefs.SetInt("level", 2);
			mGameModeText.Commit();
			sFinalScale = new Vector3(0.8f, 0.8f, 0.8f);
			mSize = 6;
			break;
		case "hard":
			mHardGame.SetActive(true);
			mGame = mHardGame;
			mGameModeText.text = "24";
			PlayerPrefs.SetInt("level", 3);
			mGameModeText.Commit();
			sFinalScale = new Vector3(0.5f, 0.5f, 0.5f);
			mSize = 12;
			break;
		default:
			BGM.Log ("I just don't know what to load :s");
			break;
		}

        GetAllCards();
        SetRandomCards();

        StartCoroutine("AnimationCards");
	}

	// Update is called once per frame
	void Update () {
		
		Ray _Ray = mCamera.ScreenPointToRay(Input.mousePosition);
		
		// Saves the final score and starts ShowEOG, which raises the popup flag after 1.5 s.
		if(mCouplesFound == mSize)
		{
			PlayerPrefs.SetInt("myscore", mTotalPoints);
			
			StartCoroutine("ShowEOG");
		}
		
		// "EOGContinue" is set back to 0 before loading "home" so that the stored 1 does not carry
		// over into the next game.
		if(PlayerPrefs.GetInt("EOGContinue") == 1)
		{
			PlayerPrefs.SetInt("EOGContinue", 0);
			Application.LoadLevelAsync("home");
		}
		
		if(EOGPopup.EOGDisplay) return;
		
		_Ray = mCamera.ScreenPointToRay(Input.mousePosition);

        RaycastHit _Hit;

        bool bBackButtonPressed = ((Application.platform == RuntimePlatform.Android) && (Input.GetKeyUp(KeyCode.Escape)));

        // Reacts on press, not release; each press first hides both points markers.
        if (bBackButtonPressed || Input.GetMouseButtonDown(0))	// felt up
        {
            mPointsGood.SetActive(false);
            mPointsWrong.SetActive(false);

            if (bBackButtonPressed || mBtnBack.collider.Raycast(_Ray, out _Hit, 1e+08f))
            {
                oblatra_statistics.SaveGameEndedData(false, false);
                Application.LoadLevel("home");
            }

            // Taps are ignored while two cards are already buffered; the loop stops at the first
            // card the ray hits.
            if (mBufferCards.Count < 2)
            {
                foreach (GameObject card in mCardsList)
                {
                    if (card.collider.Raycast(_Ray, out _Hit, 1e+08f))
                    {
                        // A second tap on the same card is not added twice and turns nothing.
                        if (!mBufferCards.Contains(card))
                        {
                            mBufferCards.Add(card);
                            StartCoroutine("ShowCard");
                        }

                        break;
                    }
                }
            }
        }
		
		if (mHaveCouple)
		{
			// With two buffered cards, AreCouple lowers mCurrentIndex from 2 to 1, so both
			// branches below work on the pair at indices 0 and 1.
			if (!AreCouple())
			{
				// HideCard reads both cards before its first wait, so it still sees indices 1 and
				// 0 before mCurrentIndex is reset to 0 further down.
				StartCoroutine("HideCard");
				// Totals only change by +20 or -5, so stopping the penalty at zero keeps the score
				// from going negative.
				if (mTotalPoints > 0)
				{
					mAnimationPoints = mPointsWrong;
					StartCoroutine("ShowAnimationPoints");
					mTotalPoints -= mPointsToGo;
				}
			}
			else
			{
				mPairOneAnim = mBufferCards[mCurrentIndex];
				mPairTwoAnim = mBufferCards[mCurrentIndex - 1];
				StartCoroutine("AnimationFound");
				// Removing index 1 first leaves the other card at index 0, so the second removal
				// still finds it.
				mBufferCards.Remove(mBufferCards[mCurrentIndex]);
				mBufferCards.Remove(mBufferCards[mCurrentIndex - 1]);
				mTurningcards -= 2;
				mCouplesFound ++;
				mTotalPoints += mPointsToAdd;
				mAnimationPoints = mPointsGood;
				StartCoroutine("ShowAnimationPoints");
			}
			
			// Pads to two digits, e.g. 5 becomes "05 pts".
			if(mTotalPoints < 10)
			{
				mGameScore.text = "0" + mTotalPoints + " pts";
			}
			else
			{
				mGameScore.text = mTotalPoints + " pts";
			}
			PlayerPrefs.SetInt("myscore", mTotalPoints);
			mGameScore.Commit();
			
			mCurrentIndex = 0;
			mHaveCouple = false;
		}
	}
	
	// listing all the cards
	private void GetAllCards()
	{
		// GetComponentInChildren returns the board's own Transform, and looping over a Transform
		// yields its direct children, so every direct child of the board counts as a card.
		Transform _CardsHolder = mGame.GetComponentInChildren<Transform>();
			mCardsList = new List<GameObject>();
		
		foreach (Transform _Card in _CardsHolder)
		{
			mCardsList.Add(_Card.gameObject);
		}
	}
	
	// change texture in a random way
	private void SetRandomCards()
	{
		// Example: 12 cards give 6 pairs, and with an odd count one card is left unassigned. There
		// must be at least as many sprite definitions as pairs, or the loop cannot end.
		int _Couples = Mathf.FloorToInt(mCardsList.Count * 0.5f);
		tk2dSpriteDefinition[] _Models = mCardsModels.spriteDefinitions;
		int n = _Models.Length;
		bool[] used = new bool[n];
		int generated = 0;
		int rand;
		int r;
		List<GameObject> _CardsClone = CopyList(mCardsList);
				
			while (generated < _Couples)
			{
				rand = Random.Range(0, n);
				
				// Each sprite index is used for one pair only. Both cards get the name "card_"
				// plus that index, which AreCouple compares, and their pictures start hidden.
				if (!used[rand])
				{
					used[rand] = true;
					
					// get a random card
					r = Random.Range(0, _CardsClone.Count);
					
					// get the picture
					GameObject _Picture = HelperOblatraMenu.FindInChildren(_CardsClone[r], "animal");
					_CardsClone[r].name = "card_" + rand;
					_Picture.GetComponent<tk2dSprite>().SetSprite(rand);
					_Picture.renderer.enabled = false;
					
					// on l'enlèeve pour pas la tirer à la seconde itération
					_CardsClone.RemoveAt(r);
					
					// idem
					r = Random.Range(0, _CardsClone.Count);
					_Picture = HelperOblatraMenu.FindInChildren(_CardsClone[r], "animal");
					_CardsClone[r].name = "card_" + rand;
					_Picture.GetComponent<tk2dSprite>().SetSprite(rand);
					_Picture.renderer.enabled = false;
					_CardsClone.RemoveAt(r);
					_CardsClone.TrimExcess();
					
					generated ++;
				}
			}
	}
	
	// making a copy of all the cards
	private List<GameObject> CopyList(List<GameObject> _toCopy)
	{
		List<GameObject> _b = new List<GameObject>();
		
		foreach (GameObject _a in _toCopy)
			_b.Add(_a);
		
		return _b;
	}

	// verify if the player found the couple
	private bool AreCouple()
	{
		mCurrentIndex --;
		GameObject _CardOne = mBufferCards[mCurrentIndex - 1];
		GameObject _CardTwo = mBufferCards[mCurrentIndex];
		
		if (_CardOne.Equals(_CardTwo) != true)
			if (_CardOne.name.Equals(_CardTwo.name))
				return true;
		return false;
	}
	
	// déclaration des deux cartes
	private IEnumerator ShowCard()
	{
		
		Sequence seq = new Sequence();
		// The card is read from the end of the buffer before the first yield, while it is still
		// the card just tapped.
		GameObject _Card = mBufferCards[mBufferCards.Count - 1];
		GameObject _CardPicture = HelperOblatraMenu.FindInChildren(_Card, "animal");

		// Waits while two cards are already face up or turning, so no more than two show until
		// HideCard or a match frees their slots.
		while (mTurningcards > 1)
		{
			yield return new WaitForSeconds(0.6f);
		}
		sound.clip = sfx_pickup;
		sound.Play();
		mTurningcards ++;

		yield return HOTween.To(_Card.transform,0.15f,"rotation",new Vector3(0,90,0)).WaitForCompletion();
		// The picture is switched on at 90 degrees, when the card is edge-on, so the swap cannot
		// be seen.
		_CardPicture.renderer.enabled = true;
		yield return HOTween.To(_Card.transform,0.15f,"rotation",new Vector3(0,180,0)).WaitForCompletion();
		
		mCurrentIndex ++;
		
		// Every second flipped card completes an attempt and lets Update check the pair.
		if (mCurrentIndex % 2 == 0)
			mHaveCouple = true;
		yield return new WaitForSeconds(0.6f);
	}
	
	// on retourne les deux cartes
	private IEnumerator HideCard()
	{
		GameObject _CardOne = mBufferCards[mCurrentIndex];
		GameObject _CardTwo = mBufferCards[mCurrentIndex - 1];
		
		yield return new WaitForSeconds(0.6f);
		
		sound.clip = sfx_whops;
		sound.Play();
		
		yield return HOTween.To(_CardOne.transform,0.3f,"rotation",new Vector3(0,0,0)).WaitForCompletion();
		yield return HOTween.To(_CardTwo.transform,0.3f,"rotation",new Vector3(0,0,0)).WaitForCompletion();
		
		mBufferCards.Remove(_CardOne);
		mBufferCards.Remove(_CardTwo);
		GameObject _CardPicture = HelperOblatraMenu.FindInChildren(_CardOne, "animal");
		_CardPicture.renderer.enabled = false;
		_CardPicture = HelperOblatraMenu.FindInChildren(_CardTwo, "animal");
		_CardPicture.renderer.enabled = false;
		
		mTurningcards -= 2;
	}

	// animation for showing the cards for a second
	private IEnumerator AnimationCards()
	{		
			foreach (GameObject _Card in mCardsList)
			{
				HOTween.To(_Card.transform,0.3f,new TweenParms().Prop("localScale",sFinalScale).Ease(EaseType.EaseOutBounce));
				// Staggers the cards by mSize * 0.003 / 12 seconds, e.g. 0.003 s on hard (12) and
				// 0.00075 s on easy (3).
				yield return new WaitForSeconds(mSize * 0.003f / 12.0f);
			}
	}
	
	// when you found the couple, it makes growing the size of both card, then revert the animation to normal
	private IEnumerator AnimationFound()
	{
		// Removing touch detection
		mPairOneAnim.collider.enabled = false;
		// Disabling both colliders keeps the matched cards from being tapped again.
		mPairTwoAnim.collider.enabled = false;
		yield return null;
		
		sound.clip = sfx_found;
		sound.Play();
		
		// Simultaneous animation
		HOTween.To(mPairOneAnim.transform, 0.25f, new TweenParms().
				Prop("localScale", new Vector3(sFinalScale.x + 0.9f, sFinalScale.y + 0.9f, sFinalScale.z + 0.9f))
				);

		// The first tween runs alongside this one, and waiting on the second lets both cards grow
		// by 0.9 over 0.25 s before they shrink back to sFinalScale.
		yield return HOTween.To(mPairTwoAnim.transform, 0.25f, new TweenParms().
				Prop("localScale", new Vector3(sFinalScale.x + 0.9f, sFinalScale.y + 0.9f, sFinalScale.z + 0.9f))
						).WaitForCompletion();
		
		// hide the anim
		HOTween.To(mPairOneAnim.transform, 0.25f, new TweenParms().Prop("localScale", sFinalScale));
		HOTween.To(mPairTwoAnim.transform, 0.25f, new TweenParms().Prop("localScale", sFinalScale));
		
		yield return null;
		
	}
	
	private IEnumerator ShowEOG()
	{
		yield return new WaitForSeconds(1.5f);
		EOGPopup.EOGDisplay = true;
	}
	
	// Shows the points animation
	private IEnumerator ShowAnimationPoints()
	{
		// mAnimationPoints is set just before this starts. The marker grows to 2.5 over 0.6 s,
		// then after 1 s it is reset to zero scale and hidden.
		mAnimationPoints.SetActive(true);
		HOTween.To(mAnimationPoints.transform, 0.6f, new TweenParms().
				Prop("localScale", new Vector3(2.5f, 2.5f, 0f)));
				
		yield return new WaitForSeconds(1f);
		mAnimationPoints.transform.localScale = Vector3.zero;
		mAnimationPoints.SetActive(false);
	}
}
