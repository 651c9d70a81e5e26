using System;

using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.Leica206Livedistance
{
    /// <summary>
    /// Interaction logic for Leica206LivedistanceSetting.xaml
    /// </summary>
    public class Leica206LivedistanceSetting : System.Windows.Controls.UserControl
    {
        private bool _contentLoaded;

        public Leica206LivedistanceSetting()
        {
            this.InitializeComponent();
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "10.0.12.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocator = new System.Uri("/norririo.competition;component/externaldevices/livedistance/leica206livedistance/leica206livedistancesetting.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
    }
}
