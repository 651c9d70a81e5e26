/*
 * Prints receipts, registration cards, payment summaries and a test page to an ESC/POS receipt
 * printer chosen in the running application's printer settings. Each public method checks that
 * printing is enabled and that the named printer exists, then opens a job with StartPrint, writes
 * a header, entry or payment lines and a footer, and closes with FeedAndCut and EndPrint. The
 * single-item PrintEntryLog picks the receipt kind by log action and then may add a registration
 * card. The shared header, footer and entry-body helpers read the same settings and write into
 * whichever job the caller has open. Long lists are split into consecutive jobs after every fifth
 * item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Data;
using norririo.competition;
using norririo.competition.ExternalDevices.Printer;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace RegistrationManager
{
    public class RegistrationPosPrinter
    {
        /// <summary>
        /// Settings are read from this on every call, so printer setting changes apply without
        /// creating a new printer object.
        /// </summary>
        private App app;
        /// <summary>
        /// One printer instance is shared by all methods; each public method brackets its own
        /// output between StartPrint and EndPrint.
        /// </summary>
        private ESCPOSPrinter Printer;
        /// <summary>
        /// Turns a numeric entry value into its display text in PrintEntryBody, with the entry
        /// passed as the converter parameter.
        /// </summary>
        private EntryValueConverter evc;

        public RegistrationPosPrinter()
        {
            // The cast throws InvalidCastException unless the current WPF application is an App,
            // so this class can only be created inside that application.
            app = (App)System.Windows.Application.Current;
            Printer = new ESCPOSPrinter();
            evc = new EntryValueConverter();
        }

        /// <summary>
        /// A null item prints nothing and reports OK. After the receipt step, a registration card
        /// may follow.
        /// </summary>
        public PrinterStatus PrintEntryLog(EntryLogItem eli)
        {
            PrinterStatus status = PrinterStatus.OK;

            if (eli == null) { return status; }

            switch (eli.Action)
            {
                case EntryLogItem.EntryAction.ConfirmStart:
                    // An on-time start confirmation prints nothing here. Only a late confirmation
                    // with a receipt requested produces a fee receipt.
                    if (eli.IsLate && eli.PrintReceipt) { status = PrintLateConfirmationFee(eli); }
                    break;

                case EntryLogItem.EntryAction.NewReceipt:
                    // A new receipt reuses the list overload with a one-element list, so it gets
                    // the same layout as a batch receipt.
                    status = PrintEntryLog(new List<EntryLogItem>() { eli });
                    break;

                case EntryLogItem.EntryAction.LateSubmit:
                    status = PrintLateSubmit(eli);
                    break;

                // These actions print no receipt on their own. The registration card check below
                // still runs for them.
                case EntryLogItem.EntryAction.CancelStart:
                case EntryLogItem.EntryAction.RelayMembersChanged:
                case EntryLogItem.EntryAction.NONE:
                    break;

                default:
                    // Any action not listed above throws rather than being silently ignored.
                    throw new ArgumentOutOfRangeException();
            }

            // When the helper classifies the receipt status as an error, the card is skipped and
            // that status is returned.
            if (PrinterStatusHelper.IsError(status)) { return status; }

            if (eli.PrintRegistrationCard)
            {
                // The card's status replaces the receipt's status, so the caller sees only the
                // last step's result.
                status = PrintRegistrationCard(eli);
            }

            return status;
        }

        /// <summary>
        /// Prints one receipt, or two when PrintCopy is set. The second differs only in its title
        /// suffix. Each receipt shows the entry, its registration and submission times, and the
        /// late fee.
        /// </summary>
        public PrinterStatus PrintLateConfirmationFee(EntryLogItem eli)
        {
            if (!eli.PrintReceipt) { return PrinterStatus.OK; }

            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
            string laterStartConfirmed = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:late_start_confirmed");
            List<string> titles = new List<string>() { title };
            // The titles list drives the loop below, so each title yields one full job with its
            // own header, footer and cut.
            if (eli.PrintCopy) { titles.Add(title + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")"); };
            foreach (string printTitle in titles)
            {
                Printer.StartPrint(pSettings.PrinterName, printTitle + " " + laterStartConfirmed + " (" + eli.Entry.Competitor.Name + " | "
                    + eli.Entry.Round?.Event?.NameWithInfo + " - " + eli.Entry.Class?.Short + ")");

                PrintHeader(printTitle);
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(laterStartConfirmed));
                Printer.FeedLines(1);
                PrintEntryBody(eli.Entry, pSettings.PrintEntryValue);
                Printer.FeedLines(1);

                string registrationtime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registrationtime") + ": ";
                string submissiontime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:submissiontime") + ": ";
                // The submission label is padded to the registration label's length so both
                // timestamps start in the same column. For example, an 11-character label is
                // padded with 8 spaces to match a 19-character one. A longer submission label is
                // left as is.
                submissiontime = submissiontime.PadRight(registrationtime.Length);

                string rt = registrationtime + EntryHelper.GetRegistrationDateTime(eli.Entry).ToString("dd.MM.yyyy HH:mm");
                string st = submissiontime + eli.SubmissionDateTime.ToString("dd.MM.yyyy HH:mm");
                Printer.PrintLeftLine(rt);
                Printer.PrintLeftLine(st);

                Printer.FeedLines(1);
                // N2 formats the fee with group separators and two decimals for the current
                // culture. For example, currency CHF and fee 12.5 give "- CHF 12.50 -".
                string price = "- " + eli.FeeCurrency + " " + eli.Fee.ToString("N2") + " -";
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(price));
                // The remark line is printed even when the remark is empty.
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(eli.FeeRemark));

                Printer.FeedLines(1);
                PrintFooter();
                Printer.FeedAndCut();
                Printer.EndPrint();
            }

            return PrinterStatus.OK;
        }

        /// <summary>
        /// Same layout as the late confirmation receipt, but with the late-submit label first in
        /// the job name and no timestamp lines. It adds a start-confirmed line when the entry is
        /// already marked to start.
        /// </summary>
        public PrinterStatus PrintLateSubmit(EntryLogItem eli)
        {
            if (!eli.PrintReceipt) { return PrinterStatus.OK; }

            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
            string lateSubmit = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:late_submit");
            List<string> titles = new List<string>() { title };
            if (eli.PrintCopy) { titles.Add(title + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")"); };
            foreach (string printTitle in titles)
            {
                Printer.StartPrint(pSettings.PrinterName, lateSubmit + " " + printTitle + " (" + eli.Entry.Competitor?.Name + " | "
                    + eli.Entry.Round?.Event?.NameWithInfo + " - " + eli.Entry.Class?.Short + ")");

                PrintHeader(printTitle);
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(lateSubmit));
                Printer.FeedLines(1);
                PrintEntryBody(eli.Entry, pSettings.PrintEntryValue);
                Printer.FeedLines(1);

                if (eli.Entry.Start)
                {
                    Printer.PrintLeftLine(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:start_confirmed", (IValueConverter)null, null));
                    Printer.FeedLines(1);
                }

                string price = "- " + eli.FeeCurrency + " " + eli.Fee.ToString("N2") + " -";
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(price));
                Printer.PrintCenterLine(ESCPOSPrinter.GetBold(eli.FeeRemark));

                Printer.FeedLines(1);
                PrintFooter();
                Printer.FeedAndCut();
                Printer.EndPrint();
            }

            return PrinterStatus.OK;
        }

        /// <summary>
        /// Prints a single card with no copy. The card carries the entry body, its start time and a
        /// barcode.
        /// </summary>
        public PrinterStatus PrintRegistrationCard(EntryLogItem eli)
        {
            if (!eli.PrintRegistrationCard) { return PrinterStatus.OK; }

            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registrationcard");

            Printer.StartPrint(pSettings.PrinterName, title + " (" + eli.Entry.Competitor?.Name + " | "
                + eli.Entry.Round?.Event?.NameWithInfo + " - " + eli.Entry.Class?.Short + ")");

            PrintHeader(title);
            Printer.FeedLines(1);
            PrintEntryBody(eli.Entry, pSettings.PrintEntryValue);
            Printer.FeedLines(1);

            string starttime = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starttime") + ": ";
            // The start time comes from EntryHelper and is formatted as day.month.year with a
            // 24-hour clock.
            starttime += EntryHelper.GetEntryStartDateTime(eli.Entry).ToString("dd.MM.yyyy HH:mm");
            Printer.PrintLeftLine(starttime);


            Printer.FeedLines(1);

            // The barcode is a Code 39 symbol of the entry's ShortID text, so a scanner reading
            // the card yields that ID.
            Printer.PrintCode39(eli.Entry.ShortID.ToString());

            Printer.FeedLines(1);
            PrintFooter();
            Printer.FeedAndCut();
            Printer.EndPrint();

            return PrinterStatus.OK;
        }

        /// <summary>
        /// Builds a list of (title, items) pairs. Each pair becomes one receipt with its own
        /// header, footer and cut.
        /// </summary>
        public PrinterStatus PrintEntryLog(List<EntryLogItem> logItems)
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
            List<Tuple<string, List<EntryLogItem>>> titles = new List<Tuple<string, List<EntryLogItem>>>() { new Tuple<string, List<EntryLogItem>>(title, logItems) };
            // With the copy setting on and any cancelled starts present, a second receipt titled
            // as a copy lists only those. For example, three items with one CancelStart give an
            // original with 3 entries and a copy with 1.
            if (app.Settings.PrintReceiptCopyForCanceledStarts)
            {
                if (logItems.Any(l => l.Action == EntryLogItem.EntryAction.CancelStart))
                {
                    // Add copy to titles
                    string copy = title + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")";

                    List<EntryLogItem> copyLogItems = logItems.Where(l => l.Action == EntryLogItem.EntryAction.CancelStart).ToList();
                    titles.Add(new Tuple<string, List<EntryLogItem>>(copy, copyLogItems));
                }
            }

            // The time is captured once, so every job of this call shares the same timestamp in
            // its job name.
            string dt = DateTime.Now.ToString("dd.MM.yyyy HH:mm");
            foreach(Tuple<string, List<EntryLogItem>> titledItems in titles)
            {
                string printTitle = titledItems.Item1;
                List<EntryLogItem> items = titledItems.Item2;
                // Job names look like "<title> (7 Logs) <time> [1]". The bracketed number counts
                // the jobs of one receipt.
                string printItemTitle = printTitle + " (" + items.Count.ToString() + " Logs) " + dt ;
                int titleNr = 1;
                Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [" + titleNr.ToString() + "]");
                PrintHeader(printTitle);
                int eliCount = 0;
                foreach (EntryLogItem eli in items)
                {
                    PrintEntryLogListItem(eli);
                    Printer.FeedLines(1);
                    eliCount++;
                    // After every fifth item the job is ended and a new numbered job is started.
                    // The header goes only into the first job, and the footer and cut only into
                    // the last. Seven items give job [1] with the header and items 1 to 5, and job
                    // [2] with items 6 and 7, the footer and the cut. Exactly five items leave job
                    // [2] holding only the footer.
                    if (eliCount == 5)
                    {
                        Printer.EndPrint();
                        titleNr++;
                        Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [" + titleNr.ToString() + "]");
                        eliCount = 0;
                    }
                }
                PrintFooter();
                Printer.FeedAndCut();
                Printer.EndPrint();
            }


            return PrinterStatus.OK;
        }

        /// <summary>
        /// Writes into the job the caller has open. It prints the entry body, then the configured
        /// late remark for late items, then a bold cancelled line for cancelled starts.
        /// </summary>
        private void PrintEntryLogListItem(EntryLogItem eli)
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return; }

            PrintEntryBody(eli.Entry, pSettings.PrintEntryValue);

            if (eli.IsLate && !String.IsNullOrWhiteSpace(pSettings.LateStartRemark)) { Printer.PrintLeftLine(pSettings.LateStartRemark); }

            if (eli.Action == EntryLogItem.EntryAction.CancelStart)
            {
                Printer.PrintLeftLine(ESCPOSPrinter.GetBold(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:start_cancelled", (IValueConverter)null, null)));
            }
        }
        /// <summary>
        /// Writes a name line and an event/class line with the optional entry value right-aligned.
        /// It writes into the caller's open job and returns without output when printing is
        /// disabled or the entry is null.
        /// </summary>
        private void PrintEntryBody(Entry entry, bool printEntryValue)
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return; }

            if (entry == null) { return; }

            string ev = "";
            if (printEntryValue)
            {
                // Values of -1 or below count as no entry value.
                if (entry.EntryValue > -1)
                {
                    string evStr = (string)evc.Convert(entry.EntryValue, typeof(string), entry, null);
                    // The padding right-aligns values of up to four characters in a five-character
                    // field. "9.8" gets two spaces and "12" gets three. A value of five or more
                    // characters always gets exactly one space, since PadRight on a one-space
                    // string never shortens it.
                    int evSpace = 5 - evStr.Length;
                    string sp = evSpace > 0 ? " ".PadRight(evSpace) : " ";
                    ev = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev") + ": " + sp + evStr;
                }
                else if (pSettings.PrintEmptyEntryValue)
                {
                    // This placeholder keeps the column visible when there is no value and the
                    // empty-value setting is on.
                    ev = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev") + ":   -  ";
                }
            }

            if (entry.Competitor.Type == CompetitorType.Relay)
            {
                string name = entry.Competitor.Name;
                // Entries of type WE get a localized without-evaluation suffix after the event and
                // class text.
                string extraInfo = entry.Type == EntryType.WE ? " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")" : "";
                string classNameWithInfo = entry.Round?.Event?.NameWithInfo + " - " + entry.Class?.Short;
                Printer.PrintLeftLine(name);

                Printer.PrintLeftRightLine(classNameWithInfo + extraInfo, ev);

                // RelayMembers
                if (pSettings.PrintRelayMembers && entry.RelayMembers != null)
                {
                    // Members are sorted by Order, but the printed numbers are positions in the
                    // sorted array, starting at 1, not the Order values.
                    RelayMember[] rms = entry.RelayMembers.OrderBy(rm => rm.Order).ToArray();

                    if (pSettings.PrintRelayMembersDetailed)
                    {
                        // The detailed layout prints two members per line. Five members give lines
                        // (1,2), (3,4) and finally 5 alone through PrintLeftLine.
                        for (int i = 0; i < rms.Length; i += 2)
                        {
                            string left = (i + 1) + ": " + rms[i].Competitor?.Bib + " " + rms[i].Competitor?.NameSeperated;
                            if (i + 1 < rms.Length)
                            {
                                string right = "  " + (i + 2) + ": " + rms[i + 1].Competitor?.Bib + " " + rms[i + 1].Competitor?.NameSeperated;
                                Printer.PrintTwoColumnsLeftLine(left, right);
                            }
                            else
                            {
                                Printer.PrintLeftLine(left);
                            }
                        }
                    }
                    else
                    {
                        string rmText = "";
                        // The compact layout puts every member's number and bib on one line, each
                        // followed by three spaces.
                        for (int i = 0; i < rms.Count(); i++)
                        {
                            rmText += (i + 1) + ": " + rms[i].Competitor?.Bib + "   ";
                        }
                        Printer.PrintLeftLine(rmText);
                    }
                }
            }
            else
            {
                // Bib and club are optional by setting. A competitor with no club still prints "
                // ()" when club printing is on.
                string bib = pSettings.PrintBib ? "[" + entry.Competitor?.Bib + "]   " : "";
                string name = entry.Competitor.NameSeperated;
                string club = pSettings.PrintClub ? " (" + entry.Competitor?.Club?.Name + ")" : "";
                string extraInfo = entry.Type == EntryType.WE ? " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")" : "";
                string classNameWithInfo = entry.Round?.Event?.NameWithInfo + " - " + entry?.Class?.Short;
                Printer.PrintLeftLine(bib + name + club);

                Printer.PrintLeftRightLine(classNameWithInfo + extraInfo, ev);
            }
        }

        /// <summary>
        /// Prints the optional centred logo, up to two non-blank header lines with a blank line
        /// after them, and then the title.
        /// </summary>
        private void PrintHeader(string title)
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return; }
            if (pSettings.PrintHeaderLogo && pSettings.HeaderLogo != null)
            {
                Printer.Print(ESCPOSPrinter.eCenter);
                Printer.PrintGraphic(pSettings.HeaderLogo);
                // ESC/POS alignment stays in effect until changed, so left alignment is restored
                // after the graphic for the lines that follow.
                Printer.Print(ESCPOSPrinter.eLeft);
                Printer.PrintLine("");
            }

            bool extra = false;
            if (!String.IsNullOrWhiteSpace(pSettings.HeaderLine1))
            {
                Printer.PrintCenterLine(pSettings.HeaderLine1);
                extra = true;
            }
            if (!String.IsNullOrWhiteSpace(pSettings.HeaderLine2))
            {
                Printer.PrintCenterLine(pSettings.HeaderLine2);
                extra = true;
            }
            // The spacer line is printed only when at least one header line was printed, so blank
            // settings leave no gap.
            if (extra) { Printer.PrintLine(""); }

            // The title is underlined, then bold, then enlarged, with each helper wrapping the
            // text returned by the one inside it.
            Printer.PrintCenterLine(ESCPOSPrinter.GetBigText(ESCPOSPrinter.GetBold(ESCPOSPrinter.GetUnderline(title))));
            Printer.FeedLines(1);
        }

        /// <summary>
        /// Mirrors the header in reverse order: footer lines, logo, then a dashed rule and a small
        /// branding line with the current time. It does not cut; callers follow it with FeedAndCut.
        /// </summary>
        private void PrintFooter()
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return; }

            bool extra = false;
            if (!String.IsNullOrWhiteSpace(pSettings.FooterLine1))
            {
                Printer.PrintCenterLine(pSettings.FooterLine1);
                extra = true;
            }
            if (!String.IsNullOrWhiteSpace(pSettings.FooterLine2))
            {
                Printer.PrintCenterLine(pSettings.FooterLine2);
                extra = true;
            }
            if (extra) { Printer.PrintLine(""); }

            if (pSettings.PrintFooterLogo && pSettings.FooterLogo != null)
            {
                Printer.Print(ESCPOSPrinter.eCenter);
                Printer.PrintGraphic(pSettings.FooterLogo);
                Printer.Print(ESCPOSPrinter.eLeft);
                Printer.PrintLine("");
            }

            Printer.PrintDashes();
            Printer.PrintCenterLine(ESCPOSPrinter.GetSmallText("DRADETRA "
                + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:RegistrationManager", (IValueConverter)null, null)
                + "   |   " + DateTime.Now.ToString("dd.MM.yyyy - HH:mm")));
        }

        /// <summary>
        /// Sends three separate jobs: the header with left, centre and right alignment samples, a
        /// line of special characters, and the footer with the cut. The title is fixed and not
        /// localized.
        /// </summary>
        public PrinterStatus PrintTest()
        {
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = "Test Print";
            string printItemTitle = title + " " + DateTime.Now.ToString("dd.MM.yyyy HH:mm");

            Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [1]");
            PrintHeader(title);
            Printer.PrintLeftLine("Left");
            Printer.PrintCenterLine("Center");
            Printer.PrintRightLine("Right");
            Printer.PrintLine("");
            Printer.EndPrint();

            Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [2]");
            // The umlauts, sharp s and euro sign show whether the printer's character encoding
            // renders them correctly.
            Printer.PrintCenterLine("[ - ä - Ä - ö - Ö - ü - Ü - ß - € - ]");
            Printer.PrintLine("");
            Printer.EndPrint();

            Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [3]");
            PrintFooter();
            Printer.FeedAndCut();
            Printer.EndPrint();

            return PrinterStatus.OK;
        }

        /// <summary>
        /// Prints one receipt per club, and again per club when printCopy is set. Items without a
        /// club group under a null key and print with an empty club name.
        /// </summary>
        public PrinterStatus PrintPaymentItems(List<PaymentItem> list, string feeCurrency, bool printCopy)
        {
            // The same enabled and device checks as the other public methods run once before any
            // job is started.
            PrinterSettings pSettings = app.Settings.Printer;
            if (!pSettings.Enabled) { return PrinterStatus.Disabled; }

            if (!ESCPOSPrinter.PrinterExists(pSettings.PrinterName)) { return PrinterStatus.DeviceNotFound; }

            string title = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
            List<string> titles = new List<string>() { title };
            if (printCopy) { titles.Add(title + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")"); };
            // The title loop is outermost, so all original receipts for every club print before
            // any of the copies.
            foreach (string printTitle in titles)
            {
                // Clubs are taken in order of first appearance using Club's default equality.
                // Items without a competitor also fall under the null club.
                foreach (Club club in list.Select(pi => pi.Competitor?.Club).Distinct().ToList())
                {
                    int titleNr = 1;
                    string printItemTitle = printTitle + " " + club?.Name;
                    Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [" + titleNr.ToString() + "]");
                    PrintHeader(printTitle);

                    Printer.PrintCenterLine(ESCPOSPrinter.GetBold(club?.Name ?? ""));

                    int printItemCount = 0;

                    // Items are ordered by competitor type and name, then competitor fee items
                    // before entry items (false sorts before true), then by event order and entry
                    // id. The base entry fee comes before that entry's extra fees.
                    List<PaymentItem> items = list.Where(pi => pi.Competitor?.Club == club)
                        .OrderBy(pi => pi.Competitor?.Type)
                        .ThenBy(pi => pi.Competitor?.Name)
                        .ThenBy(pi => pi.CompetitorFeeItem == null)
                        .ThenBy(pi => pi.Entry?.Round.Event.Order)
                        .ThenBy(pi => pi.Entry?.ObjId)
                        .ThenBy(pi => pi.EntryExtraFee != null)
                        .ToList();

                    Competitor lastCompetitor = null;
                    foreach (PaymentItem pi in items)
                    {
                        // A competitor heading is written only when the competitor differs from
                        // the previous item's, with a blank line before it. Consecutive items of
                        // one competitor therefore share one heading.
                        if (pi.Competitor != lastCompetitor)
                        {
                            Printer.FeedLines(1);
                            // Single competitors show an optional bib and the separated name. Any
                            // other type shows only its name.
                            if (pi.Competitor.Type == CompetitorType.Single)
                            {
                                string bib = pSettings.PrintBib ? "[" + pi.Competitor?.Bib + "]   " : "";
                                string name = pi.Competitor.NameSeperated;
                                Printer.PrintLeftLine(bib + name);
                            }
                            else
                            {
                                string name = pi.Competitor.Name;
                                Printer.PrintLeftLine(name);
                            }
                        }
                        lastCompetitor = pi.Competitor;

                        string feeName = "";
                        // A type not handled below leaves the fee name empty, but its fee line is
                        // still printed.
                        switch (pi.Type)
                        {
                            case PaymentItem.PaymentItemType.EntryFee:
                                feeName = pi.Entry?.Round?.Event?.NameWithInfo + " - " + pi.Entry?.Class?.Short;
                                break;
                            case PaymentItem.PaymentItemType.FeeItemCompetitor:
                                feeName = pi.ItemText;
                                break;
                            case PaymentItem.PaymentItemType.FeeItemEntry:
                                feeName = pi.Entry?.Round?.Event?.NameWithInfo + " - " + pi.Entry?.Class?.Short + " - " + pi.EntryExtraFee.ExtraFee.FeeItem.Name;
                                break;
                        }

                        Printer.PrintLeftRightLine(feeName, feeCurrency + " " + pi.FeeText);

                        printItemCount++;
                        // As with log receipts, every fifth payment line ends the job and starts
                        // the next numbered one. Only the first job holds the header and club
                        // line.
                        if (printItemCount == 5)
                        {
                            Printer.EndPrint();
                            titleNr++;
                            Printer.StartPrint(pSettings.PrinterName, printItemTitle + " [" + titleNr.ToString() + "]");
                            printItemCount = 0;
                        }

                    }

                    Printer.FeedLines(1);
                    // The sum covers all of the club's items and uses F2, which has no group
                    // separator. Fees 12.5 and 30 print as "42.50".
                    Printer.PrintLeftLine(ESCPOSPrinter.GetBold(ESCPOSPrinter.GetLeftRightLine(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), feeCurrency + " " + items.Sum(ci => ci.Fee).ToString("F2"))));
                    Printer.FeedLines(1);
                    PrintFooter();
                    Printer.FeedAndCut();
                    Printer.EndPrint();
                }
            }

            return PrinterStatus.OK;
        }
    }
}
