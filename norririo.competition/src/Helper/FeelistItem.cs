namespace norririo.competition.Helper
{
    /// <summary>
    /// Gebühren-Struktur für die Gebührenliste in der Meldestelle
    /// </summary>
    public class FeelistItem
    {
        /// <summary>
        /// Name der gebührenpflichtigen Meldung incl. Wettbewerbsname
        /// </summary>
        public string Name { get; set; }
        public decimal Value { get; set; }

        public FeelistItem(FeeItem fi)
        {
            Name = fi.Name;
            // The double is cast to decimal. NaN, infinity or a value out of decimal range throws
            // OverflowException.
            Value = (decimal) fi.Value;
        }

        public FeelistItem(ExtraFee fi)
        {
            // The name comes from the linked FeeItem, so fi.FeeItem must be set. The value is
            // taken from the extra fee itself.
            Name = fi.FeeItem.Name;
            Value = (decimal) fi.Value;
        }
    }
}
