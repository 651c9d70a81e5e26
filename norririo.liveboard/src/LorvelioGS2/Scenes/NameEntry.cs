/*
 * Shows an athlete or relay team before the start. It writes the name, club, nation, bib or start
 * position, and event or relay info, plus either season and personal bests or the qualification
 * earned in the previous round. Draw stores the entry and the relay flag, and OnInitialize reads
 * them. When requested and available, relay member names replace the entry panel.
 */
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Language;
using BRARETEC.WelleNo;
using norririo.resources.Helper;
using norririo.competition.ExternalDevices.DisplayOutput;

namespace norririo.liveboard.LorvelioGS2.Scenes
{
    public class NameEntry : Scene
    {
        public TvBehaviour Behaviour;
        public Entry Entry;
        public bool UseRelay;

        /// <summary>
        /// Converts stored best values into display strings for the season best and personal best
        /// fields.
        /// </summary>
        private competition.Converter.EntryBestsValueConverter ebvc = new competition.Converter.EntryBestsValueConverter();

        public NameEntry(GStudio gstudio, TvBehaviour behaviour) : base(gstudio, "athlete.gse", "NameEntry", "insert.in", "insert.out")
        {
            Behaviour = behaviour;
        }

        public void Draw(Entry entry, bool useRelay)
        {
            Entry = entry;
            UseRelay = useRelay;
            // Nothing is drawn without an entry, and OnInitialize relies on Entry being non-null.
            if (Entry == null) return;
            Draw();
        }

        public override void OnInitialize(Title title)
        {
            title.SetName(Entry.Competitor, Behaviour.ShowLastNameInUpper, Behaviour.ShowTeamNameInUpper);
            title.SetClub(Entry.Competitor);
            title.SetNation(Entry.Competitor);
            // Unlike Name, a single entry always takes the position branch; the bib is only
            // considered for other entry types.
            if (Entry is SingleEntry se)
            {
                if (se.Round.Event.Type.isRun())
                {
                    if (Behaviour.ShowRunEntryWithPos)
                    {
                        title.SetBibPosRank(null, se.PositionForDisplay);
                    }
                    else
                    {
                        title.SetBibPosRank(null, null);
                    }
                }
                else
                {
                    if (Behaviour.ShowTecEntryWithPos)
                    {
                        title.SetBibPosRank(null, se.PositionForDisplay);
                    }
                    else
                    {
                        title.SetBibPosRank(null, null);
                    }
                }
            }
            else if (Behaviour.ShowNameWithBib)
            {
                title.SetBibPosRank(Entry.Competitor?.Bib, null);
            }
            else
            {
                title.SetBibPosRank(null, null);
            }

            var relayInfo = "";
            var useRelayMembers = false;
            // Relay info text is taken for any relay event; member names are only written when
            // UseRelay is set and members exist.
            if (Entry.Round.Event.IsRelayEvent)
            {
                relayInfo = DisplayHelper.GetRelayMemberInfo(Entry);
                if (UseRelay && Entry.RelayMembers.Any())
                {
                    useRelayMembers = true;
                    title.CallSceneAction("set_on_relay_members");
                    var count = 0;
                    foreach (var member in Entry.GetRelayMembersOrdered())
                    {
                        // count is raised before the check, so at most four members fill
                        // group_line1 to group_line4, in the order given by
                        // GetRelayMembersOrdered.
                        count++;
                        if (count > 4) break;
                        var effName = member.Competitor.GetDisplayLastName(Behaviour.ShowLastNameInUpper,
                            Behaviour.ShowTeamNameInUpper);
                        title.SetText("group_relay/group_line" + count + "/text_membername", effName);
                    }
                }
            }

            // Without relay info, the header is cleared and the info line carries the single-line
            // event text. With relay info, the header shows the event and the info line shows the
            // relay text.
            if (string.IsNullOrWhiteSpace(relayInfo))
            {
                title.SetNameEventHeader(null, Behaviour);
                title.SetText("text_info", LorvelioHelper.GetNameEventSingleLine(Entry, Behaviour));
            }
            else
            {
                title.SetNameEventHeader(Entry, Behaviour);
                title.SetText("text_info", relayInfo);
            }

            var strSB = "";
            var strPB = "";

            // Finds this competitor's single entry in the previous round; it is null when there is
            // no previous round or the competitor was not in it.
            var prevEntry = Entry.Round?.PreviousRound?.SingleEntries?
                .FirstOrDefault(s => s.Competitor == Entry.Competitor);

            // Bests are only shown when no previous-round entry exists. A competitor coming from
            // an earlier round shows that round's qualification and value instead, so both best
            // strings stay empty and the entry values are switched off below.
            if (prevEntry == null)
            {
                if (Behaviour.ShowSB)
                {
                    strSB = ebvc.Convert(Entry.Seasonbest, typeof(string), Entry, null) as string;
                    strSB = DisplayHelper.FormartValue(strSB, true);
                }

                if (Behaviour.ShowPB)
                {
                    strPB = ebvc.Convert(Entry.Personalbest, typeof(string), Entry, null) as string;
                    strPB = DisplayHelper.FormartValue(strPB, true);
                }
            }
            else
            {
                var value = DisplayHelper.GetValue(prevEntry);
                var qualification = prevEntry.Qualification;

                if (!string.IsNullOrWhiteSpace(qualification))
                {
                    title.SetText("text_qualification", qualification);
                    title.SetText("text_qualification_value", value);
                    title.CallSceneAction("set_on_qualification");
                }
                else
                {
                    title.CallSceneAction("set_off_qualification");
                }
            }

            // The first slot (text_sb) takes the personal best if present, and the second slot
            // (text_pb) takes the season best. Example: PB "10.50" and SB "10.62" turn on both
            // slots; an SB alone goes into the first slot with only entryvalues1.
            if (string.IsNullOrWhiteSpace(strPB) && string.IsNullOrWhiteSpace(strSB))
            {
                title.CallSceneAction("set_off_entryvalues");
            }
            else if (!string.IsNullOrWhiteSpace(strPB))
            {
                title.SetText("text_sb_value", strPB);
                title.SetText("text_sb", DisplayLanguage.Instance.EntryPBLabel);
                title.CallSceneAction("set_on_entryvalues1");
                if (!string.IsNullOrWhiteSpace(strSB))
                {
                    title.SetText("text_pb_value", strSB);
                    title.SetText("text_pb", DisplayLanguage.Instance.EntrySBLabel);
                    title.CallSceneAction("set_on_entryvalues2");
                }
            }
            else if (!string.IsNullOrWhiteSpace(strSB))
            {
                title.SetText("text_sb_value", strSB);
                title.SetText("text_sb", DisplayLanguage.Instance.EntrySBLabel);
                title.CallSceneAction("set_on_entryvalues1");
            }


            // The relay member panel replaces the entry panel when member names were written.
            if (useRelayMembers)
            {
                title.CallSceneAction("set_off_entry");
            }
            else
            {
                title.CallSceneAction("set_on_entry");
            }

            title.CallSceneAction("set_off_mark");
            title.CallSceneAction("set_off_winner");
            base.OnInitialize(title);
        }
    }
}
