// Stand-in for Unity's UI Button: a field type only.
namespace UnityEngine.UI
{
    public class Button
    {
    }
}
