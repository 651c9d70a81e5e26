using System;

namespace norririo.resources.Printing
{
    /// <summary>
    /// The printers a result list goes to at once (quick print), each with its number of copies.
    /// </summary>
    [Serializable]
    public class PrintDispatching
    {
        public ObservableList<PrinterSelection> ResultPrints { get; set; } = new ObservableList<PrinterSelection>();
    }

    /// <summary>
    /// One printer of a PrintDispatching: Amount copies to Printername.
    /// </summary>
    [Serializable]
    public class PrinterSelection
    {
        public string Printername { get; set; }
        public int Amount { get; set; }
        public string Comment { get; set; }
    }
}
