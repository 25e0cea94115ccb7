/// <summary>
/// A step shown when the map opens (a pop-up or offer); calls back when done, whether or not it showed anything.
/// </summary>
public delegate void MiniRoute(GameScene scene, MiniRouteParams args, CallbackVoid callback);
