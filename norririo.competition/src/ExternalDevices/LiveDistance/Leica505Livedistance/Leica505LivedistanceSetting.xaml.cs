using System;

using System.Windows;
using System.Windows.Controls;

namespace norririo.competition.ExternalDevices.LiveDistance.Leica505Livedistance
{
    public class Leica505LivedistanceSetting : System.Windows.Controls.UserControl
    {
        private bool _contentLoaded;

        public Leica505LivedistanceSetting()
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
            System.Uri resourceLocator = new System.Uri("/norririo.competition;component/externaldevices/livedistance/leica505livedistance/leica505livedistancesetting.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocator);
        }
    }
}
