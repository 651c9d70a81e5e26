/*
 * Shows a multi-entry's joker events in a grid, rebuilding them from the entry first.
 */
namespace norririo.UI
{
    public partial class wdJokerEvents
    {
        private readonly competition.MultiEntry _baseEntry;

        public wdJokerEvents(competition.MultiEntry entry)
        {
            InitializeComponent();
            _baseEntry = entry;
            // The rebuild must run before the grid binds to the events' default view.
            generateEventItemSource();
            dgJokerEvents.ItemsSource = _baseEntry.JokerEvents.DefaultView;
        }

        private void generateEventItemSource()
        {
            _baseEntry.RebuildJokerEvents();
        }
    }
}
