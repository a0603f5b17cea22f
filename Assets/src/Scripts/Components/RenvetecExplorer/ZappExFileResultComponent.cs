/*
 * Wraps one explorer list entry's data and exposes it through read-only properties, all of which
 * read from the object passed to SetData, so SetData should come first.
 */
using Assets.Scripts.Business.Results;
using Renvetec.Api.Common.Results;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components.RenvetecExplorer
{
    public class ZappExFileResultComponent : MonoBehaviour
    {
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static ZappExFileResultComponent Current;
        public static ZappExFileResultComponent LastSelected;
        public Image LogoImage, OptionsImage;
        public Text FileNameText;
        public Button Button;
        public GameObject PlayingMusicLogo;
        public Animator Animator;

        private bool _isActive = true, _isHighlighted;
        private ZappExFileResultData _data;
        private RenvetecExplorerComponent _parent;

        /// <summary>
        /// A file wins over a folder: with both set the file's Uri is returned, and with neither
        /// the result is null.
        /// </summary>
        public string ZappExFileResultPath => File != null ? File.Uri : 
            (Folder != null ? Folder.Path : null);

        public long FileSize => _data.FileSize;
        public string Extension => _data.Extension;
        public RenvetecExplorerButtonTypes ButtonType => _data.ButtonType;
        public FolderInfo Folder => _data.Folder;
        public global::Assets.Scripts.Business.Results.FileResult File => _data.File;
        public int Index { get; set; }

        /// <summary>
        /// Replaces the data, so later property reads reflect the new entry.
        /// </summary>
        public void SetData(ZappExFileResultData data)
        {
            _data = data;
        }
    }
}
