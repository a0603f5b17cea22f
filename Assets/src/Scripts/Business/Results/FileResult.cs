/*
 * A client-side subclass of the API's FileResult that adds no members.
 */
namespace Assets.Scripts.Business.Results
{
    public class FileResult : Renvetec.Api.Common.Results.FileResult
    {
    }
}
