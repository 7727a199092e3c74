// Stand-in for the UnityEngine types the plug-in and the game's stand-in derive from.
namespace UnityEngine
{
    public class MonoBehaviour
    {
    }
}

namespace UnityEngine.Networking
{
    public class MessageBase
    {
    }
}
