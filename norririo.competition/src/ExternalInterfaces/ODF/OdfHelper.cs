/*
 * Builds an ODF communication document from a local Communication and turns it into XML text.
 * CommunicationToOdf fills a tree of XmlSerializer-annotated classes (OdfBody, then Competition
 * with ExtendedInfos and Communication, then Decision). It uses fixed header values, timestamps
 * from the communication's creation time and, when the communication concerns an event, round or
 * heat group, that item's code and names. Serialize then writes the tree through an XmlWriter with
 * a chosen encoding. The local Competition and Communication classes shadow the domain types of
 * the same names, so the parameter type is fully qualified.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace norririo.competition.ExternalInterfaces.ODF
{
    public static class OdfHelper
    {
        public static string Serialize(OdfBody body)
        {
            return Serialize(Encoding.UTF8, body);
        }
        public static string Serialize(Encoding encoding, OdfBody body)
        {
            StreamReader reader = null;
            MemoryStream memStream = null;

            try
            {

                var serializer = new XmlSerializer(typeof(OdfBody));


                // The XML is written to bytes rather than a StringWriter so the declaration names
                // the given encoding; an XmlWriter over a StringWriter declares UTF-16. Reading
                // the bytes back with the same encoding yields indented XML text.
                memStream = new MemoryStream();
                //HACK Um korrektes XML mit der richtigen Kodierung zu schreiben

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                XmlWriter xmlWriter = XmlWriter.Create(memStream, settings);
                serializer.Serialize(xmlWriter, body);

                //HACK Um korrektes XML mit der richtigen Kodierung zu schreiben

                memStream.Seek(0, SeekOrigin.Begin);

                reader = new StreamReader(memStream, encoding);
                return reader.ReadToEnd();
            }
            finally
            {
                // Disposing the reader also closes the stream, and a second dispose of a
                // MemoryStream is harmless. Both are null-checked in case an exception came before
                // they were created.
                reader?.Dispose();
                memStream?.Dispose();
            }
        }

        /// <summary>
        /// Needs comm.CreatedOn to have a value, since Value throws otherwise. The publish time
        /// also dereferences comm.Competition, so it must be non-null.
        /// </summary>
        public static OdfBody CommunicationToOdf(norririo.competition.Communication comm)
        {
            var mapper = new OdfEventMapper();

            var body = new OdfBody();
            body.DocumentType = "DT_COMMUNICATION";
            // Date and LogicalDate are the same calendar day. Time keeps only hours and minutes of
            // the creation time, so 14:05:30 becomes "14:05".
            body.Date = comm.CreatedOn.Value.Date.ToString("yyyy-MM-dd");
            body.LogicalDate = body.Date;
            body.Time = comm.CreatedOn.Value.TimeOfDay.ToString(@"hh\:mm");
            body.Source = "STAATH1";
            // Null when the communication has no competition.
            body.CompetitionCode = comm.Competition?.GetExternalId(Dradetra.Athletics.Enums.ExternalIdProvider.EAA_ODF_Code);
            body.FeedFlag = "P";
            body.DocumentSubtype = "NOTICE";
            // The item number is used twice: as the numeric DocumentSubcode here and as the
            // ItemNum string on the decision.
            body.DocumentSubcode = comm.ItemNumber;
            body.Version = 1;

            body.Competition = new Competition
            {
                Gen = "SOG-2024-GEN-V3.7",
                Sport = "SOG-2024-ATH-3.4",
                Codes = "SOG-2024-CC-V4.20"
            };


            body.Competition.ExtendedInfos = new ExtendedInfos();

            body.Competition.ExtendedInfos.SportDescription = new SportDescription();
            body.Competition.ExtendedInfos.SportDescription.DisciplineName = "Athletics";


            body.Competition.ExtendedInfos.VenueDescription = new VenueDescription();
            body.Competition.ExtendedInfos.VenueDescription.Venue = "STA";
            body.Competition.ExtendedInfos.VenueDescription.VenueName = comm.Competition?.LocationName;





            // PublishTime is the creation time followed directly by the competition's Timezone
            // text. IssuedTime below reuses it, so both attributes always match.
            body.Competition.Communication = new Communication()
            {
                PublishTime = comm.CreatedOn.Value.ToString("yyy-MM-ddTHH:mm:ss") + comm.Competition.Timezone
            };




            body.Competition.Communication.Decision = new Decision();
            body.Competition.Communication.Decision.ItemNum = comm.ItemNumber.ToString();
            body.Competition.Communication.Decision.IssuedTime = body.Competition.Communication.PublishTime;
            body.Competition.Communication.Decision.AffectsRES = comm.AffectsResults ? "Y" : "N";
            body.Competition.Communication.Decision.AffectsSCH = comm.AffectsSchedule ? "Y" : "N";
            body.Competition.Communication.Decision.AffectsOTH = comm.AffectsOther ? "Y" : "N";

            // Both titles are always joined, so an empty secondary title leaves a trailing " - ".
            body.Competition.Communication.Decision.Subtitle = comm.TitleMain + " - " + comm.TitleSecondary;
            body.Competition.Communication.Decision.Summary = comm.Content;
            body.Competition.Communication.Decision.IssuedBy = comm.Issuer;

            // Only an Event, Round or HeatGroup sets DocumentCode and the names. For any other
            // concerned object DocumentCode stays null, and so does Unit.
            var concerns = comm.GetConcernedObject();
            if (concerns != null)
            {
                if (concerns is Event concernedEvent)
                {

                    var eventID = mapper.GetCodeForEvent(concernedEvent);

                    body.DocumentCode = eventID;
                    body.Competition.ExtendedInfos.SportDescription.EventName = concernedEvent.ExtraNames.Print.LongName;
                    // Gender is "M" only for Male; Female, Mixed and every other value give "W",
                    // here and in the two branches below.
                    body.Competition.ExtendedInfos.SportDescription.Gender = concernedEvent.Gender == Dradetra.Athletics.Enums.Gender.Male ? "M" : "W";
                }
                else if (concerns is Round concernedRound)
                {
                    // For a round, EventName comes from its parent event and SubEventName from the
                    // round itself. A heat group takes EventName from its round's event and
                    // SubEventName from itself.
                    var roundID = mapper.GetCodeForRound(concernedRound);

                    body.DocumentCode = roundID;
                    body.Competition.ExtendedInfos.SportDescription.EventName = concernedRound.Event.ExtraNames.Print.LongName;
                    body.Competition.ExtendedInfos.SportDescription.SubEventName = concernedRound.ExtraNames.Print.LongName;
                    body.Competition.ExtendedInfos.SportDescription.Gender = concernedRound.Event.Gender == Dradetra.Athletics.Enums.Gender.Male ? "M" : "W";
                }
                else if (concerns is HeatGroup heat)
                {
                    var heatgroupId = mapper.GetCodeForHeatgroup(heat);

                    body.DocumentCode = heatgroupId;
                    body.Competition.ExtendedInfos.SportDescription.EventName = heat.Round.Event.ExtraNames.Print.LongName;
                    body.Competition.ExtendedInfos.SportDescription.SubEventName = heat.ExtraNames.Print.LongName;
                    body.Competition.ExtendedInfos.SportDescription.Gender = heat.Round.Event.Gender == Dradetra.Athletics.Enums.Gender.Male ? "M" : "W";
                }

                // Unit repeats DocumentCode, so the decision points at the same event, round or
                // heat group code as the document.
                body.Competition.Communication.Decision.Unit = body.DocumentCode; //Mappen auf Ziel
            }




            return body;
        }



    }

    /// <summary>
    /// These classes mirror the ODF XML. XmlAttribute properties become attributes, XmlElement
    /// properties become child elements, and XmlText properties become the element's text. Null
    /// strings and objects are left out of the output.
    /// </summary>
    [XmlRoot(ElementName = "SportDescription")]
    public class SportDescription
    {
        [XmlAttribute(AttributeName = "DisciplineName")]
        public string DisciplineName { get; set; }
        [XmlAttribute(AttributeName = "EventName")]
        public string EventName { get; set; }
        [XmlAttribute(AttributeName = "SubEventName")]
        public string SubEventName { get; set; }
        [XmlAttribute(AttributeName = "Gender")]
        public string Gender { get; set; }
    }

    [XmlRoot(ElementName = "VenueDescription")]
    public class VenueDescription
    {
        [XmlAttribute(AttributeName = "Venue")]
        public string Venue { get; set; }
        [XmlAttribute(AttributeName = "VenueName")]
        public string VenueName { get; set; }
    }

    [XmlRoot(ElementName = "ExtendedInfos")]
    public class ExtendedInfos
    {
        [XmlElement(ElementName = "SportDescription")]
        public SportDescription SportDescription { get; set; }
        [XmlElement(ElementName = "VenueDescription")]
        public VenueDescription VenueDescription { get; set; }
    }

    [XmlRoot(ElementName = "Decision")]
    public class Decision
    {
        [XmlElement(ElementName = "Subtitle")]
        public string Subtitle { get; set; }
        [XmlElement(ElementName = "Summary")]
        public string Summary { get; set; }
        [XmlElement(ElementName = "IssuedBy")]
        public string IssuedBy { get; set; }
        [XmlAttribute(AttributeName = "ItemNum")]
        public string ItemNum { get; set; }
        [XmlAttribute(AttributeName = "IssuedTime")]
        public string IssuedTime { get; set; }
        [XmlAttribute(AttributeName = "AffectsRES")]
        public string AffectsRES { get; set; }
        [XmlAttribute(AttributeName = "AffectsSCH")]
        public string AffectsSCH { get; set; }
        [XmlAttribute(AttributeName = "AffectsOTH")]
        public string AffectsOTH { get; set; }
        [XmlAttribute(AttributeName = "Unit")]
        public string Unit { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "Communication")]
    public class Communication
    {
        [XmlElement(ElementName = "Decision")]
        public Decision Decision { get; set; }
        [XmlAttribute(AttributeName = "PublishTime")]
        public string PublishTime { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "Competition")]
    public class Competition
    {
        [XmlElement(ElementName = "ExtendedInfos")]
        public ExtendedInfos ExtendedInfos { get; set; }
        [XmlElement(ElementName = "Communication")]
        public Communication Communication { get; set; }
        [XmlAttribute(AttributeName = "Gen")]
        public string Gen { get; set; }
        [XmlAttribute(AttributeName = "Sport")]
        public string Sport { get; set; }
        [XmlAttribute(AttributeName = "Codes")]
        public string Codes { get; set; }
        [XmlText]
        public string Text { get; set; }
    }

    [XmlRoot(ElementName = "OdfBody")]
    public class OdfBody
    {
        [XmlElement(ElementName = "Competition")]
        public Competition Competition { get; set; }
        [XmlAttribute(AttributeName = "DocumentType")]
        public string DocumentType { get; set; }
        [XmlAttribute(AttributeName = "Date")]
        public string Date { get; set; }
        [XmlAttribute(AttributeName = "Time")]
        public string Time { get; set; }
        [XmlAttribute(AttributeName = "LogicalDate")]
        public string LogicalDate { get; set; }
        [XmlAttribute(AttributeName = "Source")]
        public string Source { get; set; }
        [XmlAttribute(AttributeName = "CompetitionCode")]
        public string CompetitionCode { get; set; }
        [XmlAttribute(AttributeName = "FeedFlag")]
        public string FeedFlag { get; set; }
        [XmlAttribute(AttributeName = "DocumentCode")]
        public string DocumentCode { get; set; }
        [XmlAttribute(AttributeName = "DocumentSubtype")]
        public string DocumentSubtype { get; set; }
        /// <summary>
        /// DocumentSubcode and Version are ints, so they are always written, 0 included.
        /// </summary>
        [XmlAttribute(AttributeName = "DocumentSubcode")]
        public int DocumentSubcode { get; set; }
        [XmlAttribute(AttributeName = "Version")]
        public int Version { get; set; }
        [XmlText]
        public string Text { get; set; }
    }




    /// <summary>
    /// Pairs an event code with a class code. ToString joins them as "A / B" for EventCode "A" and
    /// ClassCode "B".
    /// </summary>
    public class EventClassGender
    {
        public string EventCode { get; set; }

        public string ClassCode { get; set; }

        public override string ToString()
        {
            return this.EventCode + " / " + this.ClassCode;
        }
    }

}
