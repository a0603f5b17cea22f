using System;
using System.IO;
using System.Linq;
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

        public Configuration Configuration { get; } =
            JsonConvert.DeserializeObject<Configuration>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "RenvetecClient.json")));

        public bool IsRenvetecCloud => Configuration.RenvetecCloud;

        /// <summary>
        /// The files of the folder whose extension is one of the given ones.
        /// </summary>
        public FilesResult GetFilesFromUnity(string path, string[] extensions)
        {
            return new FilesResult
                   {
                       ErrorCode = ErrorCode.NoError,
                       Files = Directory.GetFiles(path)
                                        .Where(file => extensions.Contains(Path.GetExtension(file), StringComparer.OrdinalIgnoreCase))
                                        .Select(file => new FileResult { Uri = file })
                                        .ToArray()
                   };
        }
    }
}
