using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace norririo.resources.Controls
{
    /// <summary>
    /// Interaction logic for VerticalImageButton.xaml
    /// </summary>
    public partial class VerticalImageButton : Button
    {
        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(VerticalImageButton), new
                UIPropertyMetadata(""));

        public static readonly DependencyProperty ImgSrcProperty =
           DependencyProperty.Register("ImgSrc", typeof(ImageSource), typeof(VerticalImageButton), new
               UIPropertyMetadata(null));

        public static readonly DependencyProperty HoverImgSrcProperty =
           DependencyProperty.Register("HoverImgSrc", typeof(ImageSource), typeof(VerticalImageButton), new
               PropertyMetadata(null));
        /// <summary>
        /// The appearance comes entirely from the Button style in the XAML: an image stacked above
        /// a caption. The caption turns DradetraYellow while the mouse is over the button.
        /// </summary>
        public VerticalImageButton()
        {
            InitializeComponent();
        }

        public ImageSource HoverImgSrc
        {
            get { return (ImageSource)GetValue(HoverImgSrcProperty); }
            set { SetValue(HoverImgSrcProperty, value); }
        }


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ImageSource ImgSrc
        {
            get { return (ImageSource)GetValue(ImgSrcProperty); }
            set { SetValue(ImgSrcProperty, value); }
        }
    }
}
