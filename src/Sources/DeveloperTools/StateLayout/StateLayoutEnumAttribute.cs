using System;

namespace Sources.DeveloperTools.StateLayout
{
	/// <summary>
	/// Marks an enum whose values name the states of a StateLayout (the editor offers these enums
	/// when a layout's states are set up).
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum)]
	public class StateLayoutEnumAttribute : Attribute
	{
	}
}
