/*
 * Competition entries listed from the Alabus meeting interface, implementing IExternalCompetition.
 * AlabusCompetition derives its external ID provider from the event type and category strings,
 * turns a qualification option into a number, and colours entries by upload and start-date state.
 * AlabusCompetition_ALT is a smaller form that always reports the GARNEMEX_Alabus provider and
 * colours entries with the same rules.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Dradetra.Athletics.Enums;
using norririo.resources;
using norririo.resources.Enums;
namespace norririo.resources.ExternalInterfaces.GARNEMEX.MeetingData
{
    public class AlabusCompetition_ALT : IExternalCompetition
    {
        public ExternalIdProvider? Provider { get { return ExternalIdProvider.GARNEMEX_Alabus; } }

        public string id { get; set; }
        public string Name { get; set; }
        public DateTime? datStart { get; set; }
        public DateTime? datResultsUploaded { get; set; }


        /// <summary>
        /// Green once results are uploaded. Otherwise red when more than seven days have passed
        /// since the start date, and yellow in all remaining cases.
        /// </summary>
        public SolidColorBrush Coloring
        {
            get
            {
                if (datResultsUploaded != null)
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else
                {
                    if ((DateTime.Now - datStart) > TimeSpan.FromDays(7))
                    {
                        return new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        return new SolidColorBrush(Colors.Yellow);
                    }
                }
            }
        }
    }

    public class AlabusCompetition : IExternalCompetition
    {
        // This is damn delicate, do not touch arbitrarily. This is carefully used in NORRIRIO
        public string id { get { return EventId; } set { EventId = value; } }
        /// <summary>
        /// Svm, normal and unknown events share the general Alabus provider. The youth project
        /// types and the kids cup each get their own provider, so IDs from those series are kept
        /// apart.
        /// </summary>
        public ExternalIdProvider? Provider
        {
            get
            {
                switch (EventTypeParsed)
                {
                    case AlabusEventType.Unknown:
                    case AlabusEventType.Normal:
                    case AlabusEventType.SVM:
                        return ExternalIdProvider.GARNEMEX_Alabus;

                    case AlabusEventType.VisanaSprint:
                        return ExternalIdProvider.GARNEMEX_Nachwuchssprint;

                    case AlabusEventType.MilleGruyere:
                        return ExternalIdProvider.GARNEMEX_Nachwuchs1000;

                    case AlabusEventType.AthleticCup:
                        return ExternalIdProvider.GARNEMEX_AthleticCup;

                    case AlabusEventType.UbsKidsCup:
                        return ExternalIdProvider.GARNEMEX_UKC;

                    default:
                        return ExternalIdProvider.GARNEMEX_Alabus;

                }
            }
        }

        public string EventId { get; set; }
        public string EventName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? datResultsUploaded { get; set; }
        public string City { get; set; }

        /// <summary>
        /// Computed on every read from EventType and EventCategory after removing their Lov.Sat
        /// prefixes and lowercasing. For example, Lov.Sat.EventType.SVM gives SVM. A youth project
        /// event is classified by substring matches on its category, and any category that matches
        /// none of them falls through to Normal. Only a blank EventType, or a youth project with a
        /// blank category, gives Unknown.
        /// </summary>
        public AlabusEventType EventTypeParsed
        {
            get
            {
                if (string.IsNullOrWhiteSpace(EventType))
                {
                    return AlabusEventType.Unknown;
                }
                else
                {
                    var ev = EventType.Replace("Lov.Sat.EventType.", "").ToLowerInvariant();

                    if (ev == "svm")
                    {
                        return AlabusEventType.SVM;
                    }

                    if (ev == "ubskidscup")
                    {
                        return AlabusEventType.UbsKidsCup;
                    }

                    if (ev == "nachwuchsprojekte")
                    {
                        if (string.IsNullOrWhiteSpace(EventCategory))
                        {
                            return AlabusEventType.Unknown;
                        }
                        else
                        {
                            var cat = EventCategory.Replace("Lov.Sat.EventCategory.", "").ToLowerInvariant();
                            if (cat.Contains("migrossprint"))
                            {
                                return AlabusEventType.VisanaSprint;
                            }

                            else if (cat.Contains("millegru"))
                            {
                                return AlabusEventType.MilleGruyere;
                            }

                            else if (cat.Contains("erdgasathletic"))
                            {
                                return AlabusEventType.AthleticCup;
                            }
                            
                        }
                    }
                }

                return AlabusEventType.Normal;

            }
        }

        public string qualificationForNextStage { get; set; }
        /// <summary>
        /// Number of athletes per category who qualify directly for the next stage, read from the
        /// option text. For example, the Top3PerCategory option gives 3. Null and any unlisted text
        /// give 0, the same as NoDirectQualification.
        /// </summary>
        public int BigQKids
        {
            get
            {
                switch (qualificationForNextStage)
                {
                    case "Lov.Sat.NWPQualificationForNextStage.NoDirectQualification":
                        return 0;


                    case "Lov.Sat.NWPQualificationForNextStage.WinnerPerCategory":
                        return 1;

                    case "Lov.Sat.NWPQualificationForNextStage.Top2PerCategory":
                        return 2;

                    case "Lov.Sat.NWPQualificationForNextStage.Top3PerCategory":
                        return 3;

                    case "Lov.Sat.NWPQualificationForNextStage.Top4PerCategory":
                        return 4;

                    case "Lov.Sat.NWPQualificationForNextStage.Top5PerCategory":
                        return 5;

                    case "Lov.Sat.NWPQualificationForNextStage.Top6PerCategory":
                        return 6;

                    case "Lov.Sat.NWPQualificationForNextStage.Top7PerCategory":
                        return 7;

                    case "Lov.Sat.NWPQualificationForNextStage.Top8PerCategory":
                        return 8;

                    case "Lov.Sat.NWPQualificationForNextStage.Top9PerCategory":
                        return 9;

                    case "Lov.Sat.NWPQualificationForNextStage.Top10PerCategory":
                        return 10;

                    default:
                        return 0;
                }
            }

        }
        public string EventCategory { get; set; }
        public string EventType { get; set; }

        public SolidColorBrush Coloring
        {
            get
            {

            
                if (datResultsUploaded != null)
                {
                    return new SolidColorBrush(Colors.Green);
                }
                else
                {
                    // Subtracting from a null StartDate yields a null TimeSpan, the comparison is
                    // then false, and an entry without a start date is shown yellow.
                    if ((DateTime.Now - StartDate) > TimeSpan.FromDays(7))
                    {
                        return new SolidColorBrush(Colors.Red);
                    }
                    else
                    {
                        return new SolidColorBrush(Colors.Yellow);
                    }
                }



            }
        }
    }
}
