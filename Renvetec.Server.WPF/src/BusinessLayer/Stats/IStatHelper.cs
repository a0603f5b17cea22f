/*
 * Declares an interface with no members; LocalStatHelper implements it.
 */
namespace Renvetec.BusinessLayer.Stats
{
    public interface IStatHelper
    {
    }
}
