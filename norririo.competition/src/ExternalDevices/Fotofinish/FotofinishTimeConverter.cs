/*
 * Multi-value converter that shows the first bound value, a FotofinishSingleResult, through
 * GetTimeString without unit. Anything else, or a Value of zero or below, yields an empty string,
 * and converting back throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace norririo.competition.ExternalDevices.Fotofinish {
   public class FotofinishTimeConverter : DependencyObject, System.Windows.Data.IMultiValueConverter {
      /// <summary>
      /// Overwritten by each Convert call and read only within that call.
      /// </summary>
      private FotofinishSingleResult _sourceElement;

      public object Convert(object[] values, System.Type targetType, object parameter, System.Globalization.CultureInfo culture) {
         _sourceElement = values[0] as FotofinishSingleResult;
         if (_sourceElement == null) return "";
         if (_sourceElement.Value == 0.0) return "";
         if (_sourceElement.Value < 0) return "";


         return _sourceElement.GetTimeString();
      }

      public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture) => throw new NotSupportedException();
   }
}
