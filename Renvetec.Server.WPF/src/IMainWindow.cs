/*
 * Abstracts the window so other code can set its icon for a given state.
 */
namespace Renvetec.Server.WPF
{
    public interface IMainWindow
    {
        void SetIcon(StateViewModel.State state);
    }
}
