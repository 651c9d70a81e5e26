/*
 * Writes the open entry fees of a competition as a semicolon-separated CSV, one record for each
 * unpaid fee-relevant entry. WriteCsvFile first builds all PhoenixFeeLine records through
 * GenerateLines and then hands them to CsvHelper, which writes their public properties as columns.
 */
#nullable  enable
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using norririo.resources;

namespace norririo.competition.Feeexport.PhoenixCsv
{
    public class PhoenixFeeExport
    {
        public PhoenixFeeExport()
        {
        }

        public void WriteCsvFile(Competition comp, string filename)
        {
            // Invariant culture keeps the written values independent of the machine's locale.
            var conf = new CsvConfiguration(CultureInfo.InvariantCulture) {Delimiter = ";"} ;

          
            var lines = GenerateLines(comp);

            // Append is false, so an existing file is overwritten.
            using (var writer = new StreamWriter(filename, false))
            using (var csv = new CsvWriter(writer, conf, false))
            {
                csv.WriteRecords(lines);
            }
        }


        private List<PhoenixFeeLine> GenerateLines(Competition comp)
        {
            List<PhoenixFeeLine> ret = new List<PhoenixFeeLine>();

            try
            {
                foreach (var c in comp.Clubs)
                {
                    foreach (var x in c.Competitors.OrderBy(c => c.NumericBib))
                    {
                        // Entries already marked as paid are skipped.
                        var notpayedentries = x.FeeRelevantEntries.Where(c => c.FeePayed == false);

                        foreach (var e in notpayedentries)
                        {
                            var fee = new PhoenixFeeLine();
                            fee.VereinsNr = c.Code;
                            fee.Datum = e.Round.Date.Date.ToString("dd.MM.yyyy");
                            fee.Vorgang = "Meldegeld";
                            // The fee becomes an integer count of hundredths by multiplying by 100
                            // and truncating: 12.50 becomes 1250, 12.345 becomes 1234.
                            fee.Kosten = (int) (e.getFee() * 100);
                            // Null-conditional access leaves class or event empty in the text
                            // instead of throwing when an entry lacks them.
                            fee.Zusatztext =
                                $"Meldegelder {comp.Name} vom {comp.Start.Date.ToString("dd.MM.yyyy")} {x.Name}: {e?.Class?.Short} {e?.Round?.Event?.Short}";
                            fee.Gutschrift = 0;
                            fee.Kostenstelle = 0;
                            fee.Lieferschein = 1;
                            ret.Add(fee);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is logged, and the lines gathered up to that point are still
                // returned, so the file may hold only part of the fees.
                GlobalListener.Instance.NotifyGlobalLog(this, e.ToString(), GlobalLogLevel.Error);
            }


            return ret;
        }
    }

    public class PhoenixFeeLine
    {
        public string VereinsNr { get; set; }

        public string Vorgang { get; set; }

        public int Kosten { get; set; }

        public string Datum { get; set; }

        public string Zusatztext { get; set; }

        public int Gutschrift { get; set; }
        public int Kostenstelle { get; set; }
        public int Lieferschein { get; set; }
    }
}
