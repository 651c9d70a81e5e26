using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.Printing.Printtypes
{
    /// <summary>
    /// The options of every list type of the printing screen, kept in PrintSettings.xml.
    /// </summary>
    public class PrintSettings : XmlSettings
    {
        /// <summary>
        /// Every list type the printing screen offers, in the order of its list type box.
        /// </summary>
        private static readonly Type[] KnownTypes =
        {
            typeof(PrintTypeStartlist), typeof(PrintTypeExecutionlist), typeof(PrintTypeSingleresults),
            typeof(PrintTypeTotalResult), typeof(PrintTypeAltEval), typeof(PrintTypeEnduranceResults),
            typeof(PrintTypeFlashQuotes), typeof(PrintTypeResultOverview), typeof(PrintTypeResultsQR),
            typeof(PrintTypeEntryOverview), typeof(PrintTypeInternationalConfirmationlist), typeof(PrintTypeFeelist),
            typeof(PrintTypeTimetable), typeof(PrintTypePivotchart)
        };

        public PrintSettings()
        {
            // The serializer must know every concrete type stored in the PrintTypes list.
            XmlExtraTypes.AddRange(KnownTypes);
            PrintTypes = new List<PrintType>();
        }

        public List<PrintType> PrintTypes { get; set; }

        /// <summary>
        /// Adds a default instance of every list type the file does not hold yet and puts them in
        /// the known order; stored options of the others are kept.
        /// </summary>
        public override void Init()
        {
            if (PrintTypes == null)
            {
                PrintTypes = new List<PrintType>();
            }
            foreach (var t in KnownTypes)
            {
                if (!PrintTypes.Any(p => p.GetType() == t))
                {
                    PrintTypes.Add((PrintType)Activator.CreateInstance(t));
                }
            }
            PrintTypes = PrintTypes.OrderBy(p => Array.IndexOf(KnownTypes, p.GetType())).ToList();
        }
    }
}
