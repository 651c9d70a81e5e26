/*
 * Two XML-serialized address blocks, each with street, zip code, city and GPS; EventsEventComp
 * adds a start place. Their ShouldSerializeGPS methods follow the XmlSerializer convention of a
 * ShouldSerialize method named after a property, so the GPS element is written only when a
 * position with both coordinates exists.
 */
using System.Xml.Serialization;

namespace Dradetra.ExternalCommunication.LanvitorDvd.Evl3
{
    [XmlType(AnonymousType = true)]
    public class EventsEventDrive
    {
        private string streetField;
        private string zipCodeField;
        private string cityField;
        private GPS gPSField;

        /// <summary>
        /// Returns false when GPS is null or Lng or Lat is blank, so the serializer omits the
        /// element instead of writing a partial position.
        /// </summary>
        public bool ShouldSerializeGPS()
        {
            if (GPS == null || string.IsNullOrWhiteSpace(GPS.Lng) || string.IsNullOrWhiteSpace(GPS.Lat))
                return false;
            return true;
        }

        public string Street
        {
            get => streetField;
            set => streetField = value;
        }

        public string ZipCode
        {
            get => zipCodeField;
            set => zipCodeField = value;
        }

        public string City
        {
            get => cityField;
            set => cityField = value;
        }

        public GPS GPS
        {
            get => gPSField;
            set => gPSField = value;
        }
    }

    [XmlType(AnonymousType = true)]
    public class EventsEventComp
    {
        private string startPlaceField;
        private string streetField;
        private string zipCodeField;
        private string cityField;
        private GPS gPSField;

        /// <summary>
        /// Same rule as in EventsEventDrive.
        /// </summary>
        public bool ShouldSerializeGPS()
        {
            if (GPS == null || string.IsNullOrWhiteSpace(GPS.Lng) || string.IsNullOrWhiteSpace(GPS.Lat))
                return false;
            return true;
        }

        public string StartPlace
        {
            get => startPlaceField;
            set => startPlaceField = value;
        }

        public string Street
        {
            get => streetField;
            set => streetField = value;
        }

        public string ZipCode
        {
            get => zipCodeField;
            set => zipCodeField = value;
        }

        public string City
        {
            get => cityField;
            set => cityField = value;
        }

        public GPS GPS
        {
            get => gPSField;
            set => gPSField = value;
        }
    }
}
