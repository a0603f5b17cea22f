/*
 * Holds one check's state and its display text, which is looked up under keys such as
 * "Diagnostic.Yep". Setting Current raises PropertyChanged with a null name, which tells bindings
 * that every property changed, so Text refreshes too.
 */
using System.ComponentModel;
using Renvetec.Server.Traduces;

namespace Renvetec.Server.WPF
{
    /// <summary>
    /// The result of one diagnostic check.
    /// </summary>
    public class StateViewModel : INotifyPropertyChanged
    {
        public enum State
        {
            Def,
            Yep,
            Nop
        }

        private State _current;

        public event PropertyChangedEventHandler PropertyChanged;

        public State Current
        {
            get => _current;
            set
            {
                _current = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        public string Text => LocalizationComponent.TranslateText("Diagnostic." + _current);
    }
}
