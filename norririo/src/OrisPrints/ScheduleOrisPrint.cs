/*
 * Defines the data carried by a schedule line and a weather record, and turns a weather record
 * into a small printable table. OrisWeatherBlock keeps the record it is given and builds the table
 * only when getContentBlock is called. It returns an empty RenderArea when there is nothing to
 * show. Otherwise it returns a three-row grid: a heading row, then start and end readings.
 */
using C1.C1Preview;
using System;
using System.Drawing;
using System.Windows;
using norririo.competition;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.OrisPrints
{
    /// <summary>
    /// Plain data holder for one scheduled item: a date and time, the event, round and heat group
    /// it refers to, whether a medal ceremony follows, and an alternative evaluation.
    /// </summary>
    public class OrisScheduleLine
    {
        public DateTime DateTime { set; get; }
        public Event Event { set; get; }
        public Round Round { set; get; }
        public HeatGroup HeatGroup { set; get; }
        public bool MedalCeremony { set; get; }
        public AlternativeEvaluation AlternativeEvaluation { set; get; }
    }

    /// <summary>
    /// Weather readings are held as strings, so whatever text is stored is printed unchanged with a
    /// unit appended.
    /// </summary>
    public class OrisWeather
    {
        public string StartWeather_Temp { set; get; }
        public string StartWeather_Humidity { set; get; }
        public string StartWeather_Condition { set; get; }

        public string EndWeather_Temp { set; get; }
        public string EndWeather_Humidity { set; get; }
        public string EndWeather_Condition { set; get; }
    }

    public class OrisWeatherBlock : BlockbasedPrintBlock
    {

        /// <summary>
        /// A static field shared by every weather block: a 6 pt generic sans-serif font used for
        /// the label and value cells.
        /// </summary>
        public static Font weatherFont = new Font(FontFamily.GenericSansSerif, 6);

        private readonly OrisWeather _weather;

        public OrisWeatherBlock(OrisWeather weth)
        {
            _weather = weth;
        }

        public override RenderObject getContentBlock()
        {
            var ret = new RenderArea();

            if (_weather == null)//old Versions
            {
                return ret;
            }

            // Only the start condition decides whether the table is drawn, so a record with end
            // readings but a blank start condition still prints nothing.
            if (string.IsNullOrWhiteSpace(_weather.StartWeather_Condition))
            {
                return ret;
            }

            // Three rows (heading, start, end) by four columns (label, temperature, humidity,
            // condition), all given the same width.
            var weatherTable = new RenderTable(3, 4);
            weatherTable.Style.Spacing.Left = new Unit(2, UnitTypeEnum.Millimeter);
            weatherTable.Style.Spacing.Right = new Unit(2, UnitTypeEnum.Millimeter);
            weatherTable.Cols[0].Width = new Unit(4, UnitTypeEnum.Millimeter);
            weatherTable.Cols[1].Width = new Unit(4, UnitTypeEnum.Millimeter);
            weatherTable.Cols[2].Width = new Unit(4, UnitTypeEnum.Millimeter);
            weatherTable.Cols[3].Width = new Unit(4, UnitTypeEnum.Millimeter);

            //First Row
            weatherTable.Cells[0, 0].RenderObject = new RenderText("Weather conditions", smallerBoldFont, AlignHorzEnum.Left);
            weatherTable.Cells[0, 1].RenderObject = new RenderText("Temperature", smallerBoldFont, AlignHorzEnum.Center);
            weatherTable.Cells[0, 2].RenderObject = new RenderText("Humidity", smallerBoldFont, AlignHorzEnum.Center);
            weatherTable.Cells[0, 3].RenderObject = new RenderText("Conditions", smallerBoldFont, AlignHorzEnum.Left);

            //Second Row
            weatherTable.Cells[1, 0].RenderObject = new RenderText("Start of the Event:", weatherFont, AlignHorzEnum.Left);
            weatherTable.Cells[2, 0].RenderObject = new RenderText("End of the Event:", weatherFont, AlignHorzEnum.Left);

            // Units are appended to the stored text, so "21" prints as "21°C". A null temperature
            // concatenates as empty and prints just "°C"; humidity behaves the same way with "%".
            weatherTable.Cells[1, 1].RenderObject = new RenderText(_weather.StartWeather_Temp + "°C", weatherFont, AlignHorzEnum.Center);
            weatherTable.Cells[1, 2].RenderObject = new RenderText(_weather.StartWeather_Humidity + "%", weatherFont, AlignHorzEnum.Center);
            // The start condition is already known to be non-blank here. For the end condition,
            // the ?? fallback turns a null into an empty cell.
            weatherTable.Cells[1, 3].RenderObject = new RenderText(_weather.StartWeather_Condition ?? "", weatherFont, AlignHorzEnum.Left);

            weatherTable.Cells[2, 1].RenderObject = new RenderText(_weather.EndWeather_Temp + "°C", weatherFont, AlignHorzEnum.Center);
            weatherTable.Cells[2, 2].RenderObject = new RenderText(_weather.EndWeather_Humidity + "%", weatherFont, AlignHorzEnum.Center);
            weatherTable.Cells[2, 3].RenderObject = new RenderText(_weather.EndWeather_Condition ?? "", weatherFont, AlignHorzEnum.Left);

            ret.Children.Add(weatherTable);
            return ret;
        }
    }
}
