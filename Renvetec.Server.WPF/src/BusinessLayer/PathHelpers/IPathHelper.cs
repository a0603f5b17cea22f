/*
 * Declares an interface with no members; PcPathHelper implements it.
 */
namespace Renvetec.BusinessLayer.PathHelpers
{
    public interface IPathHelper
    {
    }
}
