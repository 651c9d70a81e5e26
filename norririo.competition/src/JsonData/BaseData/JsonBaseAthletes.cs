/*
 * Serializable container for a list of competitors. The constructor assigns an empty list, so
 * Values starts non-null. Replacing the list as a whole raises a "Values" change notification, so
 * bound views refresh.
 */
namespace norririo.competition.JsonData.BaseData
{
    using norririo.resources;
    using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
    using norririo.resources.Helper;
    public class JsonBaseAthletes : NewtonsoftJsonSettings
    {
        private ObservableList<Competitor> _values;
        public JsonBaseAthletes() : base()
        {
            Values = new ObservableList<Competitor>();
        }
        public ObservableList<Competitor> Values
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
