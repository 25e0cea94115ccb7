/*
 * Sets up the match-3 rules. It registers the task types, limits the standard combinations to
 * colour ids 1 through 6, and adds one new instance of each board feature to the shared
 * FeatureManager. Launcher calls init from configureMatch3 inside basicInitSteps, which the
 * initMade flag lets run only once.
 */
using System.Collections.Generic;

public class Match3Config {

	public static void init() {
		TaskTypesConfig.registerTaskTypes ();

		// allowedColors is a static list, set here before any feature is created or registered.
		StandartCombinations.allowedColors = new List<int>() { 1, 2, 3, 4, 5, 6 };
		
		FeatureManager factory = FeatureManager.Instance;
		// Features are registered in call order; each layer feature is added just before the
		// like-named feature, as with FindUnderLayerFeature and FindUnderFeature, and PortalIn
		// comes before PortalOut.
		factory.addFeature (new CoreShuffleMatch3 ());
		factory.addFeature (new StandartCombinations ());
		factory.addFeature (new BetonFeature());
		factory.addFeature (new JellyFeature());
		factory.addFeature (new GrateFeature());
		factory.addFeature (new ShellFeature());
		factory.addFeature (new BlackShellFeature());
		factory.addFeature (new GumFeature());
		factory.addFeature (new ChocolateFeature());
		factory.addFeature (new ChocolateMakerFeature());
		factory.addFeature (new FindUnderLayerFeature());
		factory.addFeature (new FindUnderFeature());
		factory.addFeature (new SpiralFeature());
		factory.addFeature (new Collect1Feature());
		factory.addFeature (new Collect2Feature());
		factory.addFeature (new MoveDownLayerFeature());
		factory.addFeature (new MoveDown1Feature());
		factory.addFeature (new MoveDown2Feature());
		factory.addFeature (new MysteryCellFeature());
		factory.addFeature (new PositiveFlyingFeature());
		factory.addFeature (new NegativeFlyingFeature());
		factory.addFeature (new HoneyFeature());
        factory.addFeature (new BeeHoneyFeature());
		factory.addFeature (new FruitCreator5Feature());
		factory.addFeature (new RockFeature());
		factory.addFeature (new PortalInFeature());
		factory.addFeature (new PortalOutFeature());
		factory.addFeature (new MultiCakeFeature());
		factory.addFeature (new FruitCreator2Feature());
        factory.addFeature (new PlateFeature());
        factory.addFeature (new FruitCreator6Feature());

        // The big find-under pair keeps the same cover-layer-first order.
        factory.addFeature (new FindUnderBigCoverLayerFeature());
        factory.addFeature (new FindUnderBigFeature());

        // Chameleon comes as three numbered variants, while TimerFruit and ColorEater come as six
        // each.
        factory.addFeature (new Chameleon1Feature());
        factory.addFeature (new Chameleon2Feature());
        factory.addFeature (new Chameleon3Feature());

        factory.addFeature (new TimerFruit1Feature());
        factory.addFeature (new TimerFruit2Feature());
        factory.addFeature (new TimerFruit3Feature());
        factory.addFeature (new TimerFruit4Feature());
        factory.addFeature (new TimerFruit5Feature());
        factory.addFeature (new TimerFruit6Feature());
        
        factory.addFeature (new ColorEater1());
        factory.addFeature (new ColorEater2());
        factory.addFeature (new ColorEater3());
        factory.addFeature (new ColorEater4());
        factory.addFeature (new ColorEater5());
        factory.addFeature (new ColorEater6());

        factory.addFeature (new RollOutFeature());
	}
}
