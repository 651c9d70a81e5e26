/*
 * Shows an element for exactly one communication layer. The bound value and the converter
 * parameter must both be CommunicationLayer values and equal. Every other case returns Collapsed,
 * including a null value or a parameter of another type such as a string.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using norririo.resources.DeviceInterfaces;
using norririo.resources;


using BRARETEC.Communication;

namespace norririo.competition.ExternalDevices.Converter
{
    public class CommunicationLayerToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            if (!(value is BRARETEC.Communication.CommunicationLayer))
            {
                return Visibility.Collapsed;
            }

            var layer = (CommunicationLayer)value;

            if (!(parameter is BRARETEC.Communication.CommunicationLayer))
            {
                return Visibility.Collapsed;
            }

            var layerToShow = (CommunicationLayer)parameter;

            // For example, value TcpServer with parameter TcpServer gives Visible, while TcpClient
            // with TcpServer gives Collapsed.
            if (layer == layerToShow)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }


        /// <summary>
        /// The conversion is one-way only; converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
