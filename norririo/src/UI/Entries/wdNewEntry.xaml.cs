using System.Windows;
using norririo.competition;

namespace norririo.UI.Entries
{
    /// <summary>
    /// Enters one new entry for the given competitor (the registration desk's late entry). The
    /// dialog closes with DialogResult true as soon as the row has created the entry; Cancel closes
    /// it without one.
    /// </summary>
    public partial class wdNewEntry : Window
    {
        public wdNewEntry(Competitor competitor)
        {
            InitializeComponent();
            ucEntryRow.Competitor = competitor;
        }

        /// <summary>The entry the row created, null while none was created.</summary>
        public Entry NewEntry { get; private set; }

        private void UcEntryRow_OnEntryCreated(Entry entry)
        {
            NewEntry = entry;
            DialogResult = true;
        }
    }
}
