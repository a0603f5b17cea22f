/*
 * IsValid carries the outcome; WindowsBrowsingHelper leaves ErrorCode at NoError.
 */
using Renvetec.Api.Common.Errors;

namespace Renvetec.Api.Common.Results
{
    public class TestCredentialResult
    {
        public ErrorCode ErrorCode { get; set; }

        public bool IsValid { get; set; }
    }
}
