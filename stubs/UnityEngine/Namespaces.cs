// Stand-in for the Unity engine's sub-namespaces (and the I2 Localization plugin's) that src imports without using a type from them.
namespace UnityEngine.Rendering
{
}

namespace UnityEngine.UI
{
}

namespace UnityEngine.Purchasing
{
}

namespace I2.Loc
{
}

namespace UnityEngine.Assertions
{
}

namespace UnityEngine.Serialization
{
}
