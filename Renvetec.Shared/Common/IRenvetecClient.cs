/*
 * Declares an interface with no members; RenvetecClient implements it.
 */
namespace Renvetec.Common
{
    public interface IRenvetecClient
    {
    }
}
