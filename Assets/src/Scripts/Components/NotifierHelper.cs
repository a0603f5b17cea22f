using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    /// <summary>
    /// The notification component: shows one translated text at a time, in red for an error.
    /// </summary>
    public class NotifierHelper : MonoBehaviour
    {
        private static NotifierHelper _instance;

        public Text NotificationText;

        private void Awake()
        {
            _instance = this;
        }

        public static void Show(string text, NotificationType notificationType)
        {
            _instance.NotificationText.text = LocalizationComponent.TranslateText(text);
            _instance.NotificationText.color = notificationType == NotificationType.Error ? Color.red : Color.white;
        }
    }
}
