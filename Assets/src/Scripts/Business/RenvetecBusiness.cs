/*
 * Holds the client's configuration, read once from RenvetecClient.json in the streaming assets,
 * and lists the files of a local folder that have the requested extensions. Both go through the
 * lazily created Instance, so the first access to Instance reads and parses the file.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Helpers.BrowsingHelpers;
using Newtonsoft.Json;
using Renvetec.Api.Common.Errors;
using Renvetec.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Business
{
    public class RenvetecBusiness
    {
        private static RenvetecBusiness _instance;
        public static RenvetecBusiness Instance => _instance ??= new RenvetecBusiness();

        /// <summary>
        /// This is read when the instance is built, so a missing or malformed file makes the first
        /// Instance access throw.
        /// </summary>
        public Configuration Configuration { get; } =
            JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "RenvetecClient.json")));

        public bool IsRenvetecCloud => Configuration.RenvetecCloud;

        /// <summary>
        /// The files of the folder whose extension is one of the given ones; an access-denied folder has
        /// none and its error is shown with the other browsing errors.
        /// </summary>
        public FilesResult GetFilesFromUnity(string path, string[] extensions)
        {
            string[] files = new string[0];
            // Only UnauthorizedAccessException is caught here; other errors from GetFiles, such as
            // a missing folder, reach the caller.
            try
            {
                files = Directory.GetFiles(path);
            }
            catch (UnauthorizedAccessException ex)
            {
                BrowsingErrorMessage.PrepareErrorMessageIfNeeded(ex);
            }

            // Extensions match without regard to case, so with [".mkv"] the file "D:\Movie.MKV" is
            // kept; subfolders are not searched.
            return new FilesResult
                   {
                       ErrorCode = ErrorCode.NoError,
                       Files = files
                                        .Where(file => extensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase))
                                        .Select(file => new FileResult { Uri = file })
                                        .ToArray()
                   };
        }
    }
}
