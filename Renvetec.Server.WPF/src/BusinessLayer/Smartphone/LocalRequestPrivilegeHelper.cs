/*
 * A class with no members that implements IRequestPrivilegeHelper.
 */
namespace Renvetec.BusinessLayer.Smartphone
{
    public class LocalRequestPrivilegeHelper : Renvetec.BusinessLayer.Api.IRequestPrivilegeHelper
    {
    }
}
