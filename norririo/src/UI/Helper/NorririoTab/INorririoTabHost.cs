namespace norririo.UI.Helper.NorririoTab
{
    /// <summary>
    /// Interface für Hosts, die Inhalte in Tabs aufnehmen und diese schließen können.
    /// </summary>
    public interface INorririoTabHost
    {
        /// <summary>
        /// Schließt den Tab des angegebenen Inhalts.
        /// </summary>
        /// <param name="mci"></param>
        void CloseTab(MainContentItem mci);
    }
}
