/*
 * Declares an interface with no members; NfoFactory implements it.
 */
namespace Renvetec.BusinessLayer.Models.Nfo
{
    public interface INfoFactory
    {
    }
}
