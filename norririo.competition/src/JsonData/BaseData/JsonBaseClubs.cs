/*
 * Serializable container for a list of clubs. It starts with an empty list rather than null.
 * Assigning a new list through Values raises a "Values" change notification for observers.
 */
namespace norririo.competition.JsonData.BaseData
{
    using norririo.resources;
    using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
    using norririo.resources.Helper;

    public class JsonBaseClubs : NewtonsoftJsonSettings
    {
        private ObservableList<Club> _values;
        public JsonBaseClubs() : base()
        {
            Values = new ObservableList<Club>();
        }
        public ObservableList<Club> Values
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
