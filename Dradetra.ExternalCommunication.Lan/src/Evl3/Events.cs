using System.Xml.Serialization;

namespace Dradetra.ExternalCommunication.LanvitorDvd.Evl3
{
    /// <summary>
    /// Root of the event XML (format2023) that DvdXmlLoader reads; only the members the pre-checks
    /// read are mapped, the serializer skips the other elements.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Events
    {
        private EventsEvent[] eventField;

        [XmlElement("Event")]
        public EventsEvent[] Event
        {
            get => eventField;
            set => eventField = value;
        }
    }

    [XmlType(AnonymousType = true)]
    public class EventsEvent
    {
        private string dateStartField;
        private bool eventCancelledField;
        private EventsEventApproval approvalField;

        /// <summary>
        /// Start date as yyyy-MM-dd text.
        /// </summary>
        public string DateStart
        {
            get => dateStartField;
            set => dateStartField = value;
        }

        public bool EventCancelled
        {
            get => eventCancelledField;
            set => eventCancelledField = value;
        }

        public EventsEventApproval Approval
        {
            get => approvalField;
            set => approvalField = value;
        }
    }

    [XmlType(AnonymousType = true)]
    public class EventsEventApproval
    {
        private ApprovalType nationField;
        private ApprovalType stateField;

        public ApprovalType Nation
        {
            get => nationField;
            set => nationField = value;
        }

        public ApprovalType State
        {
            get => stateField;
            set => stateField = value;
        }
    }

    public enum ApprovalType
    {
        /// <summary>
        /// Value of an absent element, so a missing approval never counts as approved.
        /// </summary>
        NONE,
        APPROVED
    }

    public class GPS
    {
        private string latField;
        private string lngField;

        public string Lat
        {
            get => latField;
            set => latField = value;
        }

        public string Lng
        {
            get => lngField;
            set => lngField = value;
        }
    }
}
