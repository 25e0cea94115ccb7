/*
 * Drives heroes and visitors around the map. init starts eachSecond on worldRenderer, which lets
 * WorldVisitors spawn and direct visitors and, while animations are allowed, plans each idle
 * hero's next step: an activity at a visible clickable object, a self action, or a walk to a graph
 * point in view. Heroes come from MapConfig.Instance.heroes and are tracked by id; visitors are
 * built through getVisitor but kept by WorldVisitors. destroy stops the loop and removes
 * everything.
 */
using System;
using Isometry;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UObject = UnityEngine.Object;

public class WorldHerosController {
	/// <summary>
	/// Static switch shared by every controller; while true, planHeroAction plans nothing.
	/// </summary>
	public static bool isTurnedOff = false;
	
	private bool animations_allowed = true;
	
	[NonSerialized]
	public Hero3D mainHero;
	public string mainHeroId = "Hero";

	/// <summary>
	/// Only heroes in this table are planned each tick and destroyed by destroy or hideHero.
	/// </summary>
	private readonly Dictionary<string, HeroInfo> heroes = new Dictionary<string, HeroInfo>();
	/// <summary>
	/// Per-tick cache of visible clickable objects by category; manageHeroes resets it so one scan
	/// serves all heroes in a tick.
	/// </summary>
	private Dictionary<ClickActionCategory, List<SerObject>> visibleActionObjects;
	
	public WorldVisitors _worldVisitors;
	
	/// <summary>
	/// Once tutorial visitors exist, initMainHero no longer creates its own WorldVisitors.
	/// </summary>
	private bool tutorialSpawnedVisitors;
	
	private bool isStopped;
	private readonly WorldRenderer worldRenderer;
	public WorldHerosController(WorldRenderer world) {
		worldRenderer = world;
	}

	public void pauseHeroesAnimations() {
		// Only the main hero's current action is cancelled; no hero gets new plans until resume.
		animations_allowed = false;
		if (mainHero != null) {
			mainHero.cancelActiveAction(null);
		}
	}

	public void resumeHeroesAnimations() {
		animations_allowed = true;
	}

	public void init() {
		worldRenderer.StartCoroutine(eachSecond());
	}

	private void stop() {
		isStopped = true;
	}

	public void destroy() {
		// The loop checks isStopped only at its top, so a running iteration finishes, by then
		// seeing an empty heroes table and no visitors.
		stop();
		mainHero = null;
		foreach (HeroInfo info in heroes.Values) {
			UObject.Destroy(info.hero.gameObject);
		}
		heroes.Clear();
		if (_worldVisitors != null) {
			_worldVisitors.destroyVisitors();
			_worldVisitors = null;
		}
	}

	public void hideHero(string id) {
		if (!heroes.ContainsKey(id)) {
			return;
		}
		HeroInfo info = heroes[id];
		heroes.Remove(id);
		UObject.Destroy(info.hero.gameObject);
	}
	
	/// <summary>
	/// Returns the tracked hero if present; otherwise instantiates the prefab on the main graph,
	/// registers and initialises it; an unknown id yields null.
	/// </summary>
	public Hero3D getHero(string id) {
		if (heroes.ContainsKey(id))
		{
			return heroes[id].hero;
		}
		PrefabDictionaryGameObject configHeroes = MapConfig.Instance.heroes;
		if (configHeroes.dictionary.ContainsKey(id)) {
			GameObject prefab = configHeroes.dictionary[id];
			GameObject go = (GameObject) UObject.Instantiate (prefab);
			Hero3D hero3d = go.GetComponent<Hero3D> ();
			hero3d.parent = worldRenderer;
			hero3d.walkContorller.setGraph (worldRenderer.world.graph);
			HeroInfo info_hero = new HeroInfo ();
			info_hero.hero = hero3d;
			info_hero.hero.walkContorller.input = worldRenderer.input;
			long time = TimeUtilsMS.Now;
			// Both stamps sit about a second ahead with the action stamp later, so planHeroAction
			// waits until now exceeds spawn + 3000 ms and walks before any activity.
			info_hero.lastActionTime = time + 1001L;
			info_hero.lastWalkTime = time + 1000L;
			heroes [id] = info_hero;
			go.transform.parent = worldRenderer.transform;
			hero3d.init ();
			return hero3d;
		}
		
		return null;
	}
	
	/// <summary>
	/// Built like getHero but on the visitor graph and not registered, so planning and destroy
	/// leave it to WorldVisitors.
	/// </summary>
	public Hero3D getVisitor(string id) {
		PrefabDictionaryGameObject configHeroes = MapConfig.Instance.heroes;
		if (configHeroes.dictionary.ContainsKey(id)) {
			GameObject prefab = configHeroes.dictionary[id];
			GameObject go = (GameObject) UObject.Instantiate(prefab);
			Hero3D hero3d = go.GetComponent<Hero3D>();
			hero3d.parent = worldRenderer;
			hero3d.walkContorller.setGraph (worldRenderer.world.visitorGraph);
			HeroInfo info_hero = new HeroInfo();
			info_hero.hero = hero3d;
			info_hero.hero.walkContorller.input = worldRenderer.input;
			long time = TimeUtilsMS.Now;
			info_hero.lastActionTime = time + 1001L;
			info_hero.lastWalkTime = time + 1000L;
			go.transform.parent = worldRenderer.transform;
			hero3d.init();
			return hero3d;
		}
		
		return null;
	}

	public void onObjectClick(IsoTransform obj, ClickActionCategory action) {
		foreach (HeroInfo info in heroes.Values) {
			info.hero.onWorldObjectClick (obj, action, null);
		}
	}

	public void initMainHero() {
		// Each entry maps a hero id to the IsoId of its spawn object; a missing object is skipped
		// with a warning, and the main hero also moves the camera to its spot.
		foreach (KeyValuePair<string, string> spawning in worldRenderer.world.heroSpawningPoints) {
			string heroId = spawning.Key;
			string isoid = spawning.Value;
			SerObject spawn_object = worldRenderer.getIsoInfoById (isoid);
			if (spawn_object == null) {
				Debug.LogWarning ("IsoId is missing can't create hero=" + isoid);
				continue;
			}
			Hero3D hero = getHero (heroId);
			if (hero != null) {
				Vector3 fromPosition = hero.walkContorller.appearAtThePosition (null, spawn_object.position, WalkTargetAction.RotateToCamera);
				if (heroId == mainHeroId) {
					mainHero = hero;
					worldRenderer.input.setCameraPosition (fromPosition, false, null);
				}
			}
		}

		if (TaskManager.Instance.canShowVisitors() && !tutorialSpawnedVisitors)
		{
			_worldVisitors = new WorldVisitors(this, worldRenderer.world.visitorGraph);
			_worldVisitors.spawnVisitorsIfNecessary();
		}
	}

	public WorldVisitors spawnVisitorsForTutorial(Vector3 isoPosition, int numberOfVisitors, bool faceCamera)
	{
		// The new WorldVisitors is handed back to the caller and not stored in _worldVisitors.
		if (TaskManager.Instance.canShowVisitors() 
		    && worldRenderer != null 
		    && worldRenderer.world != null 
		    && worldRenderer.world.visitorGraph != null)
		{
			WorldVisitors visitors = new WorldVisitors(this, worldRenderer.world.visitorGraph);
			visitors.spawnNearProvidedIsoPosition(isoPosition, numberOfVisitors, faceCamera);
			tutorialSpawnedVisitors = true;
			return visitors;
		}

		return null;
	}

	/// <summary>
	/// Scales a rect about its centre: Rect(0, 0, 100, 50) at 0.7 becomes Rect(15, 7.5, 70, 35).
	/// </summary>
	public static Rect changeRectSize(Rect rect, float percents) {
		float width = rect.width * percents,
		height = rect.height * percents;
		Vector2 c = rect.center;
		return new Rect(c.x - width * 0.5f, c.y - height * 0.5f, width, height);
	}
	
	/// <summary>
	/// Prefers a random candidate whose screen point lies in the central 70% of the camera rect; if
	/// none does, returns the one nearest that rect's centre, or null for an empty list.
	/// </summary>
	private GraphPoint getNextWalkDestination(List<GraphPoint> list) {
		List<GraphPoint> inview = new List<GraphPoint>();
		GraphPoint nearest = null;
		float nearest_dist = 0;
		Rect cam_rect = worldRenderer.input.getCameraSize();
		cam_rect = changeRectSize(cam_rect, 0.7f);
		foreach (GraphPoint point in list) {
			Vector3 screen_point = point.screenPoint;
			Vector2 p2 = new Vector2(screen_point.x, screen_point.y);
			if (cam_rect.Contains(p2)) {
				inview.Add(point);
			}else if(inview.Count == 0) {
				float dist = Vector2.Distance(p2, cam_rect.center);
				if (nearest == null || dist < nearest_dist) {
					nearest_dist = dist;
					nearest = point;
				}
			}
		}
		if (inview.Count > 0) {
			return URandom.getArrayRandomElement(inview);
		}
		return nearest;
	}

	/// <summary>
	/// Candidates are categories with a visible object the hero can react to, plus its self
	/// actions; a random pick targets a random object of that category or runs as a self action,
	/// and lastActionTime is refreshed at start and in the callback.
	/// </summary>
	private bool planHeroActivity(HeroInfo info) {
		var actionObjects = getVisibleActionObjects();
		Hero3D hero = info.hero;
		List<ClickActionCategory> actions = new List<ClickActionCategory>();
		foreach (ClickActionCategory categoryAction in actionObjects.Keys) {
			if (hero.canReactToAction(categoryAction)) {
				actions.Add(categoryAction);
			}
		}
		List<ClickActionCategory> selfActions = hero.getSelfPerformingActions();
		if (selfActions != null) {
			actions.AddRange(selfActions);
		}
		if (actions.Count > 0) {
			ClickActionCategory action = URandom.getArrayRandomElement(actions);
			info.lastActionTime = TimeUtilsMS.Now;
			if (actionObjects.ContainsKey(action)) {
				IsoTransform objTr = null;
				SerObject obj = URandom.getArrayRandomElement(actionObjects[action]);
				objTr = obj.objectTransform;
				hero.onWorldObjectClick(objTr, action, delegate(bool success) {
					info.lastActionTime = TimeUtilsMS.Now;
				});
			} else {
				hero.onSelfAction(action, delegate(bool success) {
					info.lastActionTime = TimeUtilsMS.Now;
				});
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stamps lastWalkTime both on departure and in the arrival callback.
	/// </summary>
	private bool planHeroWalk(HeroInfo info) {
		Hero3D hero = info.hero;
		GraphPoint point = hero.walkContorller.getMyGraphPoint();
		GraphPoint p = getNextWalkDestination(worldRenderer.world.graph.getPossiblePoints(point, 6));
		if (p != null) {
			info.lastWalkTime = TimeUtilsMS.Now;
			hero.walkContorller.walkToPoint(p, WalkTargetAction.RotateToCamera, delegate(bool s) {
				info.lastWalkTime = TimeUtilsMS.Now;
			});
			return true;
		}
		return false;
	}

	private bool planHeroAction(HeroInfo info) {
		Hero3D hero = info.hero;
		// Busy or walking heroes, or the isTurnedOff switch, get no new plan this tick.
		if (hero.isBusy() || hero.isWalking() || isTurnedOff) {
			return false;
		}
		long time = TimeUtilsMS.Now;
		long timeSinceWatP = time - info.lastWalkTime;
		long timeSinceActP = time - info.lastActionTime;
		// An activity needs a walk since the last action and 1.5 s since that action; otherwise a
		// walk follows 2 s after the last walk. Example: walk stamp 10000, action stamp 8000, now
		// 10200 gives an activity; its stamp then exceeds the walk stamp, so the next plan is a
		// walk once now passes 12000.
		if (info.lastActionTime < info.lastWalkTime && timeSinceActP > 1500L) {
			if (planHeroActivity(info)) {
				return true;
			}
		}
		if (timeSinceWatP > 2000L) {
			return planHeroWalk(info);
		}
		return false;
	}

	public Dictionary<ClickActionCategory, List<SerObject>> getVisibleActionObjects() {
		// Rebuilt lazily from clickable objects that have a category, are not is_black, have an
		// active transform and lie in the central 70% of the camera view.
		if (visibleActionObjects == null) {
			visibleActionObjects = new Dictionary<ClickActionCategory, List<SerObject>>();
			Rect cam_rect = worldRenderer.input.getCameraSize();
			cam_rect = changeRectSize(cam_rect, 0.7f);
			foreach (SerObject w in worldRenderer.world.root.clickActionObjects) {
				var ca = w.clickAction;
				if (ca.customAnimationAction == ClickActionCategory.None) continue;
				if (w.is_black) continue;
				if (w.objectTransform == null) continue;
				if (!cam_rect.Contains(w.screenPosition)) continue;
				if (!w.objectTransform.isActiveAndEnabled) continue;
				if (!visibleActionObjects.ContainsKey(ca.customAnimationAction)) {
					visibleActionObjects[ca.customAnimationAction] = new List<SerObject>();
				}
				visibleActionObjects[ca.customAnimationAction].Add(w);

			}
		}
		return visibleActionObjects;
	}

	private IEnumerator eachSecond() {
		// Each cycle waits 0.3 s, runs visitor handling to completion, which may span frames,
		// waits 0.3 s more and then plans heroes.
		while (!isStopped) {
			yield return new WaitForSeconds(0.3f);
			yield return manageVisitors();
			yield return new WaitForSeconds(0.3f);
			manageHeroes();
		}
	}
	
	private void manageHeroes() {
		try {
			// Exceptions are logged so the coroutine keeps running.
			if (animations_allowed) {
				visibleActionObjects = null;
				foreach (HeroInfo info in heroes.Values) {
					planHeroAction(info);
				}
			}
		} catch (Exception exception) {
			Debug.LogException(exception);
		}
	}

	private IEnumerator manageVisitors() {
		if (_worldVisitors != null)
		{
			try
			{
				_worldVisitors.spawnVisitorsIfNecessary();
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
		    yield return _worldVisitors.giveDirectionsToVisitors(); 
		}
	}

	
	public class HeroInfo {
		public Hero3D hero;
		public ClickActionCategory lastAction;
		public long lastActionTime = 1;
		public long lastWalkTime;
	}

}
