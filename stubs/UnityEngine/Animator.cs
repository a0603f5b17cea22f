// Stand-in for Unity's Animator: a field type only.
namespace UnityEngine
{
    public class Animator
    {
    }
}
