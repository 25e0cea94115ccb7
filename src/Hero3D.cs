using System;
using System.Collections.Generic;
using Isometry;
using UnityEngine;

/// <summary>
/// A 3D character on the map: walks the graph through its WalkController, plays animations by
/// animator triggers and runs one HeroAction (a walk, an animation, a dialog or a chain of them) at
/// a time. The subclasses map taps and self actions to those chains.
/// </summary>
public class Hero3D : MonoBehaviour
{
	/// <summary>
	/// Animations a hero can be asked to play, by tasks (SerTaskAction.actionId) and by the hero
	/// classes themselves. Reset and ActionClean put the hero back to idle; the Start* ones begin a
	/// looping animation that lasts until the next reset.
	/// </summary>
	public enum Action
	{
		Reset,
		ActionClean,
		Welcome,
		StartSweep,
		StartWatering,
		Watering,
		StartDigging,
		StartFeeding,
		Reading,
		Sit_Relax,
		Sit_Gaming,
		Selfie,
		ShowPermit,
		Applause,
		Paint,
		Jump,
		Hand,
		Eat,
		Stretch,
		AnimalVoice,
		AnimalPlay,
		Relax1,
		Relax2
	}

	public WalkController walkContorller;

	[NonSerialized]
	public WorldRenderer parent;

	private HeroAction activeAction;

	/// <summary>
	/// Called once the hero is made and placed under the world; the walker gets its transform and
	/// animator from the hero's object when the prefab left them unset.
	/// </summary>
	public virtual void init()
	{
		if (walkContorller != null)
		{
			if (walkContorller.isoTr == null)
			{
				walkContorller.isoTr = GetComponent<IsoTransform>();
			}
			if (walkContorller.animator == null)
			{
				walkContorller.animator = GetComponentInChildren<Animator>();
			}
		}
		onAppear();
	}

	public virtual void onAppear()
	{
	}

	public virtual void resetActions()
	{
	}

	/// <summary>
	/// Plays one animation; the callback runs once it has started. Unknown actions call back at
	/// once.
	/// </summary>
	public virtual void performAction(Action action, CallbackVoid callback)
	{
		if (callback != null)
		{
			callback();
		}
	}

	public virtual bool canReactToAction(ClickActionCategory action)
	{
		return false;
	}

	public virtual List<ClickActionCategory> getSelfPerformingActions()
	{
		return null;
	}

	public virtual void onSelfAction(ClickActionCategory action, CallbackSuccess callback = null)
	{
		if (callback != null)
		{
			callback(false);
		}
	}

	public virtual void onWorldObjectClick(IsoTransform obj, ClickActionCategory action, CallbackSuccess callback = null)
	{
		if (callback != null)
		{
			callback(false);
		}
	}

	public bool isBusy()
	{
		return activeAction != null;
	}

	public bool isWalking()
	{
		return walkContorller != null && walkContorller.isWalking();
	}

	public bool isStateActive(int stateHash)
	{
		if (walkContorller == null || walkContorller.animator == null)
		{
			return false;
		}
		return walkContorller.animator.GetCurrentAnimatorStateInfo(0).fullPathHash == stateHash;
	}

	/// <summary>
	/// Fires the animator trigger of an animation; how long it lasts is up to the HeroAction that
	/// asked for it.
	/// </summary>
	public void startActionByTrigger(int trigger, CallbackVoid callback)
	{
		if (walkContorller != null && walkContorller.animator != null)
		{
			walkContorller.animator.SetTrigger(trigger);
		}
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Runs the action in place of the current one, which is cancelled. The callback runs when it
	/// ends, whether or not it succeeded.
	/// </summary>
	public void runHeroAction(HeroAction action, CallbackVoid callback)
	{
		runHeroActionBoolCallback(action, delegate(bool success)
		{
			if (callback != null)
			{
				callback();
			}
		});
	}

	public void runHeroActionBoolCallback(HeroAction action, CallbackSuccess callback)
	{
		cancelActiveAction(null);
		if (action == null)
		{
			if (callback != null)
			{
				callback(false);
			}
			return;
		}
		activeAction = action;
		action.start(this, delegate(bool success)
		{
			if (activeAction == action)
			{
				activeAction = null;
			}
			if (callback != null)
			{
				callback(success);
			}
		});
	}

	/// <summary>
	/// Stops the running action (its callback gets false) and puts the hero back to idle.
	/// </summary>
	public void cancelActiveAction(CallbackVoid callback)
	{
		HeroAction action = activeAction;
		activeAction = null;
		if (action != null)
		{
			action.cancel();
			resetActions();
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void OnDestroy()
	{
		if (activeAction != null)
		{
			HeroAction action = activeAction;
			activeAction = null;
			action.cancel();
		}
	}
}
