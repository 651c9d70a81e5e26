using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace norririo.resources.Controls
{
    /// <summary>
    /// Image that shows a grey copy of its Source while disabled and the colour original once
    /// enabled again.
    /// </summary>
    public class AutoGreyableImage : Image
    {
        static AutoGreyableImage()
        {
            // Overriding IsEnabled metadata makes every enable change swap Source.
            IsEnabledProperty.OverrideMetadata( typeof( AutoGreyableImage ), new FrameworkPropertyMetadata( true, new PropertyChangedCallback( OnAutoGreyScaleImageIsEnabledPropertyChanged ) ) );
        }

        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged( DependencyObject source, DependencyPropertyChangedEventArgs args )
        {
            AutoGreyableImage imgObj = source as AutoGreyableImage;
            bool val = Convert.ToBoolean( args.NewValue );
            if ( imgObj != null )
            {
                if ( !val )
                {
                    // Source is rebuilt from its URI string. Gray32Float has no alpha, so the
                    // colour bitmap used as OpacityMask keeps the transparent areas transparent.
                    BitmapImage src = new BitmapImage( new Uri( imgObj.Source.ToString() ) );
                    FormatConvertedBitmap bitMap = new FormatConvertedBitmap();
                    bitMap.BeginInit();
                    bitMap.Source = src;
                    bitMap.DestinationFormat = PixelFormats.Gray32Float;
                    bitMap.EndInit();
                    imgObj.Source = bitMap;
                    imgObj.OpacityMask = new ImageBrush( src );
                }
                else
                {
                    // Re-enabling expects Source to still be the converted bitmap set above and
                    // takes its colour source back.
                    imgObj.Source = ( ( FormatConvertedBitmap )imgObj.Source ).Source;
                    imgObj.OpacityMask = null;
                }
            }
        }
    }
}
