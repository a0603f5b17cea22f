/*
 * A class with no members that implements ISecurityHelper.
 */
namespace Renvetec.BusinessLayer.Security
{
    public class LocalSecurityHelper : ISecurityHelper
    {
    }
}
