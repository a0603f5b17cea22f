/*
 * Declares an interface with no members; LocalTaskManager implements it.
 */
namespace Renvetec.BusinessLayer.Tasks
{
    public interface ITaskManager
    {
    }
}
