// Stand-in for Unity's UI Text: holds what it shows.
namespace UnityEngine.UI
{
    public class Text
    {
        public string text { get; set; }

        public Color color { get; set; }
    }
}
