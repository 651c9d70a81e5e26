/*
 * Shows download progress for an update. ProgressValue and ProgressMaximum are dependency
 * properties that both start at 0. The constructor that takes an AutoUpdater subscribes to its
 * progress event, and each event writes received and total bytes into them. The parameterless
 * constructor subscribes to nothing, so the values stay 0.
 */
using System.Windows;
using System.Windows.Controls;
using norririo.updater;
using System.ServiceModel;
using System.Windows.Threading;

namespace norririo.UI
{
    /// <summary>
    /// Interaktionslogik für ucUpdateProgress.xaml
    /// </summary>
    public partial class ucUpdateProgress : ucNorririoBase
    {
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(long), typeof(ucUpdateProgress), new PropertyMetadata(0L));

        public static readonly DependencyProperty ProgressMaximumProperty = DependencyProperty.Register("ProgressMaximum", typeof(long), typeof(ucUpdateProgress), new PropertyMetadata(0L));


        public long ProgressValue
        {
            get
            {
                return (long) GetValue(ProgressValueProperty);
            }
            set
            {
                SetValue(ProgressValueProperty, value);
            }
        }

        public long ProgressMaximum
        {
            get
            {
                return (long)GetValue(ProgressMaximumProperty);
            }
            set
            {
                SetValue(ProgressMaximumProperty, value);
            }
        }

        public ucUpdateProgress()
        {
            InitializeComponent();
        }

        public ucUpdateProgress(AutoUpdater autoUpdater)
        {
            InitializeComponent();

            autoUpdater.OnDownloadProgressChanged += AutoUpdater_OnDownloadProgressChanged;
        }

        /// <summary>
        /// Dispatcher.Invoke moves the update onto the control's own thread, as dependency
        /// properties require. SetCurrentValue changes the values without replacing any bindings on
        /// them.
        /// </summary>
        private void AutoUpdater_OnDownloadProgressChanged(long received, long total)
        {
            Dispatcher.Invoke(() =>
            {
                SetCurrentValue(ProgressValueProperty, received);
                SetCurrentValue(ProgressMaximumProperty, total);
                
            }, DispatcherPriority.Normal);
        }
    }
}
