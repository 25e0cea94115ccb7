/*
 * Builds Unity scene objects from a clone of the loaded SerWorld, either in one call or as a
 * loading-task coroutine that yields when LoadingTimer asks for a pause. Both paths first apply
 * group states and spawn points from completed tasks and then draw groups and objects recursively.
 * They then finish baking, show timers, and set camera borders and the current day. The drawn flag
 * limits this to once until destroyWorld. Groups and objects are also drawn on demand when a
 * lookup or a child needs a parent transform that does not exist yet.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;
using Isometry;

public class WorldRenderer : MonoBehaviour
{
    public SerWorld world;

    [System.NonSerialized]
    public List<BuildingBase> renderedBuildings = new List<BuildingBase>();

    [Header("Tutorial")]
    public GameObject tutorialWithoutOverlay;

    public TasksActionViewer actionViewer;

    public GameObject prefabBuildingTimer;
    public GameObject prefabEditingArrow;
    public UIPanel worldUIRoot;

    public IsoInput input;
    public IsoBacking baker;


    WorldHerosController _heroesController;

    /// <summary>
    /// Created and initialised on first access, for example by initMainHero or by drawing an object
    /// with a click action. destroyHeroes sets it back to null, so the next access builds a fresh
    /// controller.
    /// </summary>
    public WorldHerosController heroesController
    {
        get
        {
            if (_heroesController == null)
            {
                _heroesController = new WorldHerosController(this);
                _heroesController.init();
            }
            return _heroesController;
        }
    }

    int day_id = -1;

    bool drawn = false;

    /// <summary>
    /// Does nothing if already drawn or if no world is loaded. It draws a clone, so transforms and
    /// states written during drawing go to that clone rather than to WorldHolder.Instance.world.
    /// </summary>
    public void drawAllWorld( List<CompletedTask> tasks)
    {
        if (drawn)
        {
            return;
        }

        SerWorld newWorld = WorldHolder.Instance.world;
        if (newWorld != null)
        {
            newWorld = newWorld.clone();
            drawWorld(newWorld, tasks);
            heroesController.initMainHero();
            drawn = true;
        }
    }

    List<CompletedTask> tasksToDrawAsync;

    /// <summary>
    /// The list is kept in a field because the coroutine delegate takes only a progress callback.
    /// Calling this again before the task runs replaces the stored list.
    /// </summary>
    public LoadingTask getDrawAllWorldLoadingTask (List<CompletedTask> tasks)
    {
        tasksToDrawAsync = tasks;
        return new LoadingTaskCoroutineSimple(drawAllWorldAsync,this);
    }


    /// <summary>
    /// Progress ranges 0-5, 5-90 and 90-100 cover cloning, drawing and hero setup. When already
    /// drawn or when no world is loaded, it still reports 100 so the loading sequence can finish.
    /// </summary>
    IEnumerator drawAllWorldAsync(CallbackPercents percents)
    {
        yield return LoadingTimer.getPauseBreak();

        CallbackPercents percentsCloneWorld = LoadingTaskList.createModifiedPercent(percents, 0, 5);
        CallbackPercents percentsDrawWorld = LoadingTaskList.createModifiedPercent(percents, 5, 90);
        CallbackPercents percentsInitHeroes = LoadingTaskList.createModifiedPercent(percents, 90, 100);

       List<CompletedTask> tasks = tasksToDrawAsync;
        if (drawn)
        {
            percents(100);
            yield break;
        }

        SerWorld newWorld = WorldHolder.Instance.world;
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }

        if (newWorld != null)
        {
            newWorld = newWorld.clone();
            percentsCloneWorld(100);

            if (LoadingTimer.isTimeForPause())
            {
                yield return LoadingTimer.getPauseBreak();
            }

            yield return drawWorldAsync(newWorld, tasks, percents);
            percentsDrawWorld(100);
            if (LoadingTimer.isTimeForPause())
            {
                yield return LoadingTimer.getPauseBreak();
            }

            heroesController.initMainHero();
            percentsInitHeroes(100);
            if (LoadingTimer.isTimeForPause())
            {
                yield return LoadingTimer.getPauseBreak();
            }
            drawn = true;
        }
        percents(100);
    }

    /// <summary>
    /// Tears down the scene only when drawn. Resetting day_id to -1 makes the first setDayId after
    /// the next draw apply again. Heroes are destroyed in either case.
    /// </summary>
    public void destroyWorld()
    {
        if (drawn)
        {
            input.followTransform(null);
            Destroy(world.root.groupTransform.gameObject);
            drawn = false;
            world = null;
            day_id = -1;
            baker.Destroy();
            NGUITools.DestroyChildren(worldUIRoot.transform);
        }
        destroyHeroes();
    }

    public void destroyCompletely()
    {
        //destroy objects that we don't destroy in destroyWorld()
        Destroy(input.gameObject);
        Destroy(worldUIRoot.gameObject);
        Destroy(gameObject);
        destroyHeroes();
    }

    void destroyHeroes()
    {
        if (_heroesController != null)
        {
            _heroesController.destroy();
            _heroesController = null;
        }
    }

    /// <summary>
    /// Resetting group_id and object_id makes generated names start again at group_0 and iso_0 for
    /// each draw. A state group gets currentState from worldState only when its id is present;
    /// other groups keep the state they already hold.
    /// </summary>
    private void prepareToDrawWorld(SerWorld newWorld, List<CompletedTask> tasks)
    {
        group_id = 0;
        object_id = 0;
        this.world = newWorld;
        newWorld.worldTransform = transform;
        newWorld.worldRenderer = this;
        newWorld.worldState = WorldHolder.Instance.getWorldState(tasks);
        newWorld.heroSpawningPoints = WorldHolder.Instance.getHeroSpawningPoints(tasks);

        foreach (KeyValuePair<string, SerGroup> entry in newWorld.stateGroups)
        {
            string groupId = entry.Key;
            SerGroup group = entry.Value;

            if (newWorld.worldState.ContainsKey(groupId))
            {
                group.currentState = newWorld.worldState[groupId];
            }
        }

    }

    private void drawTimers(List<CompletedTask> tasks)
    {
        Dictionary<string, TimerInfo> timers = WorldHolder.Instance.getTimerGroups(tasks);
        foreach (KeyValuePair<string, TimerInfo> e in timers)
        {
            showTimer(e.Key, e.Value);
        }
    }

    private void finishWorldDrawing(SerWorld newWorld)
    {
        input.setCameraBorders(newWorld.cameraBorder);
        setDayId(TaskManager.Instance.getCurrentDayId());
    }

    /// <summary>
    /// Order matters: groups need states before drawing decides conditional visibility, and baking
    /// runs after every baked group has been handed to baker.
    /// </summary>
    private void drawWorld(SerWorld newWorld, List<CompletedTask> tasks)
    {
        prepareToDrawWorld(newWorld, tasks);
        drawGroup(newWorld.root);
        bakeWorld();
        drawTimers(tasks);
        finishWorldDrawing(newWorld);
    }

    private IEnumerator drawWorldAsync(SerWorld newWorld, List<CompletedTask> tasks,CallbackPercents percents)
    {
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }

        prepareToDrawWorld(newWorld, tasks);
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }


        yield return drawGroupAsync(newWorld.root,percents);
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }

        bakeWorld();
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }
        drawTimers(tasks);
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }

        finishWorldDrawing(newWorld);
        if (LoadingTimer.isTimeForPause())
        {
            yield return LoadingTimer.getPauseBreak();
        }
    }

    private void bakeWorld()
    {
        baker.finishBaking();
    }

    /// <summary>
    /// Propagates only on change. day_id starts at -1, so the first call always applies. Does
    /// nothing while world is not set.
    /// </summary>
    public void setDayId(int newDayId)
    {
        if (day_id != newDayId && world != null)
        {
            day_id = newDayId;
            world.root.setDayId(day_id);
            input.setDay(day_id);
        }
    }

    public void showTimer(string showAtGroupId,TimerInfo info)
    {
        // Goes through getStateGroup, which also draws the group if needed, so a timer can be
        // shown on a group that had no transform yet.
        SerGroup group = world.worldRenderer.getStateGroup(showAtGroupId);
        if (group != null)
        {
            group.showTimer(info);
        }
    }

    /// <summary>
    /// isBakedDrawn guards so each group's objects are handed to baker only once, even if drawing
    /// reaches the group again.
    /// </summary>
    private void drawBakedGroup(SerGroup group)
    {
        if (group.isBakedDrawn)
        {
            return;
        }
        group.isBakedDrawn = true;

        foreach (SerGroup childGroup in group.childGroups)
        {
            drawBakedGroup(childGroup);
        }

        foreach (SerObject child in group.childObjects)
        {
            baker.bakeIsoObject(child);
        }
    }

    /// <summary>
    /// Returns true only when a new GameObject was made and the group's children still need
    /// drawing. It stops for baked groups and for groups that already have a transform, which are
    /// just made visible. It also stops for conditional groups whose parent state is not in
    /// visibleInStates. A conditional group whose parent state is null is drawn.
    /// </summary>
    private bool drawInternalPartOfGroup(SerGroup group, bool animated )
    {
        if (group.bakeGroup)
        {
            drawBakedGroup(group);
            return false;    //Don't continue drawing;
        }

        if (group.groupTransform != null)
        {
            group.ensureVisible(animated, true);
            return false;
        }

        if (group.isConditionalGroup)
        {
            string currentGroupState = group.parent.currentState;

            if (currentGroupState != null && !group.visibleInStates.ContainsKey(currentGroupState))
            {
                return false;
            }

        }

        // Draws the parent first when its transform is missing, so looking up a deep group also
        // builds its ancestors.
        if (group.parentTransform == null)
        {
            drawGroup(group.parent, animated);
        }
        Transform parent = group.parentTransform;

        GameObject gameObject = new GameObject();

        if (group.statesGroupId != null)
        {
            gameObject.name = group.statesGroupId;
        }
        else
        {
            // Groups without a states id get group_0, group_1 and so on from a counter reset in
            // prepareToDrawWorld.
            gameObject.name = "group_" + (group_id++);
        }

        Transform transform = gameObject.transform;

        transform.position = Vector3.zero;
        transform.parent = parent;
        group.groupTransform = transform;

        return true;
    }

    private void drawGroupChildObjects(SerGroup group )
    {
        foreach (SerObject child in group.childObjects)
        {
            drawObject(child);
        }
    }

    private void finishGroupDrawing(SerGroup group, bool animated)
    {
        group.ensureVisible(animated,false);
    }

    /// <summary>
    /// Child groups are always drawn with animated false; only the requested group passes its flag
    /// to ensureVisible.
    /// </summary>
    public void drawGroup(SerGroup group, bool animated = false)
    {
        bool continueDrawing = drawInternalPartOfGroup(group,animated);
        if (continueDrawing)
        {
            foreach (SerGroup childGroup in group.childGroups)
            {
                drawGroup(childGroup, false);
            }
            drawGroupChildObjects(group);
            finishGroupDrawing(group, animated);
        }
    }

    /// <summary>
    /// Splits this group's progress range evenly among child groups. With 3 children, 100/3 rounds
    /// to ranges 0-33, 33-67 and 67-100. Each child routine is stepped with MoveNext instead of
    /// being yielded, so this loop yields only its own pause breaks while the child runs.
    /// </summary>
    private IEnumerator drawGroupAsync(SerGroup group,CallbackPercents percent, bool animated=false)
    {
        bool continueDrawing = drawInternalPartOfGroup(group, animated);
        if (continueDrawing)
        {
            if (group.childGroups.Count > 0)
            {
                int totalGroups = group.childGroups.Count;
                float percentsPerGroup = 100f / totalGroups;
                for (int i = 0, size = totalGroups; i < size; i++)
                {
                    var percentsGroup = LoadingTaskList.createModifiedPercent(percent, Mathf.RoundToInt(percentsPerGroup * i), Mathf.RoundToInt(percentsPerGroup * (i + 1)));
                    SerGroup ch_g = group.childGroups[i];
                    var childRoutine = drawGroupAsync(ch_g,percentsGroup,false);
                    do
                    {
                        if (LoadingTimer.isTimeForPause())
                        {
                            yield return LoadingTimer.getPauseBreak();
                        }

                    } while (childRoutine.MoveNext());
                }

            }
            else
            {
                // A group with no child groups reports its whole range done at once.
                percent(100);
            }

            drawGroupChildObjects(group);
            finishGroupDrawing(group, animated);
        }
    }

    /// <summary>
    /// Adds MapSpriteStates once per object and links it to the object's sprite animation. It
    /// returns null while the object has no transform.
    /// </summary>
    public MapSpriteStates getStateSwitcher(SerObject obj)
    {
        if (obj.statesSwitcher == null && obj.objectTransform!=null)
        {
            obj.statesSwitcher = NGUITools.AddMissingComponent<MapSpriteStates>(obj.objectTransform.gameObject);
            obj.statesSwitcher.spriteAnimation = obj.spriteAnimationRenderer;
        }

        return obj.statesSwitcher;
    }

    /// <summary>
    /// Skips objects already drawn or baked. An object whose group has no transform draws that
    /// group first, which also assigns the object's parent transform.
    /// </summary>
    private void drawObject(SerObject iso)
    {

        if (iso.objectTransform != null)
        {
            //Already drawed
            return;
        }

        if (iso.bakedNode != null)
        {
            return;
        }

        if (iso.parent.groupTransform == null)
        {
            drawGroup(iso.parent);
        }
        Transform l_parent = iso.parent.groupTransform;

        //Create  GameObject
        GameObject gameObject = new GameObject();
        gameObject.name = "iso_" + (object_id++);
        Transform transform = gameObject.transform;
        transform.parent = l_parent;

        IsoTransform mapEntry = gameObject.gameObject.AddComponent<IsoTransform>();
        
        mapEntry.sortingAnchor = iso.sortingAnchor;
        mapEntry.sortingConstant = iso.sortingConstant;
        mapEntry.colliderScale = iso.colliderScale;
        mapEntry.hasCollider = iso.hasCollider;

        SpriteRenderer renderer = gameObject.AddComponent<SpriteRenderer>();
        renderer.sprite = MapConfig.Instance.mapSprites.getValue(iso.getCurrentSpriteName());

        if (iso.flipX)
        {
            renderer.flipX = true;
        }
        if (iso.flipY)
        {
            renderer.flipY = true;
        }

        mapEntry.sprite = renderer;
        mapEntry.Position = iso.position;
        mapEntry.Size = iso.size;
        if (mapEntry.hasCollider)
        {
            mapEntry.updateCollider();
        }

        iso.objectTransform = mapEntry;


        // Only objects with a click action get a ClickAction and the long-click and touch
        // handlers. Each lambda captures iso, so the handler receives the SerObject and not only
        // the transform.
        if (iso.clickAction != null)
        {
            ClickAction act = gameObject.AddComponent<ClickAction>();

            act.defaultAnimationAction = iso.clickAction.defaultAnimationAction;
            act.customAnimationAction = iso.clickAction.customAnimationAction;
            act.clickSound.ID = iso.clickAction.clickSound;
            act.clickParticleSystem.ID = iso.clickAction.clickParticleSystem;
            act.clickHandler = heroesController.onObjectClick;
            act.myObj = iso;

            mapEntry.clickActionCache = act;

            mapEntry.longClickHandler = (IsoTransform clicked_tr) =>
            {
                return onLongClick(iso, clicked_tr);
            };

            mapEntry.touchStartHandler = (IsoTransform clicked_tr) =>
            {
                return onTouchStart(iso, clicked_tr);
            };

            mapEntry.touchEndHandler = (IsoTransform clicked_tr) =>
            {
                return onTouchEnd(iso, clicked_tr);
            };
        }

        //Sprite animation
        if (iso.spriteAnimation!=null)
        {
            iso.spriteAnimationRenderer = mapEntry.gameObject.AddComponent<MapSpriteAnimation>();
            iso.spriteAnimationRenderer.FPS = iso.spriteAnimation.FPS;
            iso.spriteAnimationRenderer.visibleInStates = iso.spriteAnimation.states;
            iso.spriteAnimationRenderer.sprites = iso.spriteAnimation.getSpritesList();

            // Applies the state at draw time, so the animation is switched off at once when the
            // state is not in its list. setState works before the component's Start because
            // can_run starts true.
            string currentState = iso.getCurrentState();
            if (currentState != null)
            {
                iso.spriteAnimationRenderer.setState(currentState);
            }
        }

        if (iso.building!=null && iso.building.type ==MapBuildingType.GrowUpEventNest)
        {
            BuildingBase.attachBuilding<GrowUpEventNestBuilding>(iso);
        }
    }

    /// <summary>
    /// Shows the change-variation view and returns true only when the object has a change-variation
    /// task.
    /// </summary>
    private bool onLongClick(SerObject obj , IsoTransform tr)
    {
        SerTask task = TaskManager.Instance.getChangeVariationTask(obj);
        if (task != null)
        {
            actionViewer.showChangeVariationForTask(task, () => {  });
            return true;
        }
        return false;
    }

    /// <summary>
    /// The editing arrow appears only for objects with a change-variation task; touch end removes
    /// it for any object and returns false.
    /// </summary>
    private bool onTouchStart(SerObject obj, IsoTransform tr)
    {
        SerTask task = TaskManager.Instance.getChangeVariationTask(obj);
        if (task != null)
        {
            obj.createEditingArrow();
            return true;
        }
        return false;
    }

    private bool onTouchEnd(SerObject obj, IsoTransform tr)
    {
        obj.removeEditingArrow();
        return false;
    }


    /// <summary>
    /// Timers and arrows are children of worldUIRoot, so destroyWorld's DestroyChildren removes
    /// them.
    /// </summary>
    public BuildingTimer createTimer()
    {
        GameObject newTimer = NGUITools.AddChild(worldUIRoot.gameObject, prefabBuildingTimer);
        return newTimer.GetComponent<BuildingTimer>();
    }

    public EditingArrow createEditingArrow()
    {
        GameObject newEditingArrow = NGUITools.AddChild(worldUIRoot.gameObject, prefabEditingArrow);
        return newEditingArrow.GetComponent<EditingArrow>();
    }

    public SerObject getIsoById(string id)
    {
        SerObject result = getIsoInfoById(id);
        return result;
    }



    /// <summary>
    /// Unknown ids give null instead of a KeyNotFoundException.
    /// </summary>
    public SerObject getIsoInfoById(string id)
    {
        if (world.idObjects.ContainsKey(id))
        {
            SerObject o = world.idObjects[id];
            return o;
        }
        else
        {
            return null;
        }
    }
    int group_id, object_id;

    /// <summary>
    /// Draws the group on lookup, so a returned group has been through drawGroup. Unknown ids
    /// return null.
    /// </summary>
    public SerGroup getStateGroup(string id)
    {
        if (world.stateGroups.ContainsKey(id))
        {
            SerGroup result = world.stateGroups[id];
            drawGroup(result);
            return result;
        }
        return null;
    }

    /// <summary>
    /// Listens for new days only while enabled; setDayId ignores the signal until a world is set.
    /// </summary>
    private void OnEnable()
    {
        TaskManager.Instance.signalOnNewDay.AddListener(setDayId);
    }
    private void OnDisable()
    {
        TaskManager.Instance.signalOnNewDay.RemoveListener(setDayId);
    }

}
