/// <summary>
/// Handler for one swap; the super, line and bomb objects each supply one.
/// </summary>
public delegate bool SwipeComboProcessor(SwipeInfo info, bool detonate);
