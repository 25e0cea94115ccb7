/*
 * Shows a loading bar while a loading task runs. executeLoadingTaskInteractive first opens this
 * scene, then runs the given task inside it, sends its progress to the bar and calls back once the
 * scene has awoken.
 */
using UnityEngine;

using System;

public class LoadingScene : GameScene
{
	public LoadingBar loadingBar;

	bool this_arrived = false;
	int _last_percents = -1;

	const string Loading = "Loading";

	protected override void onAwake()
	{
		this_arrived = true;
	}

	/// <summary>
	/// The bar is updated only when the percentage changes; when the task completes, the result
	/// waits until onAwake has run.
	/// </summary>
	public void runLoadingTask( LoadingTask task, CallbackVoid result )
	{
		float startTime = Time.time;

		_last_percents = -1;

		task.prepare();
		task.start( delegate( int percents )
		{
			if (percents != _last_percents)
			{
				_last_percents = percents;
				loadingBar.updatePercents( percents );
			}
		},
		delegate {
			waitUntilLoadingHasArrived(result);

			if (LoadingTimer.SHOW_LOADING_PROFILING)
			{
				float loadingTime = Time.time - startTime;
				Debug.Log( "[LoadingScene] loading time = " + loadingTime + "s" );
            }
        } );
	}

	/// <summary>
	/// Checks once per frame until the scene has awoken, then calls result.
	/// </summary>
	void waitUntilLoadingHasArrived( CallbackVoid result )
	{
		if( this_arrived )
		{
			result();
		}
		else
		{
			EachSecond.onNextFrame( delegate()
			{
				waitUntilLoadingHasArrived( result );
			} );
		}
	}

	#region static
	public static LoadingTask getLoadingTask( GameScene.Callback<LoadingScene> callback )
	{
		return GameScene.getOpenSceneLoadingTask<LoadingScene>( Loading, callback, null );
	}
	public static void executeLoadingTaskInteractive( LoadingTask task, CallbackVoid callback = null )
	{
		if( callback == null )
			callback = delegate { };

		LoadingScene openedScene = null;
		LoadingTask loading_task = LoadingScene.getLoadingTask( delegate(
			LoadingScene scene )
		{
			openedScene = scene;
		} );
		LoadingTaskExecutor.execute( loading_task, delegate
		{
			if( openedScene != null )
			{
				openedScene.runLoadingTask( task, callback );
			}
			else
			{
				// Without the loading scene, the task still runs, just without a bar.
				Debug.LogException( new System.Exception( "Failed to open Loading Scene" ) );
				LoadingTaskExecutor.execute( task, callback );
			}
		} );
	}
	#endregion
}
