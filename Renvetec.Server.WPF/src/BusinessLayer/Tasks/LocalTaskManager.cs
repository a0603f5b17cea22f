/*
 * A class with no members that implements ITaskManager.
 */
namespace Renvetec.BusinessLayer.Tasks
{
    public class LocalTaskManager : ITaskManager
    {
    }
}
