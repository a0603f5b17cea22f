using UnityEngine;

namespace Assets.Scripts.Components.UI
{
    /// <summary>
    /// Shows the loading indicator while at least one LoadingItem is alive.
    /// </summary>
    public class LoadingSingleton : MonoBehaviour
    {
        public static LoadingSingleton Instance { get; private set; }

        public GameObject LoadingIndicator;

        private void Awake()
        {
            Instance = this;
        }

        public void Refresh()
        {
            LoadingIndicator.SetActive(LoadingItem.Compteur > 0);
        }
    }
}
