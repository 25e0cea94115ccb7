/// <summary>
/// The kinds of level aims and their texts. The names are the "type" values of a level's
/// "tasks"; features that have an aim look theirs up by the same name.
/// </summary>
public static class TaskTypesConfig
{
	/// <summary>
	/// Each value equals its constant's identifier, and the strings themselves are the keys.
	/// Changing a value breaks the match with level data and with features that look up their aim,
	/// while renaming only the identifier does not.
	/// </summary>
	public const string Fruits = "Fruits";
	public const string RollOut = "RollOut";
	public const string Jelly = "Jelly";
	public const string Beton = "Beton";
	public const string Shell = "Shell";
	public const string Chocolate = "Chocolate";
	public const string FindUnder = "FindUnder";
	public const string FindUnderBig = "FindUnderBig";
	public const string Collect1 = "Collect1";
	public const string Collect2 = "Collect2";
	public const string MoveDown1 = "MoveDown1";
	public const string MoveDown2 = "MoveDown2";
	public const string Honey = "Honey";
	public const string MultiCake = "MultiCake";
	public const string Plate = "Plate";
	public const string Chameleon = "Chameleon";
	public const string ColorEater = "ColorEater";

	/// <summary>
	/// Registers one AimInfo for each of the 17 constants above, two written out in full and
	/// fifteen through add. Calling it again registers every aim a second time.
	/// </summary>
	public static void registerTaskTypes()
	{
		// Only the two inline registrations use this local; add reads FeatureManager.Instance
		// again on each of its calls.
		FeatureManager manager = FeatureManager.Instance;
		// loseTextCount carries a "{count}" placeholder in the "{name}" form that Translation._
		// replaces from its args, and loseTextSome is the same message without a number. Hardness
		// runs from 1 to 3 across all the aims registered here.
		manager.registerTaskType(new AimInfo()
		{
			name = Fruits,
			hardness = 1f,
			description = "Collect the fruits!",
			winText = "All the fruits are collected!",
			loseTextCount = "You did not collect {count} fruits.",
			loseTextSome = "You did not collect all the fruits."
		});
		// RollOut gets hardness 2, twice that of Fruits.
		manager.registerTaskType(new AimInfo()
		{
			name = RollOut,
			hardness = 2f,
			description = "Spread the carpet over the field!",
			winText = "The carpet covers the field!",
			loseTextCount = "{count} cells are not covered yet.",
			loseTextSome = "Some cells are not covered yet."
		});
		// The aims of the board features; each feature looks its own up by name.
		add(Jelly, 1f, "Collect the jam for the bear!", "All the jam is collected!", "{count} jam cells are left.", "Some jam is left.");
		add(Beton, 1.5f, "Break the wooden boxes!", "All the boxes are broken!", "{count} boxes are left.", "Some boxes are left.");
		add(Shell, 1.5f, "Feed the penguin with the fish!", "The penguin has all its fish!", "{count} fish are left.", "Some fish are left.");
		add(Chocolate, 1.5f, "Clear the chocolate!", "All the chocolate is cleared!", "{count} chocolate cells are left.", "Some chocolate is left.");
		add(FindUnder, 2f, "Find the lost little pandas!", "All the pandas are found!", "{count} pandas are still lost.", "Some pandas are still lost.");
		// FindUnderBig has the top hardness, 3, which it shares with both MoveDown aims;
		// FindUnder, the smaller variant, has 2.
		add(FindUnderBig, 3f, "Find the lost animals!", "All the animals are found!", "{count} animals are still lost.", "Some animals are still lost.");
		add(Collect1, 1.5f, "Collect the toys!", "All the toys are collected!", "{count} toys are left.", "Some toys are left.");
		add(Collect2, 1.5f, "Collect the presents!", "All the presents are collected!", "{count} presents are left.", "Some presents are left.");
		// MoveDown1 and MoveDown2 get identical hardness and texts, so only the name tells these
		// two aims apart.
		add(MoveDown1, 3f, "Move the animals down to the ball!", "All the animals are down!", "{count} animals are not down yet.", "Some animals are not down yet.");
		add(MoveDown2, 3f, "Move the animals down to the ball!", "All the animals are down!", "{count} animals are not down yet.", "Some animals are not down yet.");
		add(Honey, 1.5f, "Collect the honey for the bear!", "The bear has all its honey!", "{count} honey cells are left.", "Some honey is left.");
		add(MultiCake, 2f, "Collect all the ships!", "All the ships are collected!", "{count} ships are left.", "Some ships are left.");
		add(Plate, 1f, "Fill all the plates!", "All the plates are filled!", "{count} plates are left.", "Some plates are left.");
		add(Chameleon, 1.5f, "Collect the chameleons!", "All the chameleons are collected!", "{count} chameleons are left.", "Some chameleons are left.");
		add(ColorEater, 1.5f, "Feed the hungry animals!", "All the animals are fed!", "{count} animals are still hungry.", "Some animals are still hungry.");
	}

	/// <summary>
	/// Every parameter but hardness is a string, so swapping description, winText or the two lose
	/// texts at a call site still compiles and only shows up as a wrong message in the game.
	/// </summary>
	static void add(string name, float hardness, string description, string winText, string loseTextCount, string loseTextSome)
	{
		// Builds the same AimInfo as the two inline initializers in registerTaskTypes, so an aim
		// registered either way reaches registerTaskType in the same shape.
		FeatureManager.Instance.registerTaskType(new AimInfo()
		{
			name = name,
			hardness = hardness,
			description = description,
			winText = winText,
			loseTextCount = loseTextCount,
			loseTextSome = loseTextSome
		});
	}
}
