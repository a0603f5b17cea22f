// Stand-in for Unity's UI Image: a field type only.
namespace UnityEngine.UI
{
    public class Image
    {
    }
}
