/*
 * Canvas preview surface. AddChildren adds an object's element only once, and every call updates
 * its size and position. Rendering the same object again therefore moves it instead of duplicating
 * it.
 */
using System.Windows.Controls;
using norririo.competition.ExternalDevices.VideoOutput.OutputDesigns;

namespace norririo.competition.ExternalDevices.VideoOutput.DradetraVideowall.VideoDesigns
{
    public partial class ucVideoOutput : UserControl
    {
        public ucVideoOutput()
        {
            InitializeComponent();
        }

        public void ClearChildren()
        {
            cv_Drawing.Children.Clear();
        }

        public void AddChildren(OutputObject child)
        {
            // PreviewFrameworkElement must be non-null here.
            if (!cv_Drawing.Children.Contains(child.PreviewFrameworkElement))
                cv_Drawing.Children.Add(child.PreviewFrameworkElement);
            child.PreviewFrameworkElement.Width = child.Width;
            child.PreviewFrameworkElement.Height = child.Height;
            Canvas.SetLeft(child.PreviewFrameworkElement, child.X);
            Canvas.SetTop(child.PreviewFrameworkElement, child.Y);
        }
    }
}
