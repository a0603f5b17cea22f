/*
 * Each public method names a route and its query values and hands them to Request. Request starts
 * a GET on one HttpClient shared by all instances, yields null on each step until the task
 * completes, and then calls the callback. The caller must step the enumerator to its end, as a
 * coroutine runner does, or the callback never runs.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Renvetec.Api.Common.Results;

namespace Renvetec.Common
{
    /// <summary>
    /// Sends the browsing requests to the Renvetec Server. Each request is a coroutine that answers its
    /// callback with the server's result, or null when no answer comes.
    /// </summary>
    public class RenvetecClient : IRenvetecClient
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        public string ServerAddress { get; set; }

        public IEnumerator GetFolderRequest(string path, string user, string deviceName, string workgroup, string cryptedPassword, Action<FoldersResult> onResult)
        {
            return Request("folders", onResult, ("path", path), ("user", user), ("password", cryptedPassword));
        }

        public IEnumerator GetFilesRequest(string path, string[] extensions, Action<FilesResult> onResult)
        {
            return Request("files", onResult, ("path", path), ("extensions", string.Join(",", extensions)));
        }

        public IEnumerator GetSharedFolders(string path, string user, string cryptedPassword, string workgroup, Action<SharedFoldersResult> onResult)
        {
            return Request("shares", onResult, ("path", path), ("user", user), ("password", cryptedPassword));
        }

        public IEnumerator TestCredentialRequest(FolderInfo path, string user, string cryptedPassword, Action<TestCredentialResult> onResult)
        {
            // The device sent is the folder's Name, not its Path.
            return Request("credential", onResult, ("device", path.Name), ("user", user), ("password", cryptedPassword));
        }

        private IEnumerator Request<T>(string route, Action<T> onResult, params (string Name, string Value)[] parameters) where T : class
        {
            // Null values are left out and the others are escaped, so \\srv\Films gives
            // path=%5C%5Csrv%5CFilms.
            string query = string.Join("&", parameters.Where(p => p.Value != null).Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value)));
            // A trailing slash on ServerAddress is dropped, so the URL is the same with or without
            // it.
            Task<string> answer = HttpClient.GetStringAsync(ServerAddress.TrimEnd('/') + "/" + route + "?" + query);
            while (answer.IsCompleted == false)
            {
                yield return null;
            }

            // A faulted or cancelled request reaches the callback as null.
            onResult(answer.Status == TaskStatus.RanToCompletion ? JsonConvert.DeserializeObject<T>(answer.Result) : null);
        }
    }
}
