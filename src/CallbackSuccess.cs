/// <summary>
/// Callback told whether the operation succeeded.
/// </summary>
public delegate void CallbackSuccess(bool success);
