using System;
using System.Collections.Generic;
using System.IO;
using Sources.Economics.PiggyEvent;
using UnityEngine;
using Xunit;

/// <summary>
/// The economy managers as the game's own code joins them: lives spent by the lives route and
/// given back on a win, lives refilling with time, coins spent through BuyInnerProductRoute, the
/// daily bonus, the level progress, and the piggy bank's analytics. Each test plays an offline
/// player of its own, with the settings kept in a fresh folder.
/// </summary>
public class ManagersTests : IDisposable
{
	/// <summary>
	/// A scene of its own, opened directly (not from the game's start), for the routes it holds.
	/// </summary>
	public class TestScene : GameScene
	{
		public override bool shouldStartFromLaunch()
		{
			return false;
		}
	}

	private readonly TestDevice _device = new TestDevice();

	public ManagersTests()
	{
		Api.Instance.authenticateOffline(delegate { });
		AnalyticsManager.relogin();
		AnalyticsManager.Instance.init();
		PricelistManager.Instance.init();
		LifeManager.Instance.init();
		CoinsManager.Instance.init();
		BoosterManager.Instance.init();
		DailyBonusManager.Instance.init();
	}

	public void Dispose()
	{
		_device.Dispose();
	}

	private static Player player
	{
		get { return Api.Instance.currentPlayer; }
	}

	[Fact]
	public void UseLifeToStartLevelAndGetItBackOnWin()
	{
		Assert.Equal(LifeManager.Max_Lives, LifeManager.Instance.lifeQuantity);

		bool? started = null;
		new LivesRoute(null).startUseLifeRoute(delegate (bool success) { started = success; });

		Assert.True(started);
		Assert.Equal(LifeManager.Max_Lives - 1, LifeManager.Instance.lifeQuantity);
		Assert.False(LifeManager.Instance.isFullLife());

		// LevelScene's win: the score is recorded, then the life taken at the start comes back.
		LevelManager.Instance.setLevelScore(1, 900, 0);
		LifeManager.Instance.returnLife();

		Assert.Equal(LifeManager.Max_Lives, LifeManager.Instance.lifeQuantity);
		Assert.Equal(0, LifeManager.Instance.timeToNext);
	}

	[Fact]
	public void LivesRefillWithTime()
	{
		long now = TimeUtilsMS.Now;
		// One life left, the last refill 65 minutes ago: two intervals of 30 minutes have passed.
		SecuredKeyValue.write("lives", new LifeManager.State { quantity = 1, lastRefill = now - 65 * TimeUtilsMS.MILLIS_IN_MINUTE });
		LifeManager.Instance.init();

		Assert.Equal(3, LifeManager.Instance.lifeQuantity);
		long next = LifeManager.Instance.timeToNext;
		Assert.InRange(next, 24 * TimeUtilsMS.MILLIS_IN_MINUTE, 25 * TimeUtilsMS.MILLIS_IN_MINUTE);

		// Long enough for all of them: full, and nothing to wait for.
		SecuredKeyValue.write("lives", new LifeManager.State { quantity = 0, lastRefill = now - 10 * TimeUtilsMS.MILLIS_IN_HOUR });
		LifeManager.Instance.init();

		Assert.Equal(LifeManager.Max_Lives, LifeManager.Instance.lifeQuantity);
		Assert.True(LifeManager.Instance.isFullLife());
		Assert.Equal(0, LifeManager.Instance.timeToNext);

		// With no life left a level cannot start, until unlimited lives are given.
		SecuredKeyValue.write("lives", new LifeManager.State { quantity = 0, lastRefill = now });
		LifeManager.Instance.init();
		Assert.False(LifeManager.Instance.canStartLevel());
		Assert.False(LifeManager.Instance.useLife());

		PendingActionsUtils.addUnlimitedLives(player, Api.Instance.clientTimeToServer(now), TimeUtilsMS.MILLIS_IN_HOUR);
		Assert.True(LifeManager.Instance.isUnlimitedLives());
		Assert.True(LifeManager.Instance.canStartLevel());
		Assert.True(LifeManager.Instance.useLife());
		Assert.Equal(0, LifeManager.Instance.lifeQuantity);
	}

	private static InnerProduct bombPack(int price)
	{
		InnerProduct product = new InnerProduct();
		product.serverId = "bomb_x3";
		product.coinsPrice = price;
		product.category = PaymentCategory.Boosters;
		product.addBoosterQuantity(Booster.Bomb, 3);
		return product;
	}

	[Fact]
	public void BuyInnerProductWithCoins()
	{
		player.coins = 500;
		int pending = ApiPendingActions.Instance.getPendingCount();

		BuyInnerProductRoute.Params args = new BuyInnerProductRoute.Params(RefererCategory.LevelScene);
		args.immediateTransaction = true;
		bool? result = null;
		new BuyInnerProductRoute(null).startBuyInnerProductRoute(bombPack(300), args, delegate (bool success) { result = success; });

		Assert.True(result);
		Assert.Equal(200, CoinsManager.Instance.coinsQuantity);
		Assert.Equal(3, BoosterManager.Instance.getBoosterQuantity(Booster.Bomb));
		// The server learns of it through the pending actions.
		Assert.Equal(pending + 1, ApiPendingActions.Instance.getPendingCount());
	}

	[Fact]
	public void BuyInnerProductFallsBackToBuyingCoinsWhenShort()
	{
		player.coins = 100;
		TestScene scene = new GameObject("TestScene").AddComponent<TestScene>();

		BuyInnerProductRoute.Params args = new BuyInnerProductRoute.Params(RefererCategory.LevelScene);
		args.immediateTransaction = true;
		bool? result = null;
		scene.buyInnerProductRoute.startBuyInnerProductRoute(bombPack(300), args, delegate (bool success) { result = success; });
		EngineLoop.RunFrame();

		// Nothing is spent; the coins purchase is under way, so the coins route is busy.
		Assert.Null(result);
		Assert.Equal(100, CoinsManager.Instance.coinsQuantity);
		Assert.Equal(0, BoosterManager.Instance.getBoosterQuantity(Booster.Bomb));
		bool? second = null;
		scene.buyCoinsRoute.startBuyCoinsRoute(new BuyCoinsRoute.Params(RefererCategory.LevelScene), delegate (bool success) { second = success; });
		Assert.False(second);
	}

	[Fact]
	public void DailyBonusIsGivenOnceADay()
	{
		DailyBonusManager bonus = DailyBonusManager.Instance;
		Assert.True(bonus.isDailyBonusTime());

		int sector = bonus.getDailyBonusSector();
		Assert.InRange(sector, 1, DailyBonusManager.Sectors);
		BonusGift gift = bonus.getSectorGift(1);
		int coins = player.coins;

		bonus.getDailyBonusReward(gift);
		Assert.Equal(coins + gift.coins, player.coins);
		Assert.False(bonus.isDailyBonusTime());

		// A second time on the same day gives nothing.
		bonus.getDailyBonusReward(gift);
		Assert.Equal(coins + gift.coins, player.coins);

		// Taken yesterday: the next login offers it again.
		KeyValue.writeLong("dailybonus.used." + player.playerId, TimeUtilsMS.Now - TimeUtilsMS.MILLIS_IN_DAY);
		bonus.init();
		Assert.True(bonus.isDailyBonusTime());
	}

	[Fact]
	public void LevelPassedRaisesPlayerNextLevel()
	{
		LevelManager levels = LevelManager.Instance;
		Assert.Equal(1, levels.playerNextLevel);
		Assert.Equal(1, levels.activeCollection.id);
		Assert.NotNull(levels.getLevelById(1));
		int coins = player.coins;

		levels.setLevelScore(1, 1500, 0);

		Assert.Equal(2, levels.playerNextLevel);
		// The first pass pays the score in coins.
		Assert.Equal(coins + 1500, player.coins);
		Assert.Equal(1500, levels.getPlayerScore(player, 1));

		// A replay keeps the better score but does not move the player on or pay again.
		levels.setLevelScore(1, 2000, 0);
		Assert.Equal(2, levels.playerNextLevel);
		Assert.Equal(coins + 1500, player.coins);
		Assert.Equal(2000, levels.getPlayerScore(player, 1));

		// A level ahead of the next one is not a pass.
		levels.setLevelScore(4, 1000, 0);
		Assert.Equal(2, levels.playerNextLevel);

		Assert.Equal(levels.getCollectionByLevel(levels.getMaxLevelId()).id, levels.getLevelCollectionId(levels.getMaxLevelId()));
		Assert.Equal(0, levels.getLevelCollectionId(levels.getMaxLevelId() + 1));
		Assert.False(levels.isNoMoreLevel());
	}

	private class PiggyLog : Statistics2Provider
	{
		public readonly List<string> events = new List<string>();

		public override void logEvent(string eventName, StatisticsParameters parameters)
		{
			if (eventName == "Piggy Bank Event")
				events.Add(parameters.ToString());
		}
	}

	[Fact]
	public void PiggyBankLogsEnoughCoinsReachedOnce()
	{
		PiggyLog log = new PiggyLog();
		Statistics2.addProvider(log);
		PiggyEventManager.Instance.startPiggyEvent();
		player.piggyCoins = 900;

		// Two levels won in the event, as LevelScene plays them: the bank holds 1000, then 1100.
		for (int i = 0; i < 2; i++)
		{
			PiggyEventManager.Instance.onLevelStart();
			LevelManager.Instance.setLevelScore(LevelManager.Instance.playerNextLevel, 100, PiggyEventManager.Instance.getGeneratedPiggyCoinsForLevel());
		}

		Assert.Equal(1100, player.piggyCoins);
		Assert.Single(log.events, e => e.Contains("EnoughCoinsReached"));
	}

	[Fact]
	public void BoosterAppliedOnTheBoardIsSpent()
	{
		// Three bombs, as a pack bought earlier left them (Player.boosters is indexed by server id).
		player.boosters = new List<int> { 3 };

		Match3Config.init();
		LevelInfo level = LevelInfo.createFromJSON("{\"moves\": 20, \"colors\": 4, \"table\": [\".....\", \".....\", \".....\", \".....\", \".....\"], \"tasks\": [{\"type\": \"Fruits\", \"count\": 200}]}");
		ShuffleMatch3Core core = ShuffleMatch3Core.createGame(level, new List<Booster>());
		core.gameRunner.setAnimation(new GameObject().AddComponent<ConsoleAnimation>());
		core.startGame();
		core.gameRunner.startGame();

		// LevelScene.onBoosterUsed arms the booster the panel selected.
		List<Booster> spent = new List<Booster>();
		BoosterManager.Instance.signalBoosterUsed.AddListener(spent.Add);
		BoosterManager.Instance.signalBoosterSelected.AddListener(core.boosters.useBooster);
		BoosterManager.Instance.selectBooster(Booster.Bomb);
		Assert.Equal(3, BoosterManager.Instance.getBoosterQuantity(Booster.Bomb));

		Assert.True(core.input.onCellClick(new Point(2, 2)));
		Assert.Equal(2, BoosterManager.Instance.getBoosterQuantity(Booster.Bomb));
		Assert.Equal(new List<Booster> { Booster.Bomb }, spent);
	}
}
