/*
 * A class with no members that implements IStatHelper.
 */
namespace Renvetec.BusinessLayer.Stats
{
    public class LocalStatHelper : IStatHelper
    {
    }
}
