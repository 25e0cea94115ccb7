/// <summary>
/// Use existing widgets as different layouts
/// </summary>
[System.Serializable]
public class MultipleLayouts<TType>
{
   /// <summary>
   /// Holds the selected layout, serialized so the choice made in the inspector is kept.
   /// </summary>
   [UnityEngine.SerializeField] private TType _mode;
	
	public delegate void HideFunction(UnityEngine.GameObject obj);
		
	public HideFunction hideFn;
	
	/// <summary>
	/// Setting the layout applies it immediately through updateLayout.
	/// </summary>
	public TType layout
	{
		get { return _mode;}
		set 
		{
			_mode = value;
			updateLayout();
		}
	}
	
	[UnityEngine.SerializeField] private System.Collections.Generic.List<UIWidget> _layouts = new System.Collections.Generic.List<UIWidget>();
	
	/// <summary>
	/// Shows only active. The others are hidden through hideFn when one is set, otherwise
	/// deactivated. Null entries are skipped, and a null active hides every layout.
	/// </summary>
	private void makeLayoutActive(UIWidget active)
	{
		foreach(var layout in _layouts)
			if (layout != null)
		{
			if (System.Object.ReferenceEquals(layout, active))
			{
				layout.gameObject.SetActive(true);
			}
			else 
			if (hideFn != null)
			{
				hideFn(layout.gameObject);
			}
			else
			{
				layout.gameObject.SetActive(false);
			}
		}
	}
	
	public void updateLayout()
	{
		// TType must unbox to int, such as an int-backed enum. A mode of 2 shows _layouts[2], and
		// an out-of-range index hides all layouts.
		var index = (int)(object)_mode;
		
		UIWidget targetLayout = null;
		
		if (_layouts != null && index >= 0 && index < _layouts.Count)
			targetLayout = _layouts[index];
		
		makeLayoutActive(targetLayout);
	}
}
