/*
 * Browsing outcomes: NeedLogin for a refused logon, PathNotFound for the other caught failures.
 */
namespace Renvetec.Api.Common.Errors
{
    public enum ErrorCode
    {
        NoError,
        NeedLogin,
        PathNotFound
    }
}
