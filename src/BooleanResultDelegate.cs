/// <summary>
/// A callback that takes no arguments and answers true or false.
/// </summary>
public delegate bool BooleanResultDelegate();
