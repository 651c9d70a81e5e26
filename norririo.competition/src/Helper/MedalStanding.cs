namespace norririo.competition.Helper
{
    /// <summary>
    /// Anzahl an Gold-, Silber- und Bronzemedaillen der einzelnen Vereine
    /// </summary>
    public class MedalStanding
    {
        /// <summary>
        /// Anzahl an Goldmedaillen (Weiblich/Männlich)
        /// </summary>
        public int Gold { get; set; }

        /// <summary>
        /// Anzahl an Silbermedaillen (Weiblich/Männlich)
        /// </summary>
        public int Silver { get; set; }

        /// <summary>
        /// Anzahl an Bronzemedaillen (Weiblich/Männlich)
        /// </summary>
        public int Bronze { get; set; }

        /// <summary>
        /// Platzierung der Vereine oder Team aufgrund der gesammelten Medaillen
        /// </summary>
        public int? Rank { get; set; }

        /// <summary>
        /// Gibt an, ob der <see cref="Rank"/> im Wertungsbereich des <see cref="Club"/> einzigartig ist
        /// </summary>
        public bool RankUnique { get; set; }

        /// <summary>
        /// Verein mit der Anzahl an gewonnen Medaillen
        /// </summary>
        public Club Club { get; set; }

        /// <summary>
        /// Gesammt-Anzahl an Medaillen für diesen <see cref="Club"/>
        /// </summary>
        public int Total => Gold + Silver + Bronze;

        /// <summary>
        /// Anzahl an Goldmedaillen (Männlich)
        /// </summary>
        public int Male_Gold { get; set; }

        /// <summary>
        /// Anzahl an Silbermedaillen (Männlich)
        /// </summary>
        public int Male_Silver { get; set; }

        /// <summary>
        /// Anzahl an Bronzemedaillen (Männlich)
        /// </summary>
        public int Male_Bronze { get; set; }

        /// <summary>
        /// Gesammt-Anzahl an Medaillen für diesen Verein (Männlich)
        /// </summary>
        public int Male_Total => Male_Gold + Male_Silver + Male_Bronze;

        /// <summary>
        /// Anzahl an Goldmedaillen (Weiblich)
        /// </summary>
        public int Female_Gold { get; set; }

        /// <summary>
        /// Anzahl an Silbermedaillen (Weiblich)
        /// </summary>
        public int Female_Silver { get; set; }

        /// <summary>
        /// Anzahl an Bronzemedaillen (Weiblich)
        /// </summary>
        public int Female_Bronze { get; set; }

        /// <summary>
        /// Gesammt-Anzahl an Medaillen für diesen Verein (Weiblich)
        /// </summary>
        public int Female_Total => Female_Gold + Female_Silver + Female_Bronze;

        /// <summary>
        /// Anzahl an Goldmedaillen (Gemischt)
        /// </summary>
        public int Mixed_Gold { get; set; }

        /// <summary>
        /// Anzahl an Silbermedaillen (Gemischt)
        /// </summary>
        public int Mixed_Silver { get; set; }

        /// <summary>
        /// Anzahl an Bronzemedaillen (Gemischt)
        /// </summary>
        public int Mixed_Bronze { get; set; }

        /// <summary>
        /// Gesammt-Anzahl an Medaillen für diesen Verein (Gemischt)
        /// </summary>
        public int Mixed_Total => Mixed_Gold + Mixed_Silver + Mixed_Bronze;
    }
}
