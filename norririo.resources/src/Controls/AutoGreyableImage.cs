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
                    // Source is used as the colour bitmap. Gray32Float has no alpha, so the
                    // colour bitmap used as OpacityMask keeps the transparent areas transparent.
                    BitmapSource src = imgObj.Source as BitmapSource;
                    if ( src == null )
                        return;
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
                    // Re-enabling takes the colour source back when Source is still the
                    // converted bitmap set above.
                    FormatConvertedBitmap converted = imgObj.Source as FormatConvertedBitmap;
                    if ( converted != null )
                        imgObj.Source = converted.Source;
                    imgObj.OpacityMask = null;
                }
            }
        }
    }
}
