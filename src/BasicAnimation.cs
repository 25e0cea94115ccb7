using System.Collections.Generic;
using UnityEngine;

using Boards;
using System;
using System.Linq;


public class BasicAnimation : AnimationInterface
{

	readonly Dictionary<Point, FruitCell> fruit_cells = new Dictionary<Point, FruitCell>();
	private static int NextHintTag = 1;

	private const int MAX_CELLS = 9;

	[UnityEngine.HeaderAttribute("Config")]
    public UTweenManager tween;

    public UIWidget underZone;
    public UIWidget fruitZone;
    public UIWidget scoreZone;
	public UIWidget tableWrap;
    public TableRenderer tableRenderer;
    public UIWidget tableRendererWidget;
    public GameObject prefabTableSprite;

    public StateRouter stateRouter = new StateRouter();

	public GameStatus game_status;


	TasksQueue task_queue;

    [System.NonSerialized]
	public Table table_info;
    [System.NonSerialized]
    public LevelInfo level_info;

    Table.Vector2Modifier direction_modifier;
    public Table.Vector2Modifier direction_rotateAnchorPoint;

    public UIPanel fruitPanel,scorePanel;

    public UIWidget movesLabel;

	public AimPanelProtocol aimPanel;


	bool animation_running = false;

    Size content_size;

	[System.NonSerialized]
	public int cell_size;
	[System.NonSerialized]
	public int real_width;
	[System.NonSerialized]
	public int fruit_width;

	[System.NonSerialized]
	public float textures_scale = 1.0f;
	[System.NonSerialized]
	public float fruits_scale = 1.0f;



	readonly List<int> releasedTableSprites = new List<int>();
	readonly Dictionary<int,TableSprite> tableSpritesStorage = new Dictionary<int, TableSprite>();
	readonly Dictionary<int, int> tableSpritesBlackList = new Dictionary<int, int>();

    TableSprite click_point;
    TableSprite hint_arrow;

	public Algorithm algorithm;

	[UnityEngine.HeaderAttribute("Default assets")]
	public ScoreColor ColorDefault;

	public Sprite ClickPoint;
	public Sprite TutorialSwipe;

	public AudioClip soundSwipeHint;
	public AudioClip soundTableHide;

    int  hint_tag = 0;
	GameMove hint_info = null;

	[System.NonSerialized]
	public int debug_info_levelId;

	//Extenstions Config
	public List<FruitSound> soundsDetonation = new List<FruitSound>();
	public List<FruitSound> soundsCreation = new List<FruitSound>();
	public List<FruitAnimation> animationsDetonation = new List<FruitAnimation>();

    //Extensions
    private readonly List<BasicAnimationExtension> extensions = new List<BasicAnimationExtension>();
	private readonly List<FruitSpriteCreator> fruitSpriteCreators = new List<FruitSpriteCreator>();
	private readonly List<LayerTextureCreator> layerTextureCreators = new List<LayerTextureCreator>();
	private readonly List<MultiLayerTextureCreator> multiLayerTextureCreators = new List<MultiLayerTextureCreator>();
    private readonly List<GetFruitColor> fruitColors = new List<GetFruitColor>();

    //Instantinated extensions
    private readonly Dictionary<string, GameObject> activeExtensions = new Dictionary<string, GameObject>();

    //Extension helpers methods
    public T getExtensionPrefab<T>(string extensionName) where T:class
	{
		//Создается прототип расширения
		if (!activeExtensions.ContainsKey(extensionName))
		{
			var prefab = GlobalIconStorage.Instance.extensions.getExtensionPrefabObject(extensionName);

			GameObject child = null;

			if (prefab != null)
			{
				child = NGUITools.AddChild(gameObject, prefab);
			}

			activeExtensions[extensionName] = child;
		}

		//Берется правильный компонент
		GameObject go = activeExtensions[extensionName];

		if (go != null)
		{
			return go.GetComponent<T>();
		}

		return null;
	}


	#region Sprites storage


	public TableSprite getTableSprite(int id)
    {
        if(!tableSpritesStorage.ContainsKey(id))
        {
            Debug.LogWarning("No table sprite with ID=" + id);
            return null;
        }
        return tableSpritesStorage[id];
    }

    public TableSprite getTableSpriteByPoint(Point p)
    {
        var cell = algorithm.table.getCell(p);
        if(cell != null && cell.fruit != null)
            return getTableSprite(cell.fruit.ID);
        else
            return null;
    }

    public void setTableSprite(int id,TableSprite texture)
    {
        if(tableSpritesBlackList.ContainsKey(id))
        {
            Debug.LogError("Setting sprite in BlackList ID="+id);
        }
        if(tableSpritesStorage.ContainsKey(id))
        {
            Debug.LogWarning("Table sprtie exists with ID=" +id);
        }
        if(texture == null)
        {
            Debug.LogError("Adding null texture ID=" + id);
            return;
        }
        tableSpritesStorage[id] = texture;
    }

    public void releaseTableSprite(int id)
    {
        releasedTableSprites.Add(id);
        if(!tableSpritesStorage.ContainsKey(id))
        {
            Debug.LogWarning("Releasing missing sprite ID=" + id);
            tableSpritesBlackList[id] = 1;
        }
    }

    void removeReleasedTableSprites()
    {
        foreach(int id in releasedTableSprites)
        {
            if (tableSpritesStorage.ContainsKey(id))
            {
                tableSpritesStorage.Remove(id);
            }
        }
        releasedTableSprites.Clear();

        Debug.Log("TableSpritesCache=" + tableSpritesStorage.Count);
    }

    #endregion

    public class ZOrder {
        public const int BottomLayer = 200;
        public const int FruitLayerBelow = 250;
		public const int FruitLayer = 300;
		public const int TopLayer = 400;
        public const int FlyLayer= 500;

        public const int BelowEffectsLayer = 540;

        public const int EffectsLayer = 550;
		public const int ScoreLayer = 600;
		public const int TextLayer = 650;
    }



    public override void setAnimationEndCallback(CallbackVoid callback)
	{
		task_queue.animation_end_callback = () => {

			//обрабатываем вщзвращение стэйтов в дефолтное состояние
			animation_running = false;

			clearTemporary();

			//и начинам обработку
			callback ();
		};
	}

	void clearTemporary()
	{
        removeReleasedTableSprites();
	}

	public override void setGameStatus(GameStatus status)
	{
		game_status = status;
	}

    public override void setContentSize(Size size)
    {
        content_size = size;
    }


	public override void init()
	{
		int width = table_info.width;
		int height = table_info.height;

		Size real_size = table_info.direction_widthHeight(width,height);

		//определяем размер флишки (всего 9 клеток), от этого размера будут делиться все грани и тд
		cell_size = Math.Min(content_size.width / 9, content_size.height/9);



		//Размер текстур фишек и фишек
		real_width = cell_size;

        textures_scale = 1.0f;
        fruits_scale = textures_scale*0.95f;
        fruit_width = (int)(real_width * fruits_scale);

		content_size = new Size(cell_size * real_size.width, cell_size * real_size.height);
		
		tableRenderer.createNormalTable(table_info, cell_size, true);

		//Настравиаем игровое поле.
		fruitZone.width = content_size.width;
		fruitZone.height = content_size.height;
        Vector3 pos = fruitZone.transform.localPosition;
        pos.x = -content_size.width * 0.5f;
        pos.y = -content_size.height * 0.5f;
		fruitZone.transform.localPosition = pos;

		scoreZone.width = fruitZone.width;
		scoreZone.height = fruitZone.height;
		scoreZone.transform.localPosition = pos;

		underZone.width = fruitZone.width;
		underZone.height = fruitZone.height;
		underZone.transform.localPosition = pos;

		tableRendererWidget.width = content_size.width;
		tableRendererWidget.height = content_size.height;
		tableRendererWidget.transform.localPosition = pos;

		fruitPanel.SetRect(0, 0, content_size.width, content_size.height);

		for (int i = 0; i < width; ++i)
		{
			for (int j = 0; j < height; ++j)
			{
				Point p = new Point(i,j);
				var cell = table_info.getCell2(i,j);
				fruit_cells [p] = createFruitCellByDefinition(cell, p);
			}
		}


		var click_point_sprite = new FeatureSprite(ClickPoint);

		click_point = createSpriteOptimised(click_point_sprite,DrawZone.FruitZone, ZOrder.TopLayer);
		placeTextureOnTable(click_point, new Vector2(0, 0));
		click_point.gameObject.SetActive(false);
    }

	LayerTexture createLayerTexture(int layer_id, int layers, Point p)
	{
		foreach (var creator in layerTextureCreators)
		{
			var layerTextureTemplate = creator(p,layer_id, layers, true);
			if (layerTextureTemplate != null)
			{
				return layerTextureTemplate;
			}
		}
		return null;
	}

	LayerTexture createMultiLayerLayerTexture(int layer_id, MultiLayer layer, Point p)
	{
		foreach (var creator in multiLayerTextureCreators)
		{
			var layerTextureTemplate = creator(p,layer_id, layer);
			if (layerTextureTemplate != null)
			{
				return layerTextureTemplate;
			}
		}
		return null;
	}

	FruitCell createFruitCellByDefinition(Cell cell, Point p)
	{
		FruitCell fruitCell = new FruitCell();
		if (cell.fruit != null)
		{
			createFruit(cell.fruit, p, DrawZone.Default);
		}

		foreach (var pair in cell.activeLayers)
		{
			int id = pair.Key;
			int layers = pair.Value;

            fruitCell.layerTextures[id] = createLayerTexture(id, layers,p);
		}
        //Если есть многослойные слои - то их тоже создаем
        foreach (KeyValuePair<int, MultiLayer> pair in cell.activeMultiLayers)
        {
            int id = pair.Key;
            MultiLayer layer = pair.Value;

            fruitCell.layerTextures[id] = createMultiLayerLayerTexture(id, layer, p);



        }
		return fruitCell;
	}

    public Vector2 pointToPoint(Vector2 p)
    {
        p = direction_modifier(p);
        return new Vector2(cell_size * (p.x + 0.5f), cell_size * (p.y + 0.5f));
    }

	public TableSprite createFruitTexture(FeatureSprite featureSprite, Point p, Fruit fruit, int zindex, DrawZone zone)
	{
		if (zone == DrawZone.Default)
		{
			zone = DrawZone.FruitZone;
		}

		var texture = createSpriteOptimised (featureSprite,zone, zindex);
		texture.fruit = fruit;
		texture.node.gameObject.name += "_"+fruit.ID;
		setTableSprite (fruit.ID, texture);
		placeTextureOnTableExtended (texture, fruit_width, p);
		return texture;
	}


    public TableSprite createFruit(Fruit fruit, Point p,DrawZone zone)
    {
        foreach(var creator in fruitSpriteCreators)
        {
            var sprite = creator(fruit,p,zone);
			if (sprite != null)
            {
                return sprite;
            }
        }
        return null;
    }

	public delegate FeatureSprite GetSprite(int layers);

	public LayerTexture createEmptyTemplate(GetSprite get_sprite, DrawZone zone, int order)
	{
		return new LayerTexture(null,0){ order = order, zone = zone, spriteFunction = get_sprite}		 
;
	} 

	public TableSprite createSpriteByTemplate(LayerTexture tempalte, int layers)
	{
		var sprite = tempalte.spriteFunction(layers);
		var texture = createSpriteOptimised(sprite, tempalte.zone, tempalte.order);
		return texture;
	}


    public void placeTextureOnTable(TableSprite texture, Vector2 p)
    {
        placeTextureOnTableExtended(texture, real_width, p);
    }

    public void placeTextureOnTableExtended(TableSprite texture,int width,Vector2 p)
    {
        texture.width = width;
        texture.height = width;
		texture.name += "_(" + p.x + "," + p.y + ")";

        Vector2 point = pointToPoint(p);
		texture.node.setPosition(point);
    }


	UIWidget getZone(DrawZone zone)
	{
		switch (zone)
		{
			case DrawZone.FruitZone:
				return fruitZone;

			case DrawZone.ScoreZone:
				return scoreZone;

            case DrawZone.UnderZone:
                return underZone;
		}

		return fruitZone;
	}

	public TableSprite createSpriteOptimised(FeatureSprite spriteName, DrawZone zone, int zindex)
    {
        if (spriteName == null)
        {
            return null;
        }

		var parent = getZone(zone);

        var node = NGUITools.AddChild(parent.gameObject, prefabTableSprite);
        var view = node.GetComponent<TableSprite>();

        view.spriteName = spriteName;
		view.depth = zindex;

		return view;
    }

	public class TableObject
	{
		public UTweenable node;
		public TableSprite sprite;

		public TableObject(UTweenable node, TableSprite sprite)
		{
			this.node = node;
			this.sprite = sprite;
		}

	}


    public TableObject createTableObjectOptimised(FeatureSprite spriteName, DrawZone zone, int zindex)
    {
        if (spriteName == null)
        {
            return null;
        }

        var parent = getZone(zone);

        var node = NGUITools.AddChild(parent.gameObject, prefabTableSprite);
        var view = node.GetComponent<TableSprite>();

		var tweenable = node.GetComponent<UTweenable>();

        view.spriteName = spriteName;
        view.depth = zindex;

		return new TableObject(tweenable, view);
    }


    public override void setTable(Table table, LevelInfo level)
    {
        table_info = table;
        level_info = level;

        task_queue = new TasksQueue(tween);
		task_queue.onStateChangeStart = stateRouter.route;

		direction_modifier = table.direction_modifier;
		direction_rotateAnchorPoint = table.direction_rotateAnchorPoint;
    }

	public override void startAnimation()
	{
        //очищаем подсветку тэйгов во время старта анимации
        hint_tag = 0;

		animation_running = true;
		task_queue.startTasks();
	}



    public void showHint(bool express)
    {

        if(hint_info == null) {
            return;
        }

        int hintTag = NextHintTag++;
        var HINT_WAIT = express ? 0.1f : 6.0f;
        var HINT_REPEAT = express ? 2 : 4;
        hint_tag = hintTag;

        CallbackVoid show = null;
        show = () =>
        {
            if(hint_tag == hintTag && !animation_running)
            {
                _doShowHint(express);
                tween.delayTime(HINT_REPEAT, show);
            }

        };

        tween.delayTime(HINT_WAIT, show);

        if (hint_info.showArrow)
        {
            addMoveHintArrow(hint_info);
        }
    }


	public Vector2 getTableCenterPoint()
    {
        Size real_size = table_info.direction_widthHeight(table_info.width, table_info.height);
        Vector2 point = new Vector2((real_size.width-1) * 0.5f, (real_size.height-1) * 0.5f);
		return point;
    }

    public override void showHint()
    {
        showHint(false);
    }

	public override void setHintInfo(GameMove info)
    {
        hint_info = info;
        hint_tag = 0;
    }



    public override Point getTouchPoint(Vector2 vec)
    {
        int x = Mathf.FloorToInt(vec.x / cell_size);
        int y = Mathf.FloorToInt(vec.y / cell_size);

        Vector2 p = table_info.direction_backModifier(new Vector2(x, y));

        return new Point(p);
    }

    public override void setClickPoint(PointPtr point)
    {

        if (click_point != null)
        {
            if (point != null)
            {
                Point p = point;
                click_point.node.setPosition(pointToPoint(p));
                click_point.gameObject.SetActive(true);
            }
            else
            {
                click_point.gameObject.SetActive(false);
            }
        }
    }


    public void removeHintArrow()
    {
        if (hint_arrow != null)
        {
            var renderer = hint_arrow.getSpriteRenderer();
            NGUITools.Destroy(renderer);
            hint_arrow = null;
        }
    }

    public FruitCell getFruitCell(Point p)
    {
		if (!fruit_cells.ContainsKey(p))
		{
			fruit_cells[p] = new FruitCell();
		}
		return fruit_cells[p];
    }

    void addMoveHintArrow(GameMove move)
    {
        removeHintArrow();

        Vector2 point = new Vector2((move.swipe.x + move.to.x) * 0.5f, (move.swipe.y + move.to.y) * 0.5f);

		var feature = new FeatureSprite(TutorialSwipe);

        var texture = createSpriteOptimised(feature,DrawZone.FruitZone, ZOrder.TextLayer);
        if (Mathf.Abs(move.to.y - move.swipe.y) > 0)
        {
            texture.node.setRotation(90.0f + table_info.direction_rotationAngle);
        }
        else
        {
            texture.node.setRotation(table_info.direction_rotationAngle);
        }
        placeTextureOnTable(texture, point);

        {
            var renderer = texture.getSpriteRenderer();
            renderer.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            texture.width = Mathf.RoundToInt(cell_size * 0.9f);
            texture.height = Mathf.RoundToInt(cell_size * 0.9f);
            renderer.fixedAspect = true;

            hint_arrow = texture;
        }
    }


    void _doShowHint(bool express)
    {

		if (hint_info != null)
		{
			var show_hint = new ShowHint(this,hint_info,!express);
			show_hint.show();
		}


    }

    public Vector2 tablePointToRealWorldSpace(Vector2 point)
    {
        Vector2 worldPoint = pointToPoint(point);
        Vector3 v3 = fruitZone.transform.TransformPoint(new Vector3(worldPoint.x, worldPoint.y, 0.0f));
        return new Vector2(v3.x, v3.y);
    }

    void OnDisable()
	{
		stateRouter.destroy ();

        table_info = null;
        game_status = null;
        level_info = null;
        task_queue = null;
	}



	public override void addStateChange(StateChange state_change)
    {
        task_queue.addStateChange(state_change);
    }




	public override void registerExtensions(List<AnimationExtension> extension)
	{
        foreach(var ext in extension)
        {
            var ext1 = ext as BasicAnimationExtension;
            if(ext1 != null)
            {
                registerExtension(ext1);
            }
        }
	}

    public void registerExtension(BasicAnimationExtension extension)
    {
        extension.setAnimation(this);
        extension.init();
        extension.registerStateListeners(stateRouter);

		Algorithm.appendList(soundsDetonation, extension.getDetonateFruitSounds);
		Algorithm.appendList (animationsDetonation, extension.getDetonateFruitAnimations);
		Algorithm.appendList (soundsCreation, extension.getCreateFruitSounds);
        Algorithm.appendList(fruitSpriteCreators, extension.getFruitCreators);
        Algorithm.appendList(fruitColors, extension.getFruitColors);
		Algorithm.appendList(layerTextureCreators, extension.getLayerTexturesCreators);
		Algorithm.appendList(multiLayerTextureCreators, extension.getMultiLayerTexturesCreators);
        

        extensions.Add(extension);

    }

	public ScoreColor getFruitColor(Fruit fruit)
	{
		if (fruit == null)
		{
			return ColorDefault;
		}
		{
			var target = fruit;
			foreach (var sound in fruitColors)
			{
				var result = sound(target);
				if (result != null)
				{
					return result;
				}
			}
		}
		return ColorDefault;
	}

	public AudioClip getFruitSound(List<FruitSound> list, Fruit fruit)
	{
		AudioClip resultSound = null;

        if (fruit != null)
		{
			foreach (var sound in list)
			{
				resultSound = sound(fruit);
				if (resultSound != null)
				{
					break;
				}
			}
		}
		return resultSound;
	}

#if ENABLE_DRAGON_BONES

	public DragonBonesClipWrap getFruitClip(List<FruitAnimation> list, Fruit fruit)
	{
		DragonBonesClipWrap clip = null;

        if (fruit != null)
		{
			foreach (var fruitAnimation in list)
			{
				clip = fruitAnimation (fruit);
				if (clip != null)
				{
					break;
				}
			}
		}
		return clip;
	}

#endif


	public void placeParticle(Vector2 cell_position, TableSprite node)
	{
		node.node.setPosition(cell_position);
	}

	public TableSprite createForTable(FeatureSprite featureSprite, int zIndex, DrawZone drawZone = DrawZone.FruitZone)
	{
		TableSprite icon = createSpriteOptimised(featureSprite, drawZone, zIndex);

		icon.width = Mathf.RoundToInt(cell_size);
		icon.height = Mathf.RoundToInt(cell_size);

		return icon;
	}


	//animation

	public void fadeInAndDestroyBasicAnimation(CallbackVoid callback)
	{
		SoundManager.playEffect (soundTableHide);
		UTweenable element = gameObject.GetComponent<UTweenable>();
		tween.stopAllActions(element);
		callback();
	}
}
