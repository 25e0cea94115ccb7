// Stand-in for NGUI's UIToggle: holds its checked value; draws nothing.
public class UIToggle : UIWidgetContainer
{
	public bool value { get; set; } = true;
}
