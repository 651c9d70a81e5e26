/*
 * Holds a status text, a brush colour and status flags for WPF data binding. Each setter raises
 * PropertyChanged only when the new value differs from the stored one. Assigning the same value
 * again therefore triggers no binding refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using norririo.resources.Annotations;

namespace norririo.competition.UiHelper
{
    public class ExecutionStatus : INotifyPropertyChanged
    {
        private string _text;
        private Brush _color;
        private ExecutionStatusFlags _executionStatusFlags;

        public string Text
        {
            get => _text;
            set
            {
                if (value == _text)
                {
                    return;
                }

                _text = value;
                OnPropertyChanged();
            }
        }

        public Brush Color {
            get => _color;
            set
            {
                // Brush is a reference type, so the static Equals is used; it also copes with null
                // on either side.
                if (Equals(value, _color))
                {
                    return;
                }

                _color = value;
                OnPropertyChanged();
            }
        }

        public ExecutionStatusFlags ExecutionStatusFlags
        {
            get => _executionStatusFlags;
            set
            {
                if (value == _executionStatusFlags)
                {
                    return;
                }

                _executionStatusFlags = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
