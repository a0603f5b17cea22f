/*
 * Declares an interface with no members; LocalVideoHashToTypeRepository implements it.
 */
namespace Renvetec.Common.Core
{
    public interface IVideoHashToTypeRepository
    {
    }
}
