using UnityEngine;
using Sources.Economics.PiggyEvent.Routes;

namespace Sources.Economics.PiggyEvent.UI
{
	/// <summary>
	/// The piggy bank button on the map: shown while the event runs, with the coins in the bank and
	/// the time left; a press opens the piggy bank pop-up.
	/// </summary>
	public class PiggyEventSticker : MonoBehaviour
	{
		public GGButton button;
		public CandyLabel coinsLabel;
		public BackwardTimer timer;

		private bool _listening;

		public void init()
		{
			PiggyEventManager manager = PiggyEventManager.Instance;
			if (!manager.isPiggyEventActive() && !manager.hasValidPendingReward())
			{
				gameObject.SetActive(false);
				return;
			}

			gameObject.SetActive(true);
			if (coinsLabel != null)
				coinsLabel.text = NumbersFormat.formatLongNumber(manager.piggyCoins);
			if (timer != null)
				timer.startTimer(manager.piggyEventEnd);
			if (button != null && !_listening)
			{
				_listening = true;
				button.signalOnClick.AddListener(onClick);
			}
		}

		private void onClick()
		{
			GameScene scene = GetComponentInParent<GameScene>() ?? GameScene.activeScene;
			if (scene != null)
				PiggyEventRoute.openPiggyPopUp(scene, init);
		}
	}
}
