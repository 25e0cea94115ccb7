/// <summary>
/// Callback with no argument, called when something has finished.
/// </summary>
public delegate void CallbackVoid();
