/*
 * Declares an interface with no members; LocalSecurityHelper implements it.
 */
namespace Renvetec.BusinessLayer.Security
{
    public interface ISecurityHelper
    {
    }
}
