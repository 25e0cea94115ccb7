/*
 * Controls the zookeeper character by turning clicks on world objects and on the character into
 * sequences of hero actions: walking to a target, playing an animation with a prop, and showing
 * dialog. performAction is the low-level step that sets an animator trigger and shows the matching
 * prop, and resetActions hides every prop and sends the animator back toward idle. While a dialog
 * runs, shouldBeIdle blocks new reactions and self actions. The welcome sequence runs once across
 * all instances, guarded by a static flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Isometry;
using UnityEngine;
using UnityEngine.Events;

public class ZookeeperHero3D : Hero3D
{
	/// <summary>
	/// Self actions offered when not idle; getSelfPerformingActions returns this shared list
	/// itself, so callers must not modify it.
	/// </summary>
	private static readonly List<ClickActionCategory> zooKeeperActions = new List<ClickActionCategory>(new[]
	{
		ClickActionCategory.Self_Sweep, ClickActionCategory.Self_Reading, ClickActionCategory.Self_Selfie
	});

	public Transform broom;
	public Transform wateringCan;
	public Transform book;
	public Transform tablet;
	public Transform monopod;
	public Transform shovel;
	public Transform bucket;

	// MASTER TRIGGERS
	private static readonly int Trigger_Reset = Animator.StringToHash("reset");
	private static readonly int Trigger_Welcome = Animator.StringToHash("welcome");
	private static readonly int Trigger_Sweeping = Animator.StringToHash("sweeping");
	private static readonly int Trigger_Watering = Animator.StringToHash("watering");
	private static readonly int Trigger_Reading = Animator.StringToHash("reading");
	private static readonly int Trigger_SitRelax = Animator.StringToHash("sit_relax");
	private static readonly int Trigger_SitGaming = Animator.StringToHash("sit_gaming");
	private static readonly int Trigger_Selfie = Animator.StringToHash("selfie");
	private static readonly int Trigger_Digging = Animator.StringToHash("digging");
	private static readonly int Trigger_Feeding = Animator.StringToHash("feeding");

	// STATES
	private static readonly int State_IdleWalking = Animator.StringToHash("Base.idle-walking");

	/// <summary>
	/// Static, so the welcome plays only the first time any zookeeper appears in the running
	/// process, not once per instance.
	/// </summary>
	public static bool isWelcomeMade;

	/// <summary>
	/// Set while a dialog is showing; it makes canReactToAction return false and limits self
	/// actions to None.
	/// </summary>
	public bool shouldBeIdle = false;

	private void Awake()
	{
		resetActions();
	}

	public override void resetActions()
	{
		broom.gameObject.SetActive(false);
		wateringCan.gameObject.SetActive(false);
		book.gameObject.SetActive(false);
		tablet.gameObject.SetActive(false);
		monopod.gameObject.SetActive(false);
		shovel.gameObject.SetActive(false);
		bucket.gameObject.SetActive(false);

		// Props are hidden unconditionally, but the reset trigger is set only when the base layer
		// is outside the idle-walking state.
		if (!isStateActive(State_IdleWalking))
			walkContorller.animator.SetTrigger(Trigger_Reset);
	}

	private void startSweeping(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Sweeping, callback);
		// The prop becomes visible once the animation starts; resetActions is what hides it again.
		broom.gameObject.SetActive(true);
	}

	private void startWatering(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Watering, callback);
		wateringCan.gameObject.SetActive(true);
	}

	private void startDig(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Digging, callback);
		shovel.gameObject.SetActive(true);
	}

	private void startFeed(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Feeding, callback);
		bucket.gameObject.SetActive(true);
	}

	private void startReading(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Reading, callback);
		book.gameObject.SetActive(true);
	}

	private void startPlaying(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_SitGaming, callback);
		tablet.gameObject.SetActive(true);
	}

	private void startSelfie(CallbackVoid callback)
	{
		startActionByTrigger(Trigger_Selfie, callback);
		monopod.gameObject.SetActive(true);
	}

	/// <summary>
	/// Each branch either starts an animation through startActionByTrigger, which receives the
	/// callback, or invokes the callback at once, as for Reset, Welcome and unrecognised actions.
	/// callback must therefore be non-null, because those paths call Invoke on it directly.
	/// Sit_Relax plays its trigger without showing any prop.
	/// </summary>
	public override void performAction(Action action, CallbackVoid callback)
	{
		if (action == Action.StartSweep)
			startSweeping(callback);
		else if (action == Action.Reset)
		{
			resetActions();
			callback.Invoke();
		}
		else if (action == Action.Welcome)
		{
			walkContorller.animator.SetTrigger(Trigger_Welcome);
			callback.Invoke();
		}
		else if (action == Action.StartWatering)
			startWatering(callback);
		else if (action == Action.Reading)
			startReading(callback);
		else if (action == Action.Sit_Relax)
			startActionByTrigger(Trigger_SitRelax, callback);
		else if (action == Action.Sit_Gaming)
			startPlaying(callback);
		else if (action == Action.Selfie)
			startSelfie(callback);
		else if (action == Action.StartDigging)
			startDig(callback);
		else if (action == Action.StartFeeding)
			startFeed(callback);
		else
			callback.Invoke();
	}

	public override void onAppear()
	{
		if (!isWelcomeMade)
		{
			isWelcomeMade = true;
			runHeroAction(getWelcomeAction(), null);
		}

		// The dialog signals drive shouldBeIdle: a starting dialog stops the current action and
		// turns the character to the camera, and a finished one releases it. If the viewer or its
		// dialog viewer is missing, no listeners are added.
		TasksActionViewer tasksActionViewer = TasksActionViewer.Instance;
		if (tasksActionViewer != null)
		{
			MainDialogViewer dialogViewer = tasksActionViewer.mainDialogViewer;
			if (dialogViewer != null)
				dialogViewer.signalOnDialogStarted.AddListener(onDialogStarted);
			if (dialogViewer != null)
				dialogViewer.signalOnDialogFinished.AddListener(onDialogFinished);
		}
	}

	void onDialogStarted()
	{
		// The running action is cancelled first, so the character stops what it is doing before it
		// turns to face the camera.
		cancelActiveAction(null);
		if(walkContorller != null)
			walkContorller.rotateToFaceCamera();
		else
			Debug.LogError("walkController is null");

		shouldBeIdle = true;
	}

	void onDialogFinished()
	{
		cancelActiveAction(null);
		shouldBeIdle = false;
	}

	public override void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
	{
		// A busy hero rejects every click by reporting false to the callback, if one was given.
		if (!isBusy())
		{
			// Each recognised category becomes a composed HeroAction whose result goes to
			// callback. Bush and Flowers share the watering sequence with different dialog IDs,
			// and the four talk categories share getGoAndTalkAction.
			if (action == ClickActionCategory.Bush)
				runHeroActionBoolCallback(getWateringAction(obj, "hero_bushes_trees"), callback);
			else if (action == ClickActionCategory.Bench_Left || action == ClickActionCategory.Bench_Right)
				performBenchAction(obj, action, callback);
			else if (action == ClickActionCategory.Flowers)
				runHeroActionBoolCallback(getWateringAction(obj, "hero_flowers"), callback);
			else if (action == ClickActionCategory.BirdTree)
				runHeroActionBoolCallback(getGoAndTalkAction(obj, "hero_bird_tree"), callback);
			else if (action == ClickActionCategory.Fountain)
				runHeroActionBoolCallback(getGoAndTalkAction(obj, "hero_fountains"), callback);
			else if (action == ClickActionCategory.Lantern)
				runHeroActionBoolCallback(getGoAndTalkAction(obj, "hero_lantern"), callback);
			else if (action == ClickActionCategory.TicketOffice)
				runHeroActionBoolCallback(getGoAndTalkAction(obj, "hero_ticket_office"), callback);
			else if (action == ClickActionCategory.Hero_Digging)
				runHeroActionBoolCallback(getDiggingAction(obj, null), callback);
			else if (action == ClickActionCategory.Hero_Feeding)
				runHeroActionBoolCallback(getFeedingAction(obj, null), callback);
			else
			{
				// Unhandled categories are logged and reported as failure.
				Debug.Log("ZooKeeper no reaction " + action);
				if (callback != null)
					callback(false);
			}
		}
		else
		{
			if (callback != null)
				callback(false);
		}
	}

	public override void onSelfAction(ClickActionCategory action, CallbackSuccess callback = null)
	{
		if (!isBusy())
		{
			if (action == ClickActionCategory.Self_Sweep)
				runHeroActionBoolCallback(getSelfSweepAction(), callback);
			else if (action == ClickActionCategory.Self_Reading)
				runHeroActionBoolCallback(getSelfReadingAction(), callback);
			else if (action == ClickActionCategory.Self_Selfie)
				runHeroActionBoolCallback(getSelfSelfieAction(), callback);
			else
			{
				if (callback != null)
					callback(false);
			}
		}
		else
		{
			if (callback != null)
				callback(false);
		}
	}

	public override bool canReactToAction(ClickActionCategory action)
	{
		// Only Bush, both benches, digging and feeding report true here, and none of them do while
		// a dialog holds the character idle; onWorldObjectClick still handles further categories
		// when it is called directly.
		if (shouldBeIdle)
			return false;

		if (action == ClickActionCategory.Bush
			|| action == ClickActionCategory.Bench_Left
			|| action == ClickActionCategory.Bench_Right
			|| action == ClickActionCategory.Hero_Digging
			|| action == ClickActionCategory.Hero_Feeding)
			return true;

		return false;
	}

	private void performBenchAction(IsoTransform obj, ClickActionCategory toAction, CallbackSuccess callback)
	{
		// The defaults describe the right bench: offset (-0.3, 0, -0.11) and Angle270. The left
		// bench swaps the X and Z offsets and uses Angle180, so for a left bench at (5, 0, 2) the
		// hero walks to (4.89, 0, 1.7).
		WalkTargetAction fromAction = WalkTargetAction.Angle270;
		var gotoOffset = new Vector3(-0.3f, 0.0f, -0.11f);
		if (toAction == ClickActionCategory.Bench_Left)
		{
			fromAction = WalkTargetAction.Angle180;
			gotoOffset = new Vector3(-0.11f, 0.0f, -0.3f);
		}
		var gotoPoint = obj.Position + gotoOffset;

		Action action;
		string dialogId;
		// A fair coin picks between relaxing with the bench dialog and gaming with the tablet
		// dialog.
		if (UnityEngine.Random.value < 0.5f)
		{
			action = Action.Sit_Relax;
			dialogId = "hero_bench";
		}
		else
		{
			action = Action.Sit_Gaming;
			dialogId = "hero_play_tablet";
		}
			
		var heroActions = new List<HeroAction>();
		// The hero first walks to the offset point, then sits with the chosen action and dialog.
		heroActions.Add(new HeroAction_MoveTo(gotoPoint, fromAction, true));
		heroActions.Add(HeroAction_RunAction.createWithTimeAndRandomDialog(action, 12.0f, dialogId, 0.8f, 7.0f));
		runHeroActionBoolCallback(new HeroActions(heroActions), callback);
	}

	private HeroAction getWelcomeAction()
	{
		string welcomeDialogId = "hero_welcome";

		TaskManager taskManager = TaskManager.Instance;
		// Day IDs of 1 or less get the first-day welcome, and later days get the general one.
		if (taskManager.getCurrentDayId() <= 1)
			welcomeDialogId = "hero_welcome_day1";

		var welcomeHeroActions = new List<HeroAction>();
		// Runs in order: turn to the camera, play the Welcome trigger, then show the dialog batch.
		welcomeHeroActions.Add(new HeroAction_RotateToCamera());
		welcomeHeroActions.Add(new HeroAction_RunAction(Action.Welcome));
		welcomeHeroActions.Add(new HeroAction_DialogBatch(welcomeDialogId));

		return new HeroActions(welcomeHeroActions);
	}

	private HeroAction getSelfSweepAction()
	{
		return HeroAction_RunAction.createWithTime(Action.StartSweep, 10.0f);
	}

	private HeroAction getSelfReadingAction()
	{
		return HeroAction_RunAction.createWithTimeAndRandomDialog(Action.Reading, 8.0f, "hero_book", 0.8f, 3.0f);
	}

	private HeroAction getSelfSelfieAction()
	{
		return HeroAction_RunAction.createWithTimeAndRandomDialog(Action.Selfie, 6.0f, "hero_make_selfie", 0.8f, 2.0f);
	}

	private HeroAction getWateringAction(IsoTransform obj, string dialog_id)
	{
		var heroActions = new List<HeroAction>();
		heroActions.Add(new HeroAction_MoveTo(obj, WalkTargetAction.FaceTarget, true));
		heroActions.Add(HeroAction_RunAction.createWithTimeAndRandomDialog(Action.StartWatering, 6.0f, dialog_id, 0.8f, 1.0f));
		return new HeroActions(heroActions);
	}

	private HeroAction getDiggingAction(IsoTransform obj, string dialogId)
	{
		var heroActions = new List<HeroAction>();
		heroActions.Add(new HeroAction_MoveTo(obj, WalkTargetAction.FaceTarget, true));
		heroActions.Add(HeroAction_RunAction.createWithTimeAndRandomDialog(Action.StartDigging, 6.0f, dialogId, 0.0f, 1.0f));
		return new HeroActions(heroActions);
	}

	private HeroAction getFeedingAction(IsoTransform obj, string dialogId)
	{
		var heroActions = new List<HeroAction>();
		heroActions.Add(new HeroAction_MoveTo(obj, WalkTargetAction.FaceTarget, true));
		heroActions.Add(HeroAction_RunAction.createWithTimeAndRandomDialog(Action.StartFeeding, 6.0f, dialogId, 0.0f, 1.0f));
		return new HeroActions(heroActions);
	}

	private HeroAction getGoAndTalkAction(IsoTransform obj, string dialog_id)
	{
		// Without a target object the hero shows the dialog without walking anywhere.
		if (obj == null)
			return new HeroAction_DialogBatch(dialog_id);
		else
		{
			var heroActions = new List<HeroAction>();
			heroActions.Add(new HeroAction_MoveTo(obj, WalkTargetAction.FaceTarget, true));
			heroActions.Add(new HeroAction_DialogBatch(dialog_id));
			return new HeroActions(heroActions);
		}
	}

	public override List<ClickActionCategory> getSelfPerformingActions()
	{
		// While the character is idle, the only self action offered is None, in a new list on each
		// call.
		if (shouldBeIdle)
			return new [] {ClickActionCategory.None}.ToList();

		return zooKeeperActions;
	}
}
