/*
 * Picks a row colour for a photo-finish result from three bound values: the result and two
 * execution containers. It finds the container whose current heat group matches the result's,
 * takes that container's submission type, and colours the row by what ResultInHg returns for that
 * type.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

using norririo.competition.ExternalDevices.Fotofinish;
using norririo.UI;
using norririo.competition;

namespace norririo.timingclient
{
    public class SingleResultColorConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            FotofinishSingleResult fotofinishResult = values[0] as FotofinishSingleResult;
            ucExecutionDropContainer fotofinishExecution_dg = (ucExecutionDropContainer)values[1];
            ucExecutionDropContainer fotofinishExecution_direct = (ucExecutionDropContainer)values[2];

            if (fotofinishResult == null)
                return Brushes.White;

            FotofinishSubmissionType submissionType;

            // The first container is checked first, so if both show the same heat group, its
            // submission type wins.
            if (fotofinishResult.HeatGroup == fotofinishExecution_dg.CurrentHeatGroup)
                submissionType = fotofinishExecution_dg.FotofinishSubmissionType;
            else if (fotofinishResult.HeatGroup == fotofinishExecution_direct.CurrentHeatGroup)
                submissionType = fotofinishExecution_direct.FotofinishSubmissionType;
            else // maybe HeatGroup of current Result is deleted
                return Brushes.White;

            bool? inHg = fotofinishResult.ResultInHg(submissionType);

            // White covers a missing result, an unmatched heat group or a null answer; salmon
            // means false and lime green means true.
            if(inHg == null)
                return Brushes.White;

            if (inHg == false)
                return Brushes.Salmon;
            else
                return Brushes.LimeGreen;
        }

        /// <summary>
        /// Only one-way bindings can use this converter.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
