// Stand-in for Unity's Coroutine: the handle StartCoroutine gives back.
namespace UnityEngine
{
    public class Coroutine
    {
    }
}
