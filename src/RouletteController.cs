/*
 * Runs a skin roulette as a scene-surviving singleton: it picks a skin level, draws a
 * weighted-random won skin, animates a spinning preview each frame and then reveals the result.
 * GetRandomSkin is the common entry, reached from the paid button, from rewarded-video callbacks
 * and from outside callers. It does payment or free-timer bookkeeping, fills skinLevelCollection,
 * chooses and unlocks wonSkin, rebuilds the exit button's listeners and starts the spin. Update
 * then drives UpdateRouletteEffect until FinishRouletteEffect advances tryNumber, sets
 * rouletteTypePressed for the next rewarded spin and starts the retry countdown. The retry button
 * shows a rewarded ad whose VideoSeen callback spins again, so wonSkin, isNewSkin, tryNumber and
 * rouletteTypePressed carry state from one spin to the next.
 */
using System;
using System.Collections.Generic;
using PopupSystem;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RouletteController : MonoBehaviour
{
	/// <summary>
	/// Action run by the exit button after ClosePanel; GetRandomSkin passes it on to ClosePanel
	/// when it rebuilds that button's listeners.
	/// </summary>
	public delegate void Callback();

	/// <summary>
	/// Set by the first Awake; the static members read it, so a live instance must exist before
	/// they are called.
	/// </summary>
	public static RouletteController Instance { get; set; }

	/// <summary>
	/// Refreshes currentCost from the last unlocked level before the comparison, so the price
	/// always follows current progress.
	/// </summary>
	public static bool CanAffordRoulette
	{
		get
		{
			Instance.CostPerLevel.SetCurrentCost();
			return SessionData.CanAffordPrice(Instance.CostPerLevel.currentCost);
		}
	}

	/// <summary>
	/// Read by VideoSeen to decide which kind of spin a finished ad grants; RewardedOrigin rewrites
	/// it at every reveal.
	/// </summary>
	public RouletteType RouletteTypePressed
	{
		get { return rouletteTypePressed; }
		set { rouletteTypePressed = value; }
	}

	/// <summary>
	/// Keeps the first instance and destroys later copies at once, so a duplicate loaded with a
	/// scene never reaches Start and never adds listeners.
	/// </summary>
	private void Awake()
	{
		if ( Instance == null )
		{
			Instance = this;
			// DontDestroyOnLoad works only on root objects, so the controller is detached from its
			// parent first.
			transform.SetParent( null );
			DontDestroyOnLoad( gameObject );
		}
		else
		{
			DestroyImmediate( gameObject );
		}
	}

	/// <summary>
	/// CollapsePanels must run once here, because it adds the button listeners; the retry button
	/// needs children named "Text" and "Logo", or the lookups below hit null.
	/// </summary>
	private void Start()
	{
		CollapsePanels();
		CostPerLevel.SetCurrentCost();
		updatingRoulette = false;
		tryNumber = 1;
		retryRouletteBtnText =  RetryRouletteBtn.transform.Find( "Text" ).GetComponent<TextMeshProUGUI>();
		retryRouletteBtnLogo = RetryRouletteBtn.transform.Find( "Logo" ).GetComponent<Image>();

		RouletteBtn.onClick.AddListener( OpenRoulette );
	}

	/// <summary>
	/// Starts a new three-try cycle, showing the retry button in place of the paid button.
	/// </summary>
	public void ResetRouletteAttempts()
	{
		tryNumber = 1;
		RetryRouletteBtn.gameObject.SetActive( true );
		RouletteBtn.gameObject.SetActive( false );
	}

	private void Update()
	{
		// The free roulette timer is polled only while the free spin is unavailable; once the date
		// passes, polling stops.
		if ( !SessionData.FreeRouletteAvailable )
		{
			CheckNextFreeRouletteTime();
		}
		if ( updatingRoulette )
		{
			UpdateRouletteEffect();
		}

		if ( rewardedActive )
		{
			// The filler drains from 1 to 0 over rewardedTimer seconds; with rewardedTimer 5, it
			// reads 0.5 after 2.5 s. At zero the retry button is disabled and greyed.
			rewardedTimerAux -= Time.deltaTime;
			RetryBtnFiller.fillAmount = rewardedTimerAux / rewardedTimer;
			if ( rewardedTimerAux <= 0 )
			{
				rewardedActive = false;
				RetryRouletteBtn.interactable = false;
				retryRouletteBtnText.color = Color.grey;
				retryRouletteBtnLogo.color = Color.grey;
			}
		}
		else if ( RetryBtnFiller.gameObject != null || RetryBtnFiller.gameObject.activeInHierarchy )
		{
			// Outside a countdown the filler just mirrors the button: full when interactable,
			// empty otherwise.
			RetryBtnFiller.fillAmount = RetryRouletteBtn.interactable ? 1 : 0;
		}
	}

	/// <summary>
	/// Compares the stored next-spin date with the local clock and keeps the remaining span in the
	/// static field.
	/// </summary>
	private void CheckNextFreeRouletteTime()
	{
		_TimeForNextRoulette = SessionData.NextRouletteDate - DateTime.Now;
		if ( _TimeForNextRoulette.TotalSeconds <= 0 )
		{
			SessionData.FreeRouletteAvailable = true;
		}
	}


	/// <summary>
	/// Each call adds another copy of these listeners, so it belongs in Start only. GetRandomSkin
	/// later replaces the exit listener.
	/// </summary>
	private void CollapsePanels()
	{
		print( "COLLAPSE PANEEEEEEEELS" );
		roulettePanel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		RetryRouletteBtn.onClick.AddListener( () => { RewardedVideoRoulette(); } );
		ExitRouletteBtn.onClick.AddListener( () => { ClosePanel(); } );
		EquipAndExitRouletteBtn.onClick.AddListener( () => { EquipSkin(); } );
		roulettePanel.SetActive( false );
		rouletteCanvas.SetActive( false );
	}
	#region << BUTTON LISTENER FUNCTIONS METHODS >>
	/// <summary>
	/// An ExtraSkinColor filler marks the first-try "extra skin" mode, set in FinishRouletteEffect;
	/// in that mode the current wonSkin is unlocked before the ad plays. rewardedSeen is cleared so
	/// VideoCanceled can tell whether VideoSeen ran.
	/// </summary>
	private void RewardedVideoRoulette()
	{
		if (RetryBtnFiller.color == ExtraSkinColor) //Extra skin pressed. Unlock skin
        {
            print("UNLOCKKKKK 1");
            SkinManager.UnlockSkin(wonSkin.SkinID);
        } 
		RetryRouletteBtn.interactable = rewardedActive = rewardedSeen = false;
        AdsManager.Instance.RewardedAd_Show(VideoSeen, VideoCanceled);
    }

    /// <summary>
    /// Chooses one of four analytics labels from whether YouWinPanel is in the scene and from
    /// rouletteTypePressed.
    /// </summary>
    private void SendGameSceneVideoOrigin()
    {
        //If we're not on the victory panel
        if (GameObject.Find("YouWinPanel") == null)
		{
			if ( rouletteTypePressed == RouletteType.RewardedVideoRetry )
			{
				GameAnalizer.Send_VideoRewardedOrigin( "TryAgainGameOverRoulette" );
			}
			else
			{
				GameAnalizer.Send_VideoRewardedOrigin( "ExtraSkinGameOverRoulette" );
			}
		}
		else if ( rouletteTypePressed == RouletteType.CompletedRewardedVideoRetry )
		{
			GameAnalizer.Send_VideoRewardedOrigin( "TryAgainLevelCompletedRoulette" );
		}
		else
		{
			GameAnalizer.Send_VideoRewardedOrigin( "ExtraSkinLevelCompletedRoulette" );
		}
	}

	/// <summary>
	/// Ad-completion callback. In a game scene it spins with rouletteTypePressed and no close
	/// callback. In the menu the label and close callback depend on whether SkinSelectorPanel
	/// exists, and any type other than RewardedVideoRetry spins as RewardedVideoExtra.
	/// </summary>
	private void VideoSeen()
	{
		GameAnalizer.AddVideoPerSession();
		// If we're in a gameScene level
		if ( UIManager.Instance )
		{
			SendGameSceneVideoOrigin();
			GetRandomSkin(rouletteTypePressed);
		}
        else //In main menu put reward in the proper current panel
		{
			print("MENUUUUUUUUUUU");
            if (rouletteTypePressed == RouletteType.RewardedVideoRetry)
			{
				if ( GameObject.Find( "SkinSelectorPanel" ) == null )
				{
					GameAnalizer.Send_VideoRewardedOrigin( "TryAgainFreeRoulette" );
					GetRandomSkin( RouletteType.RewardedVideoRetry,
						FreeRouletteButton.Instance.CloseFreeRoulette );
				}
				else
				{
					GameAnalizer.Send_VideoRewardedOrigin( "TryAgainPaidRoulette" );
					GetRandomSkin( RouletteType.RewardedVideoRetry, SkinSelectorManager.Instance.CloseRoulette );
				}
			}
			else
			{
				if ( GameObject.Find( "SkinSelectorPanel" ) == null )
				{
					GameAnalizer.Send_VideoRewardedOrigin( "ExtraSkinFreeRoulette" );
					GetRandomSkin( RouletteType.RewardedVideoExtra, 
						FreeRouletteButton.Instance.CloseFreeRoulette );
				}
				else
				{
					GameAnalizer.Send_VideoRewardedOrigin( "ExtraSkinPaidRoulette" );
					GetRandomSkin( RouletteType.RewardedVideoExtra, SkinSelectorManager.Instance.CloseRoulette );
				}
			}
		}
		// Set after the spin starts, so a cancel callback that follows a finished ad shows no
		// error.
		rewardedSeen = true;
	}

	/// <summary>
	/// Shows the error popup only when no VideoSeen has run since the retry button was pressed.
	/// </summary>
	private void VideoCanceled()
	{
		if ( !rewardedSeen )
		{
			PopupManager.ShowTypePopup( PopupManager.MessageType.ERROR,
					"VIDEO CLOSED BEFORE FINISHING.\nREWARD WILL NOT BE GRANTED.",
					"ERROR", "OK" );
		}
	}

	/// <summary>
	/// In the main_menu scene the panel objects are left active here; only the optional callback
	/// runs after the selector refresh.
	/// </summary>
	private void ClosePanel( Callback call = null )
	{
		if ( !SceneManager.GetActiveScene().name.Equals( "main_menu" ) )
		{
			roulettePanel.SetActive( false );
			rouletteCanvas.SetActive( false );
            print("CLOSE PANEL OUT OF MAIN MENUUUUUUUU");
        }
        print("UNLOCKKKKK 2");
        if (SkinSelectorManager.Instance)
        {
            SkinSelectorManager.Instance.CheckIfSomethingNewInternal();
        }   
		if ( call != null )
		{
			call();
		}
	}

	/// <summary>
	/// Unlocks, then equips, the last won skin and switches the status badge to the equipped
	/// sprite.
	/// </summary>
	private void EquipSkin()
	{
		SkinManager.UnlockSkin(wonSkin);
		SkinManager.EquipUnlockedSkin( wonSkin );
		SkinStatusPreview.sprite = EquippedSkinSprite;
		if ( SkinSelectorManager.Instance )
		{
			SkinSelectorManager.Instance.CheckIfSomethingNewInternal();
		}
		GameAnalizer.RestartEquippedSkinVariables();
	}
#endregion

	/// <summary>
	/// With HoursBetweenFreeRoulettes at 4 and a press at 10:00, the next free spin opens at 14:00
	/// local time; Update polls until then.
	/// </summary>
	public static void FreeRoulettePressed()
	{
		SessionData.NextRouletteDate = DateTime.Now.AddHours( Instance.HoursBetweenFreeRoulettes );
		SessionData.FreeRouletteAvailable = false;
	}

	/// <summary>
	/// Recomputes the cost before deducting it, then refreshes the coin display of whichever
	/// manager is present.
	/// </summary>
	public static void PayRoulettePrice()
	{
		Instance.CostPerLevel.SetCurrentCost();
		SessionData.RemoveMoney( Instance.CostPerLevel.currentCost );
		if ( SkinSelectorManager.Instance )
		{
			SkinSelectorManager.Instance.UpdateSoftCoinOutput();
		}

		if ( UIManager.Instance )
		{
			UIManager.Instance.UpdateGoldCost();
		}
	}

	/// <summary>
	/// Listener of the paid button; does nothing when unaffordable. The charge itself happens
	/// inside GetRandomSkin.
	/// </summary>
	public void OpenRoulette()
	{
		if ( CanAffordRoulette )
		{
			GetRandomSkin( RouletteType.Paid, FreeRouletteButton.Instance.CloseFreeRoulette );
			UpdatePaidRouletteUI();
		}
	}

	/// <summary>
	/// Called after paying, so the price text, bar and colour show the reduced balance.
	/// </summary>
	public void UpdatePaidRouletteUI()
	{
		RouletteBtn.gameObject.SetActive( true );
		UpdateRoulettePrice();
		CheckIfCanAffordRoulette();
	}

	/// <summary>
	/// Acts only after the first try of a cycle and only for a new skin: the paid button is hidden
	/// while the retry is still usable and shown again once the retry is disabled.
	/// </summary>
	private void CheckCanShowPaidRouletteBtn()
	{
		if ( (tryNumber != 1) && isNewSkin )
		{
			if ( !RetryRouletteBtn.interactable )
			{
				UpdatePaidRouletteUI();
			}
			else
			{
				RouletteBtn.gameObject.SetActive( false );
			}
		}
	}

	private void UpdateRoulettePrice()
	{
		// Shown as "coins/cost"; the bar is full when affordable, otherwise the fraction, e.g. 30
		// of 120 gives 0.25.
		RoulettePriceOutput.text = SessionData.CurrentSoftCoin + "/" + Instance.CostPerLevel.currentCost;

		RoulettePriceBar.fillAmount = CanAffordRoulette ? 1f : ( float ) SessionData.CurrentSoftCoin / ( float ) Instance.CostPerLevel.currentCost;
	}

	private void CheckIfCanAffordRoulette()
	{
		RouletteBtn.GetComponent<Image>().color = CanAffordRoulette ? ActiveColor : InactiveColor;
	}

	/// <summary>
	/// A non-null skins array replaces the level-based draw. Canvas and panel are activated first,
	/// so the later GameObject.Find calls can locate them.
	/// </summary>
	public void GetRandomSkin( RouletteType type, Callback c = null, Skin[] skins = null )
	{
		if ( !rouletteCanvas.activeInHierarchy )
		{
			rouletteCanvas.SetActive( true );
		}

		if ( !roulettePanel.activeInHierarchy )
		{
			roulettePanel.SetActive( true );
		}

		if ( type == RouletteType.Paid )
		{
			PayRoulettePrice();
		}
		else if ( type == RouletteType.Free )
		{
			// Moves the panel under MenuCanvas by name, so both objects must exist in the active
			// scene.
			GameObject.Find( "RoulettePanel" ).transform.SetParent( GameObject.Find( "MenuCanvas" ).transform );
			FreeRoulettePressed();
		}

		skinLevelCollection = skins != null ? skins : SkinManager.GetSkinLevelCollection(RandomSkinLevel() );
		GetWonSkin( type, out wonSkin );
		print("REMOVE LISTENEEEEEEEERS");
		// All exit listeners are dropped each spin, so callbacks from an earlier spin never run;
		// the navigation listeners below are stacked after ClosePanel.
		ExitRouletteBtn.onClick.RemoveAllListeners();
		ExitRouletteBtn.onClick.AddListener( () => { ClosePanel( c ); } );
		print("TYPEEEEE: " + type);
		if ( type == RouletteType.Paid )
		{
			if (SceneManager.GetActiveScene().name == "game_scene")
			{
				print("PAIDDDDDDDD");
				ExitRouletteBtn.onClick.AddListener( () => { UIManager.Instance.MainMenu(); } );
			}

        }
        // These completion types read UIManager.Instance, so they require the game scene's
        // UIManager.
        if (type == RouletteType.LevelCompleted || type == RouletteType.CompletedRewardedVideoExtra || type == RouletteType.CompletedRewardedVideoRetry)
        {
            if (UIManager.Instance.LevelCompletePanel.activeInHierarchy)
            {    
                print("LevelCompleteAutoNext COMPLETEEEEE PANEL ACTIVE");
                ExitRouletteBtn.onClick.AddListener( () => { UIManager.Instance.MainMenu(); } );
            }
            else
            {
                print("LevelCompleteAutoNext COMPLETEEEEE PANEL NOT ACTIVE");
                ExitRouletteBtn.onClick.AddListener( () => { UIManager.Instance.GoToMainMenu(); } );
           }

        }
        // A locked win is counted and unlocked right away, before the spin ends; isNewSkin records
        // this for the retry logic and for the reveal sound. The badge sprite is set while the
        // badge stays hidden until the reveal.
        if ( SessionData.IsSkinLocked[wonSkin.SkinID] )
		{
			SkinSelectorManager.Instance.UnlockedSkinsPerLevel[wonSkin.SkinLevel]++;
			SkinSelectorManager.Instance.UnlockedSkins++;
			isNewSkin = true;
			SkinStatusPreview.gameObject.SetActive( true );
			SkinStatusPreview.sprite = NewSkinSprite;
			SkinStatusPreview.gameObject.SetActive( false );
            print("UNLOCKKKKK 3");
            SkinManager.UnlockSkin(wonSkin.SkinID);

        }
        else
		{
			isNewSkin = false;
			SkinStatusPreview.gameObject.SetActive( true );
			SkinStatusPreview.sprite = DuplicateSkinSprite;
			SkinStatusPreview.gameObject.SetActive( false );
		}

		// Extra-skin spins leave the retry usable only for a duplicate. Retry spins disable it.
		// Paid, free and level-completed spins enable it.
		if ( type == RouletteType.RewardedVideoExtra || type == RouletteType.CompletedRewardedVideoExtra )
		{
			RetryRouletteBtn.interactable = !isNewSkin;
			RetryBtnFiller.fillAmount = 1;
		}
		else if ( type == RouletteType.RewardedVideoRetry || type == RouletteType.CompletedRewardedVideoRetry )
		{
			RetryRouletteBtn.interactable = false;
			RetryBtnFiller.fillAmount = 0;
		}
		else
		{
			RetryRouletteBtn.interactable = true;
			RetryBtnFiller.fillAmount = 1;
		}

		// Must follow the assignments above, because it reads isNewSkin and
		// RetryRouletteBtn.interactable.
		CheckCanShowPaidRouletteBtn();
		ActivateRouletteEffect();
	}

	/// <summary>
	/// Spin frames are drawn uniformly from the collection, ignoring the rarity weights used for
	/// the real result.
	/// </summary>
	private Sprite GetRandomSkinSprite()
	{
		Skin skin = skinLevelCollection[Random.Range( 0, skinLevelCollection.Length )];
		return skin.SkinSprite;
	}

	/// <summary>
	/// A level-completed spin at last unlocked level 1 awards the first Legendary in the
	/// collection, and at level 3 or 5 the first Superior; every other case uses the weighted draw.
	/// </summary>
	private void GetWonSkin( RouletteType type, out Skin wonSkin )
	{
		wonSkin = null;
		if ( type == RouletteType.LevelCompleted && SessionData.LastLevelUnlocked == 1 )
		{
			wonSkin = GetSpecialWonSkin( RouletteType.LevelCompleted, Skin.SkinTypeEnum.Legendary );
		}
		else if ( type == RouletteType.LevelCompleted &&
		          (SessionData.LastLevelUnlocked == 3 || SessionData.LastLevelUnlocked == 5) )
		{
			wonSkin = GetSpecialWonSkin( RouletteType.LevelCompleted, Skin.SkinTypeEnum.Superior );
		}
		else
		{
			wonSkin = GetRandomWonSkin();
		}
	}

	/// <summary>
	/// Returns the first skin of the requested type, or null when the collection holds none.
	/// </summary>
	private Skin GetSpecialWonSkin( RouletteType type, Skin.SkinTypeEnum typeSkin )
	{
		Skin wonSkin = null;
		if ( type == RouletteType.LevelCompleted )
		{
			for ( int i = 0; i < skinLevelCollection.Length; i++ )
			{
				Skin sk = skinLevelCollection[i];
				if ( sk.SkinType == typeSkin )
				{
					wonSkin = sk;
					break;
				}
			}
		}

		return wonSkin;
	}

	/// <summary>
	/// Each skin is repeated by its rarity weight and one entry is picked uniformly. Two Normals
	/// weighted 10 and one Legendary weighted 1 give 21 entries, so the Legendary wins 1 time in
	/// 21. An empty collection leaves nothing to index.
	/// </summary>
	private Skin GetRandomWonSkin()
	{
		Skin wonSkin = null;
		List<Skin> skinList = new List<Skin>();
		for ( int i = 0; i < skinLevelCollection.Length; i++ )
		{
			skinList = CheckSkinType( skinLevelCollection[i], skinList );
		}

		wonSkin = skinList[Random.Range( 0, skinList.Count )];
		skinList.Clear();
		return wonSkin;
	}

	/// <summary>
	/// Hides the result UI and zeroes both timers; spinTimeTimer at 0 makes the first Update swap
	/// the sprite immediately.
	/// </summary>
	public void ActivateRouletteEffect()
	{
		SkinStatusPreview.gameObject.SetActive( false );
		SkinStarsPreview.gameObject.SetActive( false );
		Background.SetActive( false );
		buttonsPanel.SetActive( false );
		LevelSkinOutput.gameObject.SetActive( false );
		updatingRoulette = true;
		totalTimer = 0;
		spinTimeTimer = 0;
	}

	public void UpdateRouletteEffect()
	{
		totalTimer += Time.deltaTime;
		// The curve, sampled at normalized elapsed time, scales how fast the frame timer drains.
		// With SpinVelocity 10 and curve 1, frames change every 0.1 s; at curve 0.5, every 0.2 s.
		spinTimeTimer -= Time.deltaTime * VelocityCurve.Evaluate( totalTimer / TotalSpinTime );
		if ( spinTimeTimer <= 0 )
		{
			spinTimeTimer = 1f / SpinVelocity;
			SkinRoulettePreview.sprite = GetRandomSkinSprite();
			UIAudioManager.PlayRouletteSound();
		}

		if ( totalTimer >= TotalSpinTime )
		{
			updatingRoulette = false;
			FinishRouletteEffect();
		}
	}

	/// <summary>
	/// RewardedOrigin runs before tryNumber is incremented, so its tryNumber == 1 test refers to
	/// the spin just revealed.
	/// </summary>
	private void FinishRouletteEffect()
	{
		buttonsPanel.SetActive( true );
		SkinRoulettePreview.sprite = wonSkin.SkinSprite;
		UIAudioManager.PlaySkinWonSound( wonSkin.SkinType, isNewSkin );
		SkinStatusPreview.gameObject.SetActive( true );
		LevelSkinOutput.gameObject.SetActive( true );
		LevelSkinOutput.text = "LEVEL " + ( SkinManager.GetLevelOfSkin( wonSkin.SkinID ) + 1 ) + " SKIN";
		RewardedOrigin();

		SkinStarsPreview.gameObject.SetActive( true );
		Background.SetActive( true );
		SkinStarsPreview.sprite = SkinCards.GetStars( wonSkin );
		EffectsAnimator.SetTrigger( "WonSkinAnimation" );

		// The first reveal of a cycle offers an extra skin and the second offers a try again; the
		// third keeps the previous label.
		switch ( tryNumber )
		{
			case 1:
				RetryRouletteBtn.gameObject.SetActive( true );
				RouletteBtn.gameObject.SetActive( false );
				RetryBtnFiller.color = ExtraSkinColor;
				retryRouletteBtnText.text = "EXTRA SKIN";
				break;
			case 2:
				RetryBtnFiller.color = TryAgainColor;
				retryRouletteBtnText.text = "TRY AGAIN";
				break;
			case 3:
				break;
		}

		// The button background reuses the filler colour at 30% opacity.
		RetryRouletteBtn.GetComponent<Image>().color = new Color
					( RetryBtnFiller.color.r, RetryBtnFiller.color.g,
					RetryBtnFiller.color.b, 0.3f );

		// The countdown starts only when GetRandomSkin left the retry enabled.
		if ( RetryRouletteBtn.interactable )
		{
			rewardedActive = true;
			rewardedTimer = CalculateTimerBeforeBlockingButton();
			rewardedTimerAux = rewardedTimer;
			retryRouletteBtnText.color = Color.white;
			retryRouletteBtnLogo.color = Color.white;
		}

		tryNumber++;

		// && binds tighter than ||, so the cycle resets after a third spin, or after a second spin
		// that gave a new skin. For example, a new first skin gives 2 and the cycle continues; a
		// duplicate second skin gives 3 and continues; a new second skin resets.
		if ( (tryNumber > 3) || (tryNumber == 3) && (isNewSkin) )
		{
			tryNumber = 1;
			RetryRouletteBtn.gameObject.SetActive( false );
			RouletteBtn.gameObject.SetActive( true );
		}
		else if ( tryNumber < 3 )
		{
			if ( SceneManager.GetActiveScene().name == "main_menu" )
			{
				RetryRouletteBtn.gameObject.SetActive( true );
				RouletteBtn.gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Countdown length moves from the min to the max value as the unlocked fraction grows; with
	/// min 8, max 3 and 5 of 10 levels, it gives 5.5 s. The float casts avoid integer division, and
	/// Lerp clamps the fraction to 0..1.
	/// </summary>
	private float CalculateTimerBeforeBlockingButton()
	{
		float percentage = ( float ) SessionData.LastLevelUnlocked / ( float ) SessionData.TotalLevels;
		return Mathf.Lerp( timerBeforeBlockingButtonMinLvl, timerBeforeBlockingButtonMaxLvl, percentage );
	}

	/// <summary>
	/// After the first reveal the next ad grants an extra-skin spin. Later reveals switch to Paid
	/// for a new skin, or grant a retry for a duplicate. YouWinPanel selects the Completed variants
	/// in a game scene.
	/// </summary>
	private void RewardedOrigin()
	{
		if ( UIManager.Instance )
		{
			//we're in level complete panel
			if ( GameObject.Find( "YouWinPanel" ) != null )
			{
				if( tryNumber == 1 )
				{
					rouletteTypePressed = RouletteType.CompletedRewardedVideoExtra;
				}
				else
				{
					rouletteTypePressed = isNewSkin ? RouletteType.Paid : RouletteType.CompletedRewardedVideoRetry;
				}
				
				print( rouletteTypePressed );
			}
			//gameover panel
			else
			{
				if ( tryNumber == 1 )
				{
					rouletteTypePressed = RouletteType.RewardedVideoExtra;
				}
				else
				{
					rouletteTypePressed = isNewSkin ? RouletteType.Paid : RouletteType.RewardedVideoRetry;
				}
				
				print( rouletteTypePressed);
			}
		}
		else
		{
			//menú skin selector
			if ( tryNumber == 1 )
			{
				rouletteTypePressed = RouletteType.RewardedVideoExtra;
			}
			else
			{
				rouletteTypePressed = isNewSkin ? RouletteType.Paid : RouletteType.RewardedVideoRetry;
			}
			print( rouletteTypePressed );
		}
	}

	/// <summary>
	/// Appends the skin as many times as its rarity weight; a type not listed in the switch is
	/// added once. The same list is returned.
	/// </summary>
	private List<Skin> CheckSkinType( Skin skin, List<Skin> skinList )
	{
		int skinTimes = 1;
		switch ( skin.SkinType )
		{
			case Skin.SkinTypeEnum.Normal:
				skinTimes = NormalSkinProbability;
				break;
			case Skin.SkinTypeEnum.Superior:
				skinTimes = SuperiorSkinProbability;
				break;
			case Skin.SkinTypeEnum.Legendary:
				skinTimes = EliteSkinProbability;
				break;
		}

		for ( int i = 0; i < skinTimes; i++ )
		{
			skinList.Add( skin );
		}

		return skinList;
	}
	/// <summary>
	/// Builds a weighted pool with the level clamped to 0..7. With last level 4, second-last
	/// multiplier 2 and last multiplier 3, the pool is [0,1,2,3,3,4,4,4], so level 4 wins 3 times
	/// in 8. At level 1, only levels 0 and 1 enter.
	/// </summary>
	public int RandomSkinLevel()
	{
		List<int> chances = new List<int>();
		int lastLevelUnlocked = Mathf.Clamp(SessionData.LastLevelUnlocked, 0, 7);
		if( lastLevelUnlocked == 0 )
		{
			chances.Add( 0 );
		}
		else if ( lastLevelUnlocked == 1 )
		{
			chances = FillLevelChances( 0, SecondLastUnlockedLevelMultiplier, chances );
			chances = FillLevelChances( 1, LastUnlockedLevelMultiplier, chances );
		}
		else
		{
			for(int i = 0; i < lastLevelUnlocked - 1; i++)
			{
				chances.Add( i );
			}
			chances = FillLevelChances( lastLevelUnlocked - 1, SecondLastUnlockedLevelMultiplier, chances );
			chances = FillLevelChances( lastLevelUnlocked , LastUnlockedLevelMultiplier, chances );
		}
		return chances[Random.Range( 0, chances.Count )];
	}

	private List<int> FillLevelChances(int levelAdded, int max,  List<int> chances )
	{
		for (int j = 0; j < max; j++)
		{
			chances.Add( levelAdded );
		}

		return chances;
	}

	#region ROULETTE VARIABLES

	[Header( "Skin Card Data" )]
	public SkinCardData SkinCards;

	[Header( "Roulette Cost" )]
	public RouletteCost CostPerLevel;

	/// <summary>
	/// Cost per last unlocked level, clamped to 7. Because CostPerLevel is a field, calling
	/// SetCurrentCost through it updates the stored struct; calling it on a local copy would not.
	/// </summary>
	[Serializable]
	public struct RouletteCost
	{
		public int[] levels;
		[HideInInspector]
		public int currentCost;

		public void SetCurrentCost()
		{
			int level = SessionData.LastLevelUnlocked;
			level = level > 7 ? 7 : level;
			currentCost = levels[level];
		}

		public int GetLevelCost( int level )
		{
			return levels[level];
		}
	}

	/// <summary>
	/// Locked or active card art is chosen from SessionData's lock flag; unlisted skin types fall
	/// back to the Normal sprites.
	/// </summary>
	[Serializable]
	public struct SkinCardData
	{
		[Header( "Active Cards" )]
		public Sprite NormalCard;
		public Sprite SuperiorCard;
		public Sprite EliteCard;

		[Header( "Locked Cards" )]
		public Sprite NormalCardLocked;
		public Sprite SuperiorCardLocked;
		public Sprite EliteCardLocked;

		[Header( "Stars" )]
		public Sprite NormalCardStars;
		public Sprite SuperiorCardStars;
		public Sprite EliteCardStars;

		public Sprite GetCard( Skin sk )
		{
			switch ( sk.SkinType )
			{
				case Skin.SkinTypeEnum.Normal:
					return ( SessionData.IsSkinLocked[sk.SkinID] ) ? NormalCardLocked : NormalCard;
				case Skin.SkinTypeEnum.Superior:
					return ( SessionData.IsSkinLocked[sk.SkinID] ) ? SuperiorCardLocked : SuperiorCard;
				case Skin.SkinTypeEnum.Legendary:
					return ( SessionData.IsSkinLocked[sk.SkinID] ) ? EliteCardLocked : EliteCard;
				default:
					return ( SessionData.IsSkinLocked[sk.SkinID] ) ? NormalCardLocked : NormalCard;
			}
		}

		public Sprite GetStars( Skin sk )
		{
			switch ( sk.SkinType )
			{
				case Skin.SkinTypeEnum.Normal:
					return NormalCardStars;
				case Skin.SkinTypeEnum.Superior:
					return SuperiorCardStars;
				case Skin.SkinTypeEnum.Legendary:
					return EliteCardStars;
				default:
					return NormalCardStars;
			}
		}
	}

	/// <summary>
	/// These values are repeat counts for CheckSkinType, so they act as relative weights and need
	/// not sum to 100.
	/// </summary>
	[Header( "Skin Probabilities" )]
	[Range( 1, 100 )]
	[Tooltip( "Probabilidad de que aparezca una skin normal (no tienen por qué completarse los porcentajes. A mayor número, mayor probabilidad)." )]
	public int NormalSkinProbability;

	[Range( 1, 100 )]
	[Tooltip( "Probabilidad de que aparezca una skin superior (no tienen por qué completarse los porcentajes. A mayor número, mayor probabilidad)." )]
	public int SuperiorSkinProbability;

	[Range( 1, 100 )]
	[Tooltip( "Probabilidad de que aparezca una skin de élite (no tienen por qué completarse los porcentajes. A mayor número, mayor probabilidad)." )]
	public int EliteSkinProbability;

	/// <summary>
	/// Repeat counts for the last and second-last unlocked levels in RandomSkinLevel; earlier
	/// levels enter once.
	/// </summary>
	[Range( 1, 10 )]
	[Tooltip( "Multiplicador de probabilidad para las skins del último nivel desbloqueado" )]
	public int LastUnlockedLevelMultiplier;

	[Range( 1, 10 )]
	[Tooltip( "Multiplicador de probabilidad para las skins del penúltimo nivel desbloqueado" )]
	public int SecondLastUnlockedLevelMultiplier;
	
	[Header( "Free Roulette Settings" )]
	[Tooltip( "Horas entre cada tirada de ruleta gratis disponible" )]
	public float HoursBetweenFreeRoulettes;

	/// <summary>
	/// Written by CheckNextFreeRouletteTime only while the free spin is unavailable.
	/// </summary>
	public static TimeSpan _TimeForNextRoulette;

	/// <summary>
	/// The Completed variants mark spins granted from the level-complete panel; the others cover
	/// the game-over and menu flows.
	/// </summary>
	public enum RouletteType
	{
		Paid = 0,
		Free,
		LevelCompleted,
		RewardedVideoExtra,
		RewardedVideoRetry,
		CompletedRewardedVideoExtra,
		CompletedRewardedVideoRetry
	}

	[Header( "Roulette Panel Elements" )]
	[SerializeField]
	private GameObject rouletteCanvas;

	[SerializeField]
	private GameObject roulettePanel;

	[SerializeField]
	private GameObject buttonsPanel;
	public Button ExitRouletteBtn;
	public Button EquipAndExitRouletteBtn;

	[Header( "Retry Roulette Elements" )]
	public Button RetryRouletteBtn;
	private TextMeshProUGUI retryRouletteBtnText;
	private Image retryRouletteBtnLogo;
	public Image RetryBtnFiller;
	public Color ExtraSkinColor;
	public Color TryAgainColor;
	public float TimerBeforeBlockingButton;
	/// <summary>
	/// Countdown seconds at no levels unlocked and at all levels unlocked, blended by
	/// CalculateTimerBeforeBlockingButton.
	/// </summary>
	[SerializeField]
	private float timerBeforeBlockingButtonMinLvl;
	[SerializeField]
	private float timerBeforeBlockingButtonMaxLvl;
	/// <summary>
	/// Full countdown length, and seconds remaining in it.
	/// </summary>
	private float rewardedTimer;
	private float rewardedTimerAux;
	private bool rewardedActive;
    private bool rewardedVideoShown;
    private bool rewardedSeen;

	[Header( "Paid Roulette Btn" )]
	public Button RouletteBtn;
	public Color ActiveColor;
	public Color InactiveColor;
	public TextMeshProUGUI RoulettePriceOutput;
	public Image RoulettePriceBar;
	public Image RouletteCoinImg;

	[Header( "Skin Preview Elements" )]
	public Image SkinRoulettePreview;
	public Image SkinStarsPreview;
	public Image SkinStatusPreview;
	public Sprite NewSkinSprite;
	public Sprite DuplicateSkinSprite;
	public Sprite EquippedSkinSprite;
	public TextMeshProUGUI LevelSkinOutput;
	public GameObject Background;
	public Animator EffectsAnimator;

	[Header( "Roulette Effect Values" )]
	public float TotalSpinTime;
	public float SpinVelocity;
	public AnimationCurve VelocityCurve;
	#region Private Variables

	/// <summary>
	/// Elapsed spin time, and time left before the next frame swap.
	/// </summary>
	private float totalTimer;
	private float spinTimeTimer;
	private bool updatingRoulette;


	private Skin wonSkin;
	private Skin[] skinLevelCollection;
	private RouletteType rouletteTypePressed;
	private bool isNewSkin;
	/// <summary>
	/// Position in the 1..3 retry cycle, advanced at each reveal and reset by
	/// ResetRouletteAttempts.
	/// </summary>
	[HideInInspector]
	public int tryNumber;
	#endregion
	#endregion
}
