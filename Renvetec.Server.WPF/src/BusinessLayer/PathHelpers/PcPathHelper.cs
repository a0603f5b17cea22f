/*
 * A class with no members that implements IPathHelper.
 */
namespace Renvetec.BusinessLayer.PathHelpers
{
    public class PcPathHelper : IPathHelper
    {
    }
}
