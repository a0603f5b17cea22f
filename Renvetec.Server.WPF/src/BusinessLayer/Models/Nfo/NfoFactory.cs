/*
 * A class with no members that implements INfoFactory.
 */
namespace Renvetec.BusinessLayer.Models.Nfo
{
    public class NfoFactory : INfoFactory
    {
    }
}
