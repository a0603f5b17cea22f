/*
 * Files from GetFiles; Files is null when ErrorCode reports a caught failure.
 */
using Renvetec.Api.Common.Errors;

namespace Renvetec.Api.Common.Results
{
    public class FilesResult
    {
        public ErrorCode ErrorCode { get; set; }

        public FileResult[] Files { get; set; }
    }
}
