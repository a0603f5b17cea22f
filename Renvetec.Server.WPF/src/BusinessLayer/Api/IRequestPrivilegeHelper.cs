/*
 * Declares an interface with no members; LocalRequestPrivilegeHelper implements it.
 */
namespace Renvetec.BusinessLayer.Api
{
    public interface IRequestPrivilegeHelper
    {
    }
}
