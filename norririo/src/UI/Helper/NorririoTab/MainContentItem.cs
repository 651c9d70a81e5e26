using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using norririo.resources;

namespace norririo.UI.Helper.NorririoTab
{
    /// <summary>
    /// One open screen in the main window's tab strip; closing it asks the hosting window to drop it.
    /// </summary>
    public class MainContentItem : INotifyPropertyChanged, IClosableTab
    {
        private static readonly DependencyPropertyDescriptor TitleDescriptor =
            DependencyPropertyDescriptor.FromProperty(ucNorririoBase.TitleProperty, typeof(ucNorririoBase));

        private bool _isSelected;
        private UserControl _norririoBase;

        /// <summary>The screen; a change of it or of its Title announces Header.</summary>
        public UserControl NorririoBase
        {
            get => _norririoBase;
            set
            {
                if (_norririoBase is ucNorririoBase oldBase) TitleDescriptor.RemoveValueChanged(oldBase, NorririoBase_TitleChanged);
                _norririoBase = value;
                if (_norririoBase is ucNorririoBase newBase) TitleDescriptor.AddValueChanged(newBase, NorririoBase_TitleChanged);
                OnPropertyChanged();
                OnPropertyChanged(nameof(Header));
            }
        }

        private void NorririoBase_TitleChanged(object sender, System.EventArgs e) => OnPropertyChanged(nameof(Header));

        public INorririoTabHost ParentWindow { get; set; }

        /// <summary>The screen's title when it is a ucNorririoBase, else its type name.</summary>
        public string Header => (NorririoBase as ucNorririoBase)?.Title ?? NorririoBase?.GetType().Name;

        public bool IsSelected
        {
            get => _isSelected;
            set { if (_isSelected == value) return; _isSelected = value; OnPropertyChanged(); }
        }

        public void Close() => ParentWindow?.CloseTab(this);

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
