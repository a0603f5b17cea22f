using UnityEngine;

namespace Assets.Scripts.Components.FolderMobile
{
    public class FolderSelectComponent : MonoBehaviour
    {
        /// <summary>
        /// The names of the two local entry points.
        /// </summary>
        public const string RenvetecShareDrives = "Renvetec share drives";
        public const string LocalDrives = "Local drives";
    }
}
