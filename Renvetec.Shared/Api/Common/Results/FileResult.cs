/*
 * One file in a FilesResult; Uri holds the file's path as browsed.
 */
namespace Renvetec.Api.Common.Results
{
    public class FileResult
    {
        public string Uri { get; set; }
    }
}
