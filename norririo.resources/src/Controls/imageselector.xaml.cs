/*
 * Lets the user pick an image file and previews it. Choosing a file in the dialog writes
 * ImagePath, and the ImagePath change callback derives ImageSource from that path. Binding
 * ImagePath alone is enough to drive the preview, and any ImageSource set directly is replaced on
 * the next path change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace norririo.resources.Controls
{
    public partial class ImageSelector
    {
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register("ImagePath", typeof(string), typeof(ImageSelector),
            new FrameworkPropertyMetadata(OnImagePathChanged));

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageSelector));

        public string ImagePath
        {
            get => (string) GetValue( ImagePathProperty );
            set => SetValue( ImagePathProperty, value );
        }

        public ImageSource ImageSource
        {
            get => (ImageSource) GetValue( ImageSourceProperty );
            set => SetValue( ImageSourceProperty, value );
        }

        public ImageSelector()
        {
            InitializeComponent();
        }

        #region Event Handler

        private void FileOpen_OnClick(object sender, RoutedEventArgs e)
        {
            var fileDialog = new System.Windows.Forms.OpenFileDialog();

            // SetCurrentValue, rather than the property setter, keeps any binding on ImagePath in
            // place, so the chosen file flows back to a two-way bound source.
            if ( fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK )
                SetCurrentValue( ImagePathProperty, fileDialog.FileName );
        }

        #endregion

        #region Utility

        private static void OnImagePathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if ( d is not ImageSelector self )
                return;

            // A missing, empty or null path shows the packaged fallback icon. GetFullPath turns a
            // relative path into the absolute form that the Uri constructor needs.
            if ( System.IO.File.Exists( self.ImagePath ) )
                self.ImageSource = new BitmapImage( new Uri( System.IO.Path.GetFullPath( self.ImagePath ) ) );
            else
                self.ImageSource = new BitmapImage(
                    new Uri( "pack://application:,,,/norririo.resources;component/Resources/32/light/file.png" ) );
        }

        #endregion
    }
}
