using UnityEngine;

namespace Sources.Economics.PiggyEvent
{
	/// <summary>
	/// How full the piggy bank is: a bar from empty to PiggyEventManager.Max_Coins, with the mark
	/// from which it can be bought.
	/// </summary>
	public class PiggyEventBar : MonoBehaviour
	{
		public UIProgressBar progressBar;
		public CandyLabel minCoinsLabel;
		public CandyLabel maxCoinsLabel;

		public void init()
		{
			int coins = PiggyEventManager.Instance.piggyCoins;
			if (progressBar != null)
				progressBar.value = Mathf.Clamp01((float)coins / PiggyEventManager.Max_Coins);
			if (minCoinsLabel != null)
				minCoinsLabel.text = NumbersFormat.formatLongNumber(PiggyEventManager.Min_Coins_To_Buy);
			if (maxCoinsLabel != null)
				maxCoinsLabel.text = NumbersFormat.formatLongNumber(PiggyEventManager.Max_Coins);
		}
	}
}
