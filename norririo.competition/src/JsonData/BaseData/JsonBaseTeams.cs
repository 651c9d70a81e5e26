/*
 * Serializable container for a list of teams. A fresh instance holds an empty list, not null.
 * Replacing the whole list through Values raises a "Values" change notification.
 */
namespace norririo.competition.JsonData.BaseData
{
    using norririo.resources;
    using norririo.resources.ExternalInterfaces.InternalFormats.BaseData;
    using norririo.resources.Helper;
    public class JsonBaseTeams : NewtonsoftJsonSettings
    {
        private ObservableList<Team> _values;
        public JsonBaseTeams() : base()
        {
            Values = new ObservableList<Team>();
        }
        public ObservableList<Team> Values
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
