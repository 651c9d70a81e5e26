/*
 * Serializable container for a list of relays. It is seeded with an empty list at construction.
 * Swapping the list through Values raises a "Values" property-changed notification.
 */
namespace norririo.competition.JsonData.BaseData
{
    using norririo.resources;
    using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
    using norririo.resources.Helper;

    public class JsonBaseRelays: NewtonsoftJsonSettings
    {
        private ObservableList<Relay> _values;
        public JsonBaseRelays() : base()
        {
            Values = new ObservableList<Relay>();

        }
        public ObservableList<Relay> Values
        {
            get { return _values; }
            set
            {
                _values = value;
                OnPropertyChanged("Values");
            }
        }
    }
}
