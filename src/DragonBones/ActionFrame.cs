using System.Collections.Generic;

namespace DragonBones
{
    /// <internal />
    internal class ActionFrame
	{
	    /// <internal />
        public int frameStart;
	    /// <internal />
        public readonly List<int> actions = new List<int>();
	}
}
