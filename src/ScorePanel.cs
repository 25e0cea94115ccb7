/*
 * Runs the in-level top panel. init binds it to a game status and a level, writes the level id and
 * wires the moves, score and aims to the status signals so they redraw on each change. At level
 * end, fadeInLeftPanels fades the score wrap, moves holder and booster panel to zero. When the
 * booster fade finishes, the character with the strongbox is activated and sized against the left
 * screen edge, and the moves panel is reparented under it. The moves panel fades back in once the
 * character signals that coins start to appear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScorePanel : MonoBehaviour {

	[SerializeField] public CandyLabel labelLevelId;
	[SerializeField] public CandyLabel labelMoves;
	[SerializeField] public ScoreAims aims;
	[SerializeField] public Transform plus5;
	[SerializeField] public CandyLabel labelScore;
	[SerializeField] public UI2DSprite coinsSprite;

	[SerializeField] public UI2DSprite coinsBackgroundSprite;


	[SerializeField] public BoosterPanel boosterPanel;

	[SerializeField] public UI2DSprite scorePanelWrap;
	[SerializeField] public GameObject movesPanelHolder;
	[SerializeField] public GameObject movesPanel;
	[SerializeField] public UI2DSprite movesSprite;

	/// <summary>
	/// When true, the moves panel fades out after a short delay as soon as the moves reach zero.
	/// </summary>
	public bool canHideMovesPanel;

	GameStatus game_status;
	LevelInfo level_info;

	[SerializeField] public RobertWithStrongbox heroRobertWithStrongbox;
	[SerializeField] public GameObject basicAnimation;

	/// <summary>
	/// Screen width in UI units for a fixed 620-unit height, read from the current screen; e.g.
	/// 1920x1080 gives about 1102.
	/// </summary>
	float screenWidth
	{
		get { return 620f / Screen.height * Screen.width; }
	}

	UTweenManager _tween;
	/// <summary>
	/// Created on first use by adding a UTweenManager to this object if it has none.
	/// </summary>
	UTweenManager tween
	{
		get
		{
			if (_tween == null)
			{
				_tween = gameObject.AddMissingComponent<UTweenManager>();
			}
			return _tween;
		}
	}

	/// <summary>
	/// The update methods read the status and level stored here, so init must run before they do.
	/// It also hides the +5 marker.
	/// </summary>
	public void init(GameStatus newGameStatus, LevelInfo newLevelInfo)
	{
		plus5.gameObject.SetActive(false);

		this.game_status = newGameStatus;
		this.level_info = newLevelInfo;

		initDesign();
	}

	private void initDesign()
	{
		labelLevelId.text = "-" + level_info.levelId + "-";

		initMoves();
		initScore();
        initAims();
	}

	private void updateMoves()
    {
		int moves = game_status.moves;
        labelMoves.text = moves.ToString();

		hideMovesPanel(moves);
    }

	/// <summary>
	/// Fades the moves panel to zero opacity 0.8 s later, but only at zero moves and when allowed.
	/// Any other count leaves the panel as it is.
	/// </summary>
	public void hideMovesPanel(int moves)
    {
        if (moves == 0 && canHideMovesPanel)
        {

			StartCoroutine(fadeInMovesPanel(0.8f));
        }
    }

	private IEnumerator fadeInMovesPanel(float delay)
    {
		yield return new WaitForSeconds(delay);

		UTweenable node = movesPanel.GetComponent<UTweenable>();
		changePanelOpacity(node, 0.2f, 0f);
    }

	private void updateScore()
	{
		setCoinsText(LevelManager.formatScore(game_status.score));
	}

	/// <summary>
	/// Draws the current value once, then redraws it on each moves change.
	/// </summary>
	private void initMoves()
	{
		updateMoves();
		game_status.signalMovesChanged.AddListener(updateMoves);
	}

	/// <summary>
	/// Draws the current score once, then redraws it on each score change.
	/// </summary>
	private void initScore()
	{
		updateScore();
		game_status.signalScoreChanged.AddListener(updateScore);
	}

	/// <summary>
	/// Switches to the level-end view: hides the lower parts of the aims and turns on the score
	/// label and the coin sprites.
	/// </summary>
	public void showLevelEndCoins()
    {
		aims.hideAimsDownParts();

		labelScore.gameObject.SetActive(true);
		coinsSprite.gameObject.SetActive(true);
		coinsBackgroundSprite.gameObject.SetActive(true);
	}

	/// <summary>
	/// All three fades start together, each lasting 0.2 s. Only the booster panel's fade carries
	/// the follow-up, so the character setup starts when that fade ends.
	/// </summary>
	public void fadeInLeftPanels(CallbackVoid callback)
	{
		UTweenable leftPanel = scorePanelWrap.GetComponent<UTweenable>();
		changePanelOpacity(leftPanel, 0.2f, 0f);

		UTweenable movesHolderPanel = movesPanelHolder.GetComponent<UTweenable>();
		changePanelOpacity(movesHolderPanel, 0.2f, 0f);

		UTweenable boosterPanelComponent = boosterPanel.GetComponent<UTweenable>();
		changePanelOpacity(boosterPanelComponent, 0.2f, 0f, () => onFadeInLeftPanelsEnd(callback));
	}

	/// <summary>
	/// The fade is always followed by a call step, which does nothing when no callback is given.
	/// </summary>
	private void changePanelOpacity(UTweenable node, float duration, float opacity, CallbackVoid callback = null)
	{
		
		tween.runAction(node, 
						UTweenAction.FadeToWidget(duration, opacity).then(
						UTweenAction.CallFunc(() => 
						{
							if (callback != null)
                            {
								callback();
							}
						})));
	}

	private void changeMovesPanelSize(int width, int height)
	{
		UIWidget widget = movesPanel.GetComponent<UIWidget>();
		widget.width = width;
		widget.height = height;

		movesSprite.width = width;
		movesSprite.height = height;
	}

	/// <summary>
	/// Places the moves panel 30 units left and half the widget's height plus 12 below, then
	/// reparents it under the character while keeping those local coordinates.
	/// </summary>
	private void placeMovesPanel(UIWidget heroWidget)
    {
		float y = -0.5f * heroWidget.height - 12;

		Vector2 pos = new Vector2(-30, y);
		Transform transf = changeObjectPos(movesPanel, pos);

		transf.SetParent(heroRobertWithStrongbox.transform, false); 

		// Вызываем апдейт, чтобы не шатался (не был виден) при первом запуске
		UIWidget widget = movesPanel.GetComponent<UIWidget>();
		// The panel starts invisible, so the later fade to full opacity is what reveals it.
		widget.alpha = 0;
		widget.ParentHasChanged();

		NGUITools.MarkParentAsChanged(movesPanel);
	}

	private Transform changeObjectPos(GameObject obj, Vector2 pos)
    {
		Transform transf = obj.transform;

		Vector3 vect = transf.localPosition;
		vect.x = pos.x;
		vect.y = pos.y;

		transf.localPosition = vect;

		return transf;
	}

	private void onFadeInLeftPanelsEnd(CallbackVoid callback)
	{
		// Как только исчезли все левые панельки
		// Начинаем подгонять размер и место Роберта с копилкой
		initRobertWithStrongbox(callback);
	}

	/// <summary>
	/// Example on a 1920x1080 screen, about 1102 units wide: for a character 400 wide with a
	/// distance of 300, the desired width is 360 and the scale 0.9. The character shrinks and x
	/// becomes -1.8, then adding 0.5*(300-1102) gives an x of about -402.9.
	/// </summary>
	private void adjustRobertWithStrongbox()
	{
		// Подгоняем по размеру Роберта с копилкой на панели над полем
		UIWidget robertWidget = heroRobertWithStrongbox.GetComponent<UIWidget>();

		float robertWidth = robertWidget.width;
		float distance = findPixelDistanceBetweenObjectAndLeftScreenSide(basicAnimation);

		float x = 0.1f * robertWidth; // Дополнительный отступ

		if (robertWidth > distance)
		{
			// Робец шире, чем расстояние от левого края до Гренни
			// Его нужно уменьшить, чтобы вместилось

			float desired_width = 1.2f * distance;
			// The scale is 1 or more when the distance lies between width/1.2 and width. In that
			// case the character keeps its size and only the moves panel is narrowed.
			float scale = desired_width / robertWidget.width;

			if (scale < 1) // Такой вариант больше предпочтителен
			{
				UTweenable tweenbleRobert = heroRobertWithStrongbox.GetComponent<UTweenable>();
				tween.runAction(tweenbleRobert, UTweenAction.ScaleTo(0.0f, scale));

				// Перемещаем чуть влево
				x = (-0.005f) * desired_width;
			}
			else
			{
				// Вариант запасной: 
				// Если его попытались слишком скукожить, то
				// Позиционируем его в середину между краем экрана и расстоянием до Гренни
				x = 0;
			}
			
			changeMovesPanelSize(165, 42);
		}
		else
        {
			changeMovesPanelSize(204, 42);
		}

		// Половина его видимой части. 
		// То есть то, как далеко он будет уходить за экран
		float robertScreenUnity = 0.5f * (distance - screenWidth);

		// Смешение дополнительное
		x += robertScreenUnity;

		Vector2 newPos = new Vector2(x, 0);

		placeMovesPanel(robertWidget);
		changeObjectPos(heroRobertWithStrongbox.gameObject, newPos);
	}

	/// <summary>
	/// The caller's callback is not run here. It is handed to startLookDown, so the caller
	/// continues when that animation calls it.
	/// </summary>
	private void initRobertWithStrongbox(CallbackVoid callback)
	{
		heroRobertWithStrongbox.gameObject.SetActive(true);

		adjustRobertWithStrongbox();

		// Начало взгляда на персонажа
		heroRobertWithStrongbox.startLookDown(callback);

		// Начало показа янимации
		heroRobertWithStrongbox.signalOnCoinsStartedtoCreate.AddListener(showMovesPanel);
	}

    /// <summary>
    /// For a screen about 1102 wide, an object 200 wide at x = 0 gives (1102-200)/2 = 451.
    /// </summary>
    private float findPixelDistanceBetweenObjectAndLeftScreenSide(GameObject obj)
    {
        // Половина экрана минус ширина объекта - дает 4 чуть отступа слева,
        // Дальше прибавляем х - положение
        UIWidget heroWidget = obj.GetComponent<UIWidget>();

        float x = obj.transform.localPosition.x;
        float y = 0.5f * (screenWidth - heroWidget.width) + x;

        return y;
    }

    private void showMovesPanel()
    {
		fadeOutMovesPanel();
	}

	/// <summary>
	/// Fades the moves panel up to full opacity over 0.5 s.
	/// </summary>
	private void fadeOutMovesPanel()
    {
		UTweenable node = movesPanel.GetComponent<UTweenable>();
		changePanelOpacity(node, 0.5f, 1f);
	}

	private void initAims()
	{
		aims.init(game_status, level_info, this);
	}

	public void disableBoosters()
	{
		boosterPanel.disableBoosters();
	}

	public void enableBoosters()
	{
		boosterPanel.enableBoosters();
	}

	public void addAdditionalMovesLabel()
    {
		plus5.gameObject.SetActive(true);
    }

	/// <summary>
	/// The score text is shown on the character object, not on labelScore.
	/// </summary>
	public void setCoinsText(string coinsText)
	{
		heroRobertWithStrongbox.setCoinsText(coinsText);
	}
}
