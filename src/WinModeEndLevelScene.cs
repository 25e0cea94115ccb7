/*
 * Runs the win popup shown at the end of a level. init sets panel depths and shows the hero with
 * the earned coins. It disables the top-bar buttons and lowers the coin and star counters so they
 * can count back up. It then fades the scene in and afterwards advances the grow-up event bar. The
 * first click on the get button or the overlay starts three things at once: the coin flight, the
 * star flight with its trail, and a gift animation when the bar is shown and it is gift time.
 * Coins are credited in chunks as the flight reports progress. After the last chunk, a pause,
 * longer when a gift plays, ends with the counters restored and signalAnimationEnd raised.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinModeEndLevelScene : MonoBehaviour {

	public GameObject prefabTableSprite;
	public UIPanel animationZone;
	public UIPanel UIZone;
	public UI2DSprite starSprite;
	public Transform star;
	public RobertWithStrongbox heroRobert;

	public CandyButton getButton;
	public UIButton coinsGUI;
	public UIButton starsGUI;
	public UIButton livesGUI;

	public UI2DSprite coinsGUISprite;
	public UI2DSprite starsGUISprite;

	public UIButton plusCoinsButton;
	public UIButton plusLivesButton;

	public CoinsQuantityAutoupdate coinsQuantity;
	public StarsQuantityAutoupdate starsQuantity;

	public CandyLabel rewardLabel;
	public GrowUpEventReward growUpEventReward;
	public GrowUpEventBar growUpEventBar;
	/// <summary>
	/// Set only by showEventBar while the event runs; it gates both the bar progress update and the
	/// gift animation.
	/// </summary>
	bool isEventBarShown = false;
	/// <summary>
	/// Derived in init from the star width and used for the gift size and its target offset.
	/// </summary>
	int giftBoxSize;

	public BlackOverlay blackOverlay;

	public AudioClip soundWinMode;
	public DragonBonesClip starsClip;

	public Sources.Economics.Coins.UI.CoinsFlyAnimation coinsFlyAnimation;

	public class Params {
		public int winModeDepth;
		public int uiZoneDepth;
		public int animationDepth;
		public int score;
		public int levelId;
	}

	public SignalVoid signalAnimationEnd = new SignalVoid();

	const float SHOW_UP_SCENE_DURATION = 0.6f;
	const float ANIMATION_DURATION = 1f;
	/// <summary>
	/// Coins still to credit; the final chunk takes all of it.
	/// </summary>
	int scoreToAddDuringAnimation;
	/// <summary>
	/// Size of each non-final coin chunk.
	/// </summary>
	int scoreToAddOneTime;
	const int TIMES_TO_ADD_SCORE = 10;
	const int COINS_INITIAL_SIZE = 41;	// It is approximately equal to the size of a real coin on the level
	const float PAUSE_BETWEEN_ADD_SCORE = 0.01f;
	Vector2 starSize = new Vector2(0,0);
	const float PAUSE_BETWEEN_STARS = 0.04f;
	const float FADE_IN_COINS_TEXT_DURATION = 0.8f;
	const float PAUSE_BEFORE_OPEN_CHOOSE_LEVEL_SCENE = 0.55f;
	const float STARS_WAY_PRECISION = 0.05f;
	const float GIFT_ANIMATION_DURATION = 0.6f;
	const float FADE_DURATION_BEFORE_GIFT_ANIMATION = 0.08f;
	/// <summary>
	/// Extra wait for the gift animation, set in init from the bar's gift duration.
	/// </summary>
	float pauseAfterGiftAnimation = 0;

	Vector2 starPosInAnimationZone = new Vector2(0,0);
	int growUpEventGiftNumber = -1;
	bool isGrowUpEventTime = false;
	bool isGrowUpEventGiftTime = false;
	/// <summary>
	/// Makes onGetClick one-shot, since both the button and the overlay call it.
	/// </summary>
	bool isClicked = false;
	Params winParams;

	UTweenManager _tween;
	/// <summary>
	/// Adds the tween manager on first use.
	/// </summary>
	UTweenManager tween {
		get {
			if (_tween == null) {
				_tween = NGUITools.AddMissingComponent<UTweenManager>(gameObject);
			}
			return _tween;
		}	
	}

	public void init(Params args) {
		SoundManager.playEffect(soundWinMode);
		winParams = args;

		starSize = new Vector2(starSprite.width, starSprite.height);
		// 0.8 times the star width, e.g. a star 100 wide gives a gift box of 80.
		giftBoxSize = (int) (FADE_IN_COINS_TEXT_DURATION * starSize.x);
		// The star position in animationZone space is the origin for the star, coin and gift
		// paths.
		starPosInAnimationZone = animationZone.transform.InverseTransformPoint(star.transform.position);

		// Integer division: a score of 105 gives chunks of 10, and the final credit takes whatever
		// remains, so the remainder is not lost.
		scoreToAddOneTime = winParams.score / TIMES_TO_ADD_SCORE;
		scoreToAddDuringAnimation = winParams.score;

		setDepth();
		initHeroRobert();
		disableGUIButtons();

		// Used only in onLastCoinAdded, when a gift animation plays.
		pauseAfterGiftAnimation = 1.2800001f + growUpEventBar.GiftAnimationDuration;

		// Event state is read once here; later changes in the manager do not affect this popup.
		isGrowUpEventTime = GrowUpEventManager.Instance.isGrowUpEventNow();
		isGrowUpEventGiftTime = GrowUpEventManager.Instance.isGiftTime();
		growUpEventGiftNumber = GrowUpEventManager.Instance.getGiftNumber();

		// Runs before the fade-in, so the scene appears with the counters already lowered.
		prepareGUI();
		// The event bar advances only after the fade-in finishes.
		showUp(updateEventBarProgress);
		getButton.signalOnClick.AddListener(onGetClick);
		blackOverlay.signalOnClick.AddListener(onGetClick);

		logSceneOpenEvent();
	}

	void disableGUIButtons () {
		plusCoinsButton.isEnabled = false;
		plusLivesButton.isEnabled = false;
		coinsGUI.isEnabled = false;
		livesGUI.isEnabled = false;
		starsGUI.isEnabled = false;
	}

	void prepareGUI () {
		coinsQuantity.enableAnimationMode();
		// Subtracting the score lets the later addCount calls climb back to the real total.
		coinsQuantity.substractCount(winParams.score);
        starsQuantity.enableAnimationMode();
        starsQuantity.substractCount(1);	// We show a quantity of the new stars (1) instead of total quantity
		growUpEventReward.gameObject.SetActive(false);
		showEventBar();
	}

	void showEventBar () {
		if (isGrowUpEventTime) {
			growUpEventBar.init(winParams.levelId, growUpEventGiftNumber);
			isEventBarShown = true;
		}
		else {
			growUpEventBar.gameObject.SetActive(false);
		}
	}

	void updateEventBarProgress() {
		if (isEventBarShown) {
			// Advances the bar by one step.
			growUpEventBar.update(1);
		}
	}

	void onGetClick () {
		// Only the first click counts; later clicks from the button or the overlay are ignored.
		if (isClicked == false) {
			launchAnimations();
        	getButton.isEnabled = false;
			isClicked = true;
			logSceneNextLevelEvent();
		}
	}

	void launchGiftAnimation () {
		Vector3 targetPos = starPosInAnimationZone;
		// Example: with a star 100 wide, the box is 80, so the target sits 24 below the star and
		// the curve's peak 70 below it.
		targetPos.y -= giftBoxSize * 0.3f;
		Vector3 maxPos = starPosInAnimationZone;
		maxPos.y -= starSize.x * 0.7f;
		GrowUpEventBar.GiftParams giftParams = new GrowUpEventBar.GiftParams();
		giftParams.parent = animationZone.gameObject;
		giftParams.prefabTableSprite = prefabTableSprite;
		giftParams.giftDepth = animationZone.depth + 3;
		giftParams.targetPos = targetPos;
		giftParams.size = giftBoxSize;
		giftParams.maxPos = maxPos;
		// The reward label appears near the end of the gift animation, and the reward panel at its
		// end.
		growUpEventBar.signalNearlyEndAnimation.AddListener(showRewardLabel);
		growUpEventBar.signalEndAnimation.AddListener(showEventReward);
		growUpEventBar.launchGiftAnimation(giftParams, GIFT_ANIMATION_DURATION);
	}

	void showRewardLabel () {
		rewardLabel.text = "Reward";
		UTweenable rewardTextNode = rewardLabel.gameObject.GetComponent<UTweenable>();
		// Snaps the label to scale 1.3 at once, then fades it in over 0.08 s.
		tween.runAction(rewardTextNode, UTweenAction.ScaleTo(0, 1.3f)
			.then(UTweenAction.FadeToWidget(FADE_DURATION_BEFORE_GIFT_ANIMATION, 1f)));
	}

	void showEventReward () {
		growUpEventReward.gameObject.SetActive(true);
		int levelWithGift = GrowUpEventManager.Instance.getGiftLevel();
		growUpEventReward.init(growUpEventGiftNumber, levelWithGift);
	}

	void prepareSceneForGiftAnimation (CallbackVoid callback) {
		// Hero and label fade out together over 0.08 s; the callback is chained only to the label
		// fade.
		UTweenable heroNode = heroRobert.gameObject.GetComponent<UTweenable>();
		tween.runAction(heroNode, UTweenAction.FadeToWidget(FADE_DURATION_BEFORE_GIFT_ANIMATION, 0f));

		UTweenable rewardTextNode = rewardLabel.gameObject.GetComponent<UTweenable>();
		tween.runAction(rewardTextNode, UTweenAction.FadeToWidget(FADE_DURATION_BEFORE_GIFT_ANIMATION, 0f)
			.then(UTweenAction.CallFunc(callback)));
	}

	void prepareSceneAndLaunchGiftAnimationIfItsTime () {
		// The gift plays only when the bar is shown and it is gift time; otherwise the star path
		// ends here.
		if (isEventBarShown == true && isGrowUpEventGiftTime == true) {
			prepareSceneForGiftAnimation(launchGiftAnimation);
		}
	}

	void initHeroRobert () {
		heroRobert.createCoinsText();
		heroRobert.setCoinsText(winParams.score.ToString());
		heroRobert.showOk();
	}

	void setDepth () {
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		panel.depth = winParams.winModeDepth;

		animationZone.depth = winParams.animationDepth;
		UIZone.depth = winParams.uiZoneDepth;
	}

	void showUp (CallbackVoid callback) {
		// Fades this scene's own widget in over 0.6 s, then calls the callback.
		UTweenable heroNode = gameObject.GetComponent<UTweenable>();
		tween.runAction(heroNode, UTweenAction.FadeToWidget(SHOW_UP_SCENE_DURATION, 1)
			.then(UTweenAction.CallFunc(callback)));
	}

	void launchAnimations () {
		// The coins text removal, the coin flight and the star flight all start in the same frame.
		heroRobert.removeCoinsTextWithAnimation(FADE_IN_COINS_TEXT_DURATION);
		launchCoinsFlyAnimation();
		// The gift check runs after the star reaches the stars icon.
		StartCoroutine(launchStarAnimation(prepareSceneAndLaunchGiftAnimationIfItsTime));
	}

	void launchCoinsFlyAnimation () {
		Sources.Economics.Coins.UI.CoinsFlyAnimation.Params coinsFlyParams = new Sources.Economics.Coins.UI.CoinsFlyAnimation.Params();
		coinsFlyParams.depth = winParams.animationDepth + 1;
		coinsFlyParams.startSize = COINS_INITIAL_SIZE;
		// Coins shrink from roughly level-coin size to the height of the coin icon.
		coinsFlyParams.endSize = (int)coinsGUISprite.height;
		// The coin curve peaks left of the star by 0.7 star widths, mirroring the star curve that
		// peaks to the right.
		coinsFlyParams.maxPos = new Vector2(starPosInAnimationZone.x - 0.7f * starSize.x, starPosInAnimationZone.y);

		coinsFlyAnimation.init(coinsFlyParams);
		coinsFlyAnimation.signalOnPartOfCoinsFinishedFlying.AddListener(onPartOfCoinsFinishedFlying);
		coinsFlyAnimation.fly();
	}

	void onPartOfCoinsFinishedFlying(int progressPercents) {
		// Each progress report credits two chunks, 0.01 s apart.
		StartCoroutine(addCoins(progressPercents));
	}

	void addCoinsOneTime (bool isLastCoin) {
		int coinsToAdd = scoreToAddOneTime;
		if (isLastCoin) {
			coinsToAdd = scoreToAddDuringAnimation;
		}
		else {
			// Non-final chunks lower the remaining total; the final chunk adds what is left.
			scoreToAddDuringAnimation = scoreToAddDuringAnimation - scoreToAddOneTime;
		}
		coinsQuantity.addCount(coinsToAdd);

		if (isLastCoin) {
			// Only the final chunk starts the closing sequence.
			StartCoroutine(onLastCoinAdded());
		}
	}

	IEnumerator onLastCoinAdded() {
		float finalPause = PAUSE_BEFORE_OPEN_CHOOSE_LEVEL_SCENE;
		// With a gift playing, the wait grows from 0.55 s to 0.55 + 1.28 s plus the bar's gift
		// duration.
		if (isEventBarShown == true && isGrowUpEventGiftTime == true) {
			finalPause += pauseAfterGiftAnimation;
		}
		yield return new WaitForSeconds(finalPause);
		coinsQuantity.disableAnimationMode();
		starsQuantity.disableAnimationMode();
		// After this, further progress reports no longer credit coins.
		coinsFlyAnimation.signalOnPartOfCoinsFinishedFlying.RemoveListener(onPartOfCoinsFinishedFlying);
		signalAnimationEnd.Invoke();
	}

	IEnumerator addCoins(int progressPercents) {
		yield return new WaitForSeconds(PAUSE_BETWEEN_ADD_SCORE);
		addCoinsOneTime(false);
		yield return new WaitForSeconds(PAUSE_BETWEEN_ADD_SCORE);
		// The first chunk of each report is never final; only the second, at 100% progress, is.
		bool isLastCoin = progressPercents >= 100;
		addCoinsOneTime(isLastCoin);
	}

	IEnumerator launchStarAnimation (CallbackVoid callback) {
		Vector2 initialPos = starPosInAnimationZone;
		Vector2 maxPos = initialPos;
		// The curve's peak sits right of and below the star, e.g. a 100 by 100 star at the origin
		// peaks at (70, -10).
		float indentX = 0.7f * starSize.x;
		maxPos.x += indentX;
		float indentY = 0.1f * starSize.y;
		maxPos.y -= indentY;
		UIWidget starWidget = star.GetComponent<UIWidget>();
		// Reparenting into animationZone puts the star in the animation layer's depth order, and
		// the NGUI calls make the widget find its new panel.
		starWidget.transform.SetParent(animationZone.transform);
		starWidget.ParentHasChanged();
		NGUITools.MarkParentAsChanged(star.gameObject);
		starWidget.depth = winParams.animationDepth + 2;

		// E.g. a stars icon 60 wide gives an end size of 39, truncated from 39.6, and a scale of
		// 39 divided by the star width.
		int endSize = (int)(starsGUISprite.width * 0.66f);
		Vector2 finishPos = animationZone.transform.InverseTransformPoint(starsGUISprite.transform.position);
		// Moves the target left of the icon centre by half its width minus 0.46 of the end size,
		// e.g. 30 - 17.94 = 12.06.
		finishPos.x -= 0.5f * starsGUISprite.width  - 0.46f * endSize;
		float scaleTo = ((float) endSize) / ((float) starWidget.width);

		UTweenable starNode = star.GetComponent<UTweenable>();
		
		// Trail sprites are 7% of the star width and start at the star's bottom edge.
		int initialStarsSize = (int) (0.07f * starWidget.width);
		Vector2 initialStarsPos = animationZone.transform.InverseTransformPoint(star.transform.position);
		initialStarsPos.y -= 0.5f * starWidget.height;
		StartCoroutine(showStarWay(initialStarsPos, maxPos, finishPos, initialStarsSize, initialStarsSize));
		
		// Rotation, scaling and the Bezier move all last 1 s; only the move chain removes the star
		// and then calls the callback.
		tween.runAction(starNode, UTweenAction.RotateBy(ANIMATION_DURATION, 360));
		tween.runAction(starNode, UTweenAction.ScaleTo(ANIMATION_DURATION, scaleTo));
		tween.runAction(starNode, UTweenAction.MoveToBezier(ANIMATION_DURATION, maxPos, finishPos)
			.then(UTweenAction.RemoveFromParent())
			.then(UTweenAction.CallFunc(callback)));

		// The star counter rises once that same 1 s has passed.
		yield return new WaitForSeconds(ANIMATION_DURATION);
		starsQuantity.addCount(1);
	}

	IEnumerator showStarWay (Vector2 initialPos, Vector2 maxPos, Vector2 endPos, int width, int height) {
		int starsDepth = winParams.animationDepth + 2;
        QuadraticBezierCurve curve = new QuadraticBezierCurve(maxPos);
        // t steps by 0.05, and the tolerance still admits t near 1 despite float drift, giving
        // about 21 trail sprites 0.04 s apart.
        for (float t = 0f; t < 1f || System.Math.Abs(t - 1f) < 0.01f; t += STARS_WAY_PRECISION) {
        	yield return new WaitForSeconds(PAUSE_BETWEEN_STARS);
			BasicAnimation.TableObject starsObj = AnimationUtils.createAnimationObjectOptimized(starsClip, animationZone.gameObject, prefabTableSprite, starsDepth);
			AnimationUtils.playAnimation(starsObj.sprite, curve.getNextPoint(initialPos, endPos, t), width, height, true);
			// Sprites past 70% of the path only fade out; earlier ones grow to 2.5x and then fade,
			// each phase taking 0.5 s.
			if (t > 0.7) {
				tween.runAction(starsObj.node, UTweenAction.FadeToWidget(0.5f, 0).then(UTweenAction.RemoveFromParent()));
			}
			else {
				tween.runAction(starsObj.node, UTweenAction.ScaleTo(0.5f, 2.5f).then(UTweenAction.FadeToWidget(0.5f, 0)).then(UTweenAction.RemoveFromParent()));
            }
        }
	}


/////	ANALYTICS
	void logSceneNextLevelEvent() {
		// Logs the continue step for levels 2 to 7; level 7 also logs two steps marked as skipped.
		if (winParams.levelId == 2)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_EndLevelPopUp_Continue);
		}
		else if (winParams.levelId == 3)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_EndLevelPopUp_Continue);
		}
		else if (winParams.levelId == 4)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level4_EndLevelPopUp_Continue);
		}
		else if (winParams.levelId == 5)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level5_EndLevelPopUp_Continue);
		}
		else if (winParams.levelId == 6)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level6_EndLevelPopUp_Continue);
		}
		else if (winParams.levelId == 7)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level7_EndLevelPopUp_Continue);
            FirstSession.logFirstSessionStep(FirstSessionEvent.SkippedStep71);
            FirstSession.logFirstSessionStep(FirstSessionEvent.SkippedStep72);
		}
	}

	void logSceneOpenEvent() {
		// The popup-open step is logged only for levels 2 and 3.
		if (winParams.levelId == 2)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level2_EndLevelPopUp);
		}
		else if (winParams.levelId == 3)  {
			FirstSession.logFirstSessionStep(FirstSessionEvent.Level3_EndLevelPopUp);
		}
	}

}
