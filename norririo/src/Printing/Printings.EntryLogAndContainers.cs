/*
 * Builds print block lists for entry receipts, confirmed late starts, late submissions and
 * registration cards, and sends them to the shared print routine with a portrait header and
 * footer. It also builds PrintContainer lists for endurance rounds and for alternative
 * evaluations. PrintEntryLog picks blocks from the log item's action and flags, puts a page break
 * before each further set, and returns without printing when no block results. The public print
 * overload chooses a watermark text from the license state and a marker file, connects the
 * previewer to the host's dispatching, then calls the print overload that takes the watermark.
 * getEndurancePrintContainers orders round items, adds a summary container and per-class
 * containers for each, and merges alternative evaluation containers into the same list.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.C1Preview;
using norririo.asynccomm;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Printing.EntryReceipt;
using norririo.resources;
using norririo.resources.Printing;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.UI;
using norririo.resources.Helper;
using norririo.resources.Internationalization;

#endregion

namespace norririo.Printing
{
    public partial class Printings : Printmanager
    {
        /// <summary>
        /// Builds a header and content pair for all items under the localized receipt title. When
        /// the flag is set and at least one item is a CancelStart, it adds a second pair titled
        /// "receipt (copy)" that holds only the canceled items. Example: three items, one of them
        /// CancelStart, flag true, gives five blocks: header, content, page break, header, content.
        /// </summary>
        protected List<PrintBlock> GetEntryLogBlockList(Competition competition, List<EntryLogItem> elis, bool printReceiptCopyForCanceledStarts)
        {
            string originalText = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");

            // Each tuple pairs a header text with the items printed under it. The first entry
            // always carries the full list.
            List<Tuple<string, List<EntryLogItem>>> headerList = new List<Tuple<string, List<EntryLogItem>>>() { new Tuple<string, List<EntryLogItem>>(originalText, elis) };

            if (printReceiptCopyForCanceledStarts)
            {
                if (elis.Any(l => l.Action == EntryLogItem.EntryAction.CancelStart))
                {
                    string cancelCopyText = originalText + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")";
                    List<EntryLogItem> cancelElis = elis.Where(li => li.Action == EntryLogItem.EntryAction.CancelStart).ToList();

                    headerList.Add(new Tuple<string, List<EntryLogItem>>(cancelCopyText, cancelElis));
                }
            }

            var blocklist = new List<PrintBlock>();

            for (int i = 0; i < headerList.Count; i++)
            {
                // The page break goes only between sections, so the first section does not start
                // after a blank page.
                if (i > 0)
                {
                    blocklist.Add(new EmptyBlock(BreakEnum.Page, 0d));
                }

                string header = headerList[i].Item1;
                List<EntryLogItem> elisToPrint = headerList[i].Item2;

                // The third argument is null here, where the late-start paths pass a second
                // heading text.
                blocklist.Add(new EntryReceiptHeaderBlock(elisToPrint, header, null));
                blocklist.Add(new EntryReceiptContentBlock(elisToPrint));
            }

            return blocklist;
        }

        /// <summary>
        /// A null item returns silently. The switch adds receipt blocks according to the action, a
        /// registration card may follow, and nothing is printed if the list stays empty.
        /// </summary>
        public void PrintEntryLog(Competition competition, EntryLogItem eli, wdSplash splash = null, ucPrintpreview previewer = null)
        {

            //Prepare the logitem objects needed to the report information headers
            if (eli == null) return;

            // The single item is wrapped in a list because the header and content blocks take
            // lists of items.
            List<EntryLogItem> elis = new List<EntryLogItem>() { eli };

            //Create document depending on logitem's action
            List<PrintBlock> blocklist = new List<PrintBlock>();

            switch (eli.Action)
            {
                case EntryLogItem.EntryAction.ConfirmStart:
                    // A confirmed start gives receipt blocks only when it is both late and flagged
                    // for a receipt. Otherwise this case adds nothing, but a registration card can
                    // still be printed below.
                    if (eli.IsLate == true && eli.PrintReceipt == true)
                    {
                        //late start entry confirmed printing
                        string originalTextConfirmed = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
                        string headerConfirmed = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:late_start_confirmed");

                        List<string> headerListConfirmed = new List<string>() { originalTextConfirmed };

                        // PrintCopy adds a second, identical set of blocks whose title carries the
                        // localized copy suffix.
                        if (eli.PrintCopy)
                        {
                            headerListConfirmed.Add(originalTextConfirmed + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")");
                        }

                        foreach (string header in headerListConfirmed)
                        {
                            // Checking for existing blocks puts a page break before every set
                            // except the first.
                            if (blocklist.Any())
                            {
                                blocklist.Add(new EmptyBlock(BreakEnum.Page, 0d));
                            }

                            blocklist.Add(new EntryReceiptHeaderBlock(elis, header, headerConfirmed));
                            blocklist.Add(new EntryReceiptContentBlock(elis));
                            blocklist.Add(new RegManAdditionalLateStartConfirmed(eli));
                        }
                    }
                    break;
                case EntryLogItem.EntryAction.NewReceipt:
                    // Copy printing is disabled here, so a new receipt always yields one header
                    // and content pair under the receipt title.
                    var eliBlocks = GetEntryLogBlockList(competition, elis, false);
                    blocklist.AddRange(eliBlocks);
                    break;
                // Unlike ConfirmStart, a late submission prints its receipt without checking
                // IsLate or PrintReceipt.
                case EntryLogItem.EntryAction.LateSubmit:
                    //late start entry submit printing
                    string originalTextLateSubmit = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:receipt");
                    string headerLateSubmit = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:late_submit");

                    List<string> headerListLateSubmit = new List<string>() { originalTextLateSubmit };

                    if (eli.PrintCopy)
                    {
                        headerListLateSubmit.Add(originalTextLateSubmit + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:copy") + ")");
                    }

                    foreach (string header in headerListLateSubmit)
                    {
                        if (blocklist.Any())
                        {
                            blocklist.Add(new EmptyBlock(BreakEnum.Page, 0d));
                        }

                        blocklist.Add(new EntryReceiptHeaderBlock(elis, header, headerLateSubmit));
                        blocklist.Add(new EntryReceiptContentBlock(elis));
                        blocklist.Add(new RegManAdditionalLateSubmit(eli));
                    }

                    break;
                // These actions add no receipt blocks. Only a flagged registration card can make
                // them print.
                case EntryLogItem.EntryAction.RelayMembersChanged:
                case EntryLogItem.EntryAction.CancelStart:
                case EntryLogItem.EntryAction.NONE:
                    break;
                default:
                    // Any action not listed throws, so every new EntryAction value has to be added
                    // to this switch.
                    throw new ArgumentOutOfRangeException();
            }

            // The registration card comes after any receipt blocks, separated from them by a page
            // break.
            if (eli.PrintRegistrationCard == true)
            {
                if (blocklist.Any())
                {
                    blocklist.Add(new EmptyBlock(BreakEnum.Page, 0d));
                }

                string headerRegCard = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registrationcard");

                blocklist.Add(new EntryReceiptHeaderBlock(elis, headerRegCard, null));
                blocklist.Add(new EntryReceiptContentBlock(elis));
                blocklist.Add(new RegManAdditionalRegistrationCard(eli));
            }

            // With no blocks, the method returns before the header and footer are built and before
            // print is called.
            if (!blocklist.Any())
            {
                return;
            }

            RenderObject pageHeader = HeaderFooterHelper.getPortraitHeader(competition, " ", true); //Kei Überschrift wie im "Entry" da wie die spalten warscheinlich anderst sind
            RenderObject footer = HeaderFooterHelper.getPortraitFooter(competition, false, true);

            print(blocklist, pageHeader, footer, splash, previewer);
        }

        /// <summary>
        /// Returns an empty list for a null item or one that selects nothing. Otherwise it walks
        /// the event's alternative evaluations by Order and takes every one when IsAll is set, or
        /// only the selected one. For endurance events, only entries in state Set or Finished are
        /// kept. Evaluations or classes whose filtered list is empty yield no container.
        /// </summary>
        private List<PrintContainer> getAlternativePCs(Round rd, AlternativeEvaluationItem aeItem, bool printPoints)
        {
            List<PrintContainer> pcs = new List<PrintContainer>();

            if (aeItem == null) return pcs;
            if (aeItem.IsNothing) return pcs;

            foreach (AlternativeEvaluation ae in rd.Event.AlternativeEvaluations.OrderBy(ae => ae.Order))
            {
                if (aeItem.IsAll || aeItem.AlternativeEvaluation == ae)
                {
                    // Splitting needs more than one class. An evaluation with a single class falls
                    // through to the combined container below.
                    if (ae.SplitClasses && ae.Classes != null && ae.Classes.Count > 1)
                    {
                        List<AlternativeEvaluationSingleEntry> aeList = ae.getSingleEntryList(rd);

                        foreach (Class aeClass in ae.Classes.OrderBy(cl => cl.Order))
                        {
                            // The null-conditional means entries without a SingleEntry match no
                            // class and are dropped from every class list.
                            List<AlternativeEvaluationSingleEntry> aeClassList = aeList.Where(a => a.SingleEntry?.Class == aeClass).ToList();

                            if (EventTypeHelper.isEndurance(rd.Event.Type))
                            {
                                aeClassList = aeClassList.Where(e => e.SingleEntry.State == EntryState.Set || e.SingleEntry.State == EntryState.Finished).ToList();
                            }

                            if (aeClassList.Count > 0)
                            {
                                PrintContainer pc = new PrintContainer(rd, aeClass, aeClassList, printPoints, rd.Classes.Count > 1);
                                pc.AlternativeEvaluation = ae;
                                pcs.Add(pc);
                            }
                        }

                        // Skipping to the next evaluation keeps a split evaluation from also
                        // getting a combined container.
                        continue;
                    }

                    List<AlternativeEvaluationSingleEntry> aeLiAuxList = ae.getSingleEntryList(rd);

                    if (EventTypeHelper.isEndurance(rd.Event.Type))
                    {
                        aeLiAuxList = aeLiAuxList.Where(e => e.SingleEntry.State == EntryState.Set || e.SingleEntry.State == EntryState.Finished).ToList();
                    }

                    if (aeLiAuxList.Count > 0)
                    {
                        PrintContainer pc = new PrintContainer(rd, null, aeLiAuxList, printPoints, false);
                        pc.AlternativeEvaluation = ae;
                        pcs.Add(pc);
                    }
                }
            }

            return pcs;
        }

        /// <summary>
        /// Same selection and per-class splitting as getAlternativePCs, for multi-entry
        /// evaluations, but without the endurance state filter.
        /// </summary>
        private List<PrintContainer> getAlternativeMultiPCs(Round rd, AlternativeEvaluationItem aeItem, bool printPoints)
        {
            List<PrintContainer> pcs = new List<PrintContainer>();

            if (aeItem == null) return pcs;
            if (aeItem.IsNothing) return pcs;

            foreach (AlternativeEvaluation ae in rd.Event.AlternativeEvaluations.OrderBy(ae => ae.Order))
            {
                if (aeItem.IsAll || aeItem.AlternativeEvaluation == ae)
                {
                    if (ae.SplitClasses && ae.Classes != null && ae.Classes.Count > 1)
                    {
                        List<AlternativeEvaluationMultiEntry> aeList = ae.getMultiEntryList(rd);

                        foreach (Class aeClass in ae.Classes.OrderBy(cl => cl.Order))
                        {
                            List<AlternativeEvaluationMultiEntry> aeClassList = aeList.Where(a => a.MultiEntry?.Class == aeClass).ToList();

                            if (aeClassList.Count > 0)
                            {
                                PrintContainer pc = new PrintContainer(rd, aeClass, aeClassList, printPoints, rd.Classes.Count > 1);
                                pc.AlternativeEvaluation = ae;
                                pcs.Add(pc);
                            }
                        }

                        continue;
                    }

                    List<AlternativeEvaluationMultiEntry> aeLiAuxList = ae.getMultiEntryList(rd);

                    if (aeLiAuxList.Count > 0)
                    {
                        PrintContainer pc = new PrintContainer(rd, null, aeLiAuxList, printPoints, false);
                        pc.AlternativeEvaluation = ae;
                        pcs.Add(pc);
                    }
                }
            }

            return pcs;
        }

        /// <summary>
        /// Builds one team container for each parent evaluation of ae, taken by Order and matched
        /// by the item's selection. Unlike the other builders, it adds the container even when the
        /// team list is empty.
        /// </summary>
        private List<PrintContainer> getAlternativAeTeamPCs(AlternativeEvaluation ae, AlternativeEvaluationItem aeItem, bool printPoints)
        {
            List<PrintContainer> pcs = new List<PrintContainer>();

            if (aeItem == null) return pcs;
            if (aeItem.IsNothing) return pcs;

            foreach (AlternativeEvaluation ae2 in ae.AeParents.OrderBy(a => a.Order))
            {
                if (aeItem.IsAll || aeItem.AlternativeEvaluation == ae2)
                {

                    List<AlternativeEvaluationAeTeam> aeList = ae2.getAeTeamEntryList(ae);

                    PrintContainer pc = new PrintContainer(ae, aeList, printPoints);
                    pc.AlternativeEvaluation = ae2;
                    pcs.Add(pc);
                }
            }

            return pcs;
        }

        /// <summary>
        /// Sets the watermark when there is no nowatermark.txt file and no license, or whenever a
        /// demo license is active. Example: licensed with no file gives no watermark; unlicensed
        /// with no file gives the watermark; a demo license gives it even when the file exists.
        /// </summary>
        public void print(List<PrintBlock> blocklist, RenderObject header, RenderObject footer, wdSplash splash, ucPrintpreview previewer = null, string pdfOut = null)
        {
            string watermarkToUse = "";
            // Application.Current must implement IPrintHost, because the result of the cast is
            // dereferenced directly.
            bool isLicensed = (Application.Current as IPrintHost).IsLicensed;

            // File.Exists with a relative name resolves against the process's current working
            // directory.
            if (!System.IO.File.Exists("nowatermark.txt") && !isLicensed)
            {
                watermarkToUse = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unlicensed_capsed");
            }

            // This check comes after the license test and overrides both the marker file and the
            // licensed flag.
            if((Application.Current as IPrintHost).IsDemoLicense)
            {
                watermarkToUse = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unlicensed_capsed");
            }

            if (previewer != null)
            {
                IPrintDispatchingHost host = Application.Current as IPrintDispatchingHost;
                // If the application does not implement IPrintDispatchingHost, the previewer's
                // PrintDispatching is set to null.
                previewer.PrintDispatching = host?.PrintDispatching;
            }

            print(blocklist, header, footer, watermarkToUse, splash, previewer, pdfOut);
        }

        /// <summary>
        /// Returns containers in print order: for each round item, a summary container followed by
        /// its alternative evaluation containers, then per-class containers with the class-level
        /// evaluation containers merged among them.
        /// </summary>
        private List<PrintContainer> getEndurancePrintContainers(IEnumerable<RoundItem> items, IEnumerable<Class> classes, ClassSplitPrintMethod classSplitPrintMethod = ClassSplitPrintMethod.SplitAndSummary, AlternativeEvaluationItem aeItem = null, RoundSorting rs = RoundSorting.Eventtype)
        {
            List<PrintContainer> rtrnl = new List<PrintContainer>();

            IEnumerable<RoundItem> itemstoPrinted;

            // Time sorting orders by date, then start time. Otherwise items sort by the lowest
            // class Order of their event (1 when the event has no class), then event order, then
            // round order. Example: an event with classes of order 3 and 5 sorts under 3.
            if (rs == RoundSorting.Time)
            {
                itemstoPrinted = items.OrderBy(i => i.Date).ThenBy(i => i.StartTime);
            }
            else
            {
                itemstoPrinted = items.OrderBy(i => i.Round.Event.Classes.OrderBy(c => c.Order).FirstOrDefault()?.Order ?? 1)
                                        .ThenBy(i => i.Round.Event.Order)
                                        .ThenBy(i => i.Round.Order);
            }

            foreach (RoundItem ri in itemstoPrinted)
            {
                Round rd = ri.Round;
                // Round items without real competing entries are skipped entirely, including the
                // class split.
                if (ri.RealCompetingSingleEntries != null && ri.RealCompetingSingleEntries.Any())
                {
                    // SplitOnly suppresses the summary, except for single-class rounds, which have
                    // nothing to split.
                    if (classSplitPrintMethod != ClassSplitPrintMethod.SplitOnly || rd.Classes.Count == 1)
                    {
                        List<SingleEntry> liAux = ri.RealCompetingSingleEntries.Where(e => e.Round == rd).ToList();

                        // Only entries assigned to a heat group are printed. For endurance events
                        // they must also be Set or Finished.
                        liAux = liAux.Where(e => e.HeatGroup != null).ToList();
                        if (EventTypeHelper.isEndurance(rd.Event.Type))
                        {
                            liAux = liAux.Where(e => e.State == EntryState.Set || e.State == EntryState.Finished).ToList();
                        }

                        liAux = sortEntries(ListSorting.Class, liAux).ToList();

                        if (liAux.Count == 0)
                        {
                            // This continue skips the rest of the round item, so an empty summary
                            // list also prevents the class split below.
                            continue;
                        }

                        rtrnl.Add(new PrintContainer(rd, null, liAux, true, false));

                        rtrnl.AddRange(getAlternativePCs(rd, aeItem, true));
                    }

                    // The per-class split needs a class list, more than one class in the round,
                    // and a method other than SummaryOnly. Classes flagged ExcludeFromSplitPrint
                    // are left out.
                    if (classes != null && rd.Classes.Count > 1 && classSplitPrintMethod != ClassSplitPrintMethod.SummaryOnly)
                    {
                        foreach (Class cls in classes.Where(c=> !c.ExcludeFromSplitPrint).OrderBy(c => c.Order))
                        {
                            List<SingleEntry> liAux = ri.RealCompetingSingleEntries.Where(e => e.Class == cls).ToList();
                            liAux = liAux.Where(e => e.HeatGroup != null).ToList();

                            if (EventTypeHelper.isEndurance(rd.Event.Type))
                            {
                                liAux = liAux.Where(e => e.State == EntryState.Set || e.State == EntryState.Finished).ToList();
                            }

                            liAux = sortEntries(ListSorting.Class, liAux).ToList();

                            if (liAux.Count == 0)
                            {
                                // A class with no remaining entries is skipped, and its evaluation
                                // containers are not merged on this pass.
                                continue;
                            }

                            rtrnl.Add(new PrintContainer(rd, cls, liAux, true, rd.Classes.Count > 1));

                            // Evaluation containers are rebuilt for each class and matched to
                            // existing ones by evaluation, class and round. A match for the
                            // current class is moved to the end, after the class container. A
                            // match for another class is replaced in place. A new one is appended,
                            // and multiple matches are left unchanged. Example with SplitOnly and
                            // classes A, B: [A, AE-A, AE-B] becomes [A, AE-A, B, AE-B].
                            foreach (PrintContainer aeLpc in getAlternativePCs(rd, aeItem, true))
                            {
                                List<PrintContainer> lpc = rtrnl.Where(l =>
                                        l.AlternativeEvaluation == aeLpc.AlternativeEvaluation && l.Class == aeLpc.Class && l.Round == aeLpc.Round)
                                    .ToList();

                                if (lpc.Count == 1)
                                {
                                    if (aeLpc.Class == cls)
                                    {
                                        rtrnl.Remove(lpc[0]);
                                        rtrnl.Add(aeLpc);
                                    }
                                    else
                                    {
                                        int i = rtrnl.IndexOf(lpc[0]);
                                        rtrnl[i] = aeLpc;
                                    }
                                }
                                else if (lpc.Count == 0)
                                {
                                    rtrnl.Add(aeLpc);
                                }
                            }
                        }
                    }
                }
            }

            return rtrnl;
        }
    }
}
