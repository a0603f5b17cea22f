/*
 * Maps each exact request path to a browsing call or to the configuration page, taking the
 * parameters from the query string; a parameter that is absent reads as null.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Renvetec.BusinessLayer.Api;
using Renvetec.BusinessLayer.BrowsingHelpers;
using Renvetec.BusinessLayer.Configuration;
using ServiceStack;

namespace Renvetec.Api
{
    /// <summary>
    /// What the app host hands each request to: the configuration page at "/" and the browsing requests.
    /// </summary>
    public class RenvetecService : IRenvetecService, IService
    {
        private readonly IBrowsingHelper _browsingHelper;

        public RenvetecService(IBrowsingHelper browsingHelper)
        {
            _browsingHelper = browsingHelper;
        }

        public object Any(string route, NameValueCollection query)
        {
            switch (route)
            {
                case "/":
                    // The page is read on every request, with each {Port} in it replaced by the
                    // configured port number.
                    return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigurationPage.html"))
                               .Replace("{Port}", ConfigurationManager.Configuration.Port.ToString());
                case "/folders":
                    return _browsingHelper.GetFolders(query["path"], query["user"], query["password"]);
                case "/files":
                    // Extensions come comma-separated, so extensions=.mkv,.mp4 gives [".mkv",
                    // ".mp4"].
                    return _browsingHelper.GetFiles(query["path"], query["extensions"].Split(','));
                case "/shares":
                    return _browsingHelper.GetSharedFolders(query["path"], query["user"], query["password"]);
                case "/credential":
                    return _browsingHelper.TestCredential(query["device"], query["user"], query["password"]);
                default:
                    // Routes match with case, so "/Files" falls here and the host answers 404.
                    return null;
            }
        }
    }
}
