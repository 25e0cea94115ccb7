/// <summary>
/// Progress callback, given the percent done (0..100).
/// </summary>
public delegate void CallbackPercents(int percents);
