/*
 * Builds the headers and footers for printed competition lists as render objects for the
 * preview/print document engine. These cover round and heat-group headers (event, class, squad,
 * date/time, counts, wind, qualification text), portrait page headers and footers, sponsor blocks
 * and signature areas. Most round builders return an empty RenderArea when the round has no
 * relevant entries, so a caller can add the result without checking it first. Child positions are
 * layout expressions that refer to earlier children by name or through 'prev', so the order in
 * which children are added matters. Logos and banners loaded from competition file paths go
 * through a process-wide, lock-guarded image cache keyed by full path and refreshed when the
 * file's last-write time changes; fonts and the QR writer are shared static instances.
 */
using norririo.competition;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using System.Collections.Generic;
using System.Linq;
using norririo.UI;
using C1.C1Preview;
using System.Drawing;
using MoreLinq;
using ZXing.Common;
using ZXing;
using System.Windows;
using System;
using System.Drawing.Printing;
using System.IO;
using Class = norririo.competition.Class;
using Event = norririo.competition.Event;

namespace norririo.Printing 
{
    public static class HeaderFooterHelper
    {
        #region Header Helper
        /// <summary>
        /// Shared logger; when an image path cannot be resolved or decoded, a warning goes here and
        /// the image is skipped instead of failing the printout.
        /// </summary>
        private static readonly NLog.Logger _log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards every read and write of _imageCache and of an entry's CheckedUtc; stat and
        /// decoding run outside it, so callers hitting cached entries are not held up by another
        /// caller's disk read.
        /// </summary>
        private static readonly object _imageCacheLock = new object();
        /// <summary>
        /// Keyed by the resolved full path with a case-insensitive comparer, so a relative and an
        /// absolute spelling, or different letter case, of one file share an entry. Nothing in this
        /// class removes entries; a changed file overwrites its entry.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, CachedPrintImage> _imageCache = new System.Collections.Generic.Dictionary<string, CachedPrintImage>(System.StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// While this interval has not elapsed since the last stat call, the
        /// cached image is handed out without touching the file system. Balances
        /// "an existing file is never decoded anew on every page" against being
        /// able to react to freshly written competition files.
        /// </summary>
        private static readonly System.TimeSpan _imageRecheckInterval = System.TimeSpan.FromSeconds(5);

        /// <summary>
        /// Sans-serif fonts sized in points, shared by all builders for the life of the process, so
        /// no builder may dispose them.
        /// </summary>
        private static readonly System.Drawing.Font smallerfont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 8f);
        private static readonly System.Drawing.Font defaultfont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f);
        private static System.Drawing.Font bigFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16f);
        public static readonly System.Drawing.Font mediumBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 18f, System.Drawing.FontStyle.Bold);
        public static readonly System.Drawing.Font bigBoldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 22f, System.Drawing.FontStyle.Bold);
        public static readonly System.Drawing.Font boldFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f, System.Drawing.FontStyle.Bold);
        public static readonly System.Drawing.Font italicFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f, System.Drawing.FontStyle.Italic);
        /// <summary>
        /// One QR writer shared by every call: 150×150 pixel codes, no margin around the code,
        /// error-correction level Q; getRoundHeaderEmptyWindWithQR embeds its output.
        /// </summary>
        private static ZXing.BarcodeWriter _barcodeWriter = new ZXing.BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new ZXing.QrCode.QrCodeEncodingOptions { Height = 150, Width = 150, Margin = 0, ErrorCorrection = ZXing.QrCode.Internal.ErrorCorrectionLevel.Q },
            Renderer = new ZXing.Rendering.BitmapRenderer()
        };
        /// <summary>
        /// Same size and style as boldFont but a separate instance; the sponsor name uses it.
        /// </summary>
        public static System.Drawing.Font boldFont10 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 10f, System.Drawing.FontStyle.Bold);

        /// <summary>
        /// Cached decoded print image, refreshed when the file's last write timestamp changes.
        /// </summary>
        private sealed class CachedPrintImage
        {
            /// <summary>
            /// Last-write time (UTC) that Image was decoded from; a stat returning the same value
            /// means the entry is still current.
            /// </summary>
            public System.DateTime Stamp;
            /// <summary>
            /// Time the file system was last consulted for this entry; within _imageRecheckInterval
            /// of it the entry is returned with no stat at all.
            /// </summary>
            public System.DateTime CheckedUtc;
            /// <summary>
            /// Decoded bitmap owned by the cache and handed to every caller for this path; because
            /// the same instance is handed out again, callers must not dispose it.
            /// </summary>
            public System.Drawing.Image Image;
        }

        /// <summary>
        /// Returns the decoded image for a file path (null or not existing paths
        /// return false) out of the cache or — the single and only place doing a
        /// blocking file read.
        /// </summary>
        internal static bool tryGetCachedImage(string path, out System.Drawing.Image image)
        {
            // The out value is null on every false return, so callers may test the image reference
            // as well as the bool; getPortraitFooter relies on this for the right-hand logo.
            image = null;
            if (string.IsNullOrEmpty(path))
                return false;
            string fullPath;
            try
            {
                // Resolving to a full path gives relative and absolute spellings one cache key; a
                // path that GetFullPath rejects is treated like a missing image.
                fullPath = System.IO.Path.GetFullPath(path);
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex, "Print image path cannot be resolved, skipping it: {0}", path);
                return false;
            }
            CachedPrintImage cachedImage;
            lock (_imageCacheLock)
            {
                _imageCache.TryGetValue(fullPath, out cachedImage);
                // Fast path with no disk access. Example: an entry checked at t=0 is returned here
                // for a call at t=3 s, while a call at t=6 s goes on to stat the file.
                if (cachedImage != null && System.DateTime.UtcNow - cachedImage.CheckedUtc < _imageRecheckInterval)
                {
                    image = cachedImage.Image;
                    return true;
                }
            }
            // The stat runs outside the lock. A null result means no timestamp could be read; the
            // last decoded image for this path is then still used, or false is returned if there
            // is none.
            var stamp = PathExistsHelper.GetLastWriteTimeUtc(fullPath);
            if (!stamp.HasValue)
                return useCached(cachedImage, out image);
            // Unchanged timestamp: keep the decoded image and only restart the recheck interval.
            if (cachedImage != null && cachedImage.Stamp == stamp.Value)
                return useCached(cachedImage, out image);
            // Decode through a stream instead of ``Image.FromFile``, so the file is
            // released as soon as the decoding is done.
            System.Drawing.Image decoded;
            try
            {
                // The decoded image is copied into a new Bitmap because an image made by
                // FromStream needs its stream for its whole life; the copy stays valid after both
                // using blocks have closed stream and original.
                using (var stream = new System.IO.FileStream(fullPath, FileMode.Open, FileAccess.Read))
                using (var original = System.Drawing.Image.FromStream(stream))
                    decoded = new System.Drawing.Bitmap(original);
            }
            catch (System.Exception ex)
            {
                // Any exception while opening or decoding falls back to the previous image for
                // this path, or to false when none was ever decoded.
                _log.Warn(ex, "Print image could not be loaded, skipping it: {0}", fullPath);
                return useCached(cachedImage, out image);
            }
            lock (_imageCacheLock)
            {
                CachedPrintImage again;

                // A concurrent caller may have decoded the same image in the meantime;
                // keep that one and drop the duplicate.
                if (_imageCache.TryGetValue(fullPath, out again) && again.Stamp == stamp.Value)
                {
                    // The duplicate was never handed out, so disposing it is harmless; the caller
                    // receives the instance already stored in the cache.
                    decoded.Dispose();
                    image = again.Image;
                    return true;
                }
                // Inserts or overwrites the entry for this path with the new timestamp and image,
                // and CheckedUtc starts a fresh recheck interval.
                _imageCache[fullPath] = new CachedPrintImage { Stamp = stamp.Value, CheckedUtc = System.DateTime.UtcNow, Image = decoded };
            }
            image = decoded;
            return true;
        }

        /// <summary>
        /// Shared fallback for an unreadable timestamp, an unchanged file or a failed decode:
        /// returns the entry's image and resets CheckedUtc, so the next five seconds skip the file
        /// system. With no entry it reports false and a null image.
        /// </summary>
        private static bool useCached(CachedPrintImage entry, out System.Drawing.Image image)
        {
            image = null;
            if (entry == null)
                return false;
            lock (_imageCacheLock)
                entry.CheckedUtc = System.DateTime.UtcNow;
            image = entry.Image;
            return true;
        }

        /// <summary>
        /// Heat-group header. Line one holds event, parents, classes and squad on the left and the
        /// group's date/time on the right. Line two holds the heat name with 'of N', with the count
        /// of placed athletes or relays centered on the same line. Returns an empty area when the
        /// round has no real competing single entries.
        /// </summary>
        public static RenderArea getRoundHeaderAthleteCount(HeatGroup hg, bool Continue)
        {
            var round = hg.Round;

            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }

            var strInfo = round.Event.NameWithInfo;

            // Parent short names go in parentheses: parents 'A' and 'B' build ' (A, B, ', TrimEnd
            // strips the trailing comma and space, and ')' closes it to ' (A, B)'.
            if (!round.Event.HasNoParent)
            {
                strInfo += " (";
                foreach (var parent in round.Event.Parents)
                {
                    strInfo += parent.Parent.Short + ", ";
                }
                strInfo = strInfo.TrimEnd(' ', ',');
                strInfo += ")";
            }
            strInfo += ", ";
            strInfo += round.Event.getClassesString(true, false, true);
            if (hg.Squad != null)
                strInfo += " " + hg.Squad.PrintName;

            if (Continue)
            {
                // Continue appends the localized 'continued' marker after the title text.
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }
            var date = TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout); ;
            // When the heat group has a round item, its date replaces the round's own date; the
            // time always comes from hg.Time.
            var rref = hg.GetRoundItem();
            if (rref != null)
            {
                date = TextHelper.ConvertInternationalDate(rref.Date, round.Event.Competition.IsInternationalPrintout);
            }
            // The date goes in first and is named so the title can refer to it. The title's width
            // is the page width minus 'rounddate.width' minus 2 mm, and its Y is 'prev.top',
            // putting both on one line without overlap. Adding the title first would make 'prev'
            // point elsewhere.
            var date_r = new RenderText(date + " / " + hg.Time.ToString(@"hh\:mm"), AlignHorzEnum.Right);
            date_r.Name = "rounddate";
            date_r.Width = "auto";
            date_r.X = "parent.width-self.width";
            header.Children.Add(date_r);


            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            rt.Width = "page.width-rounddate.width-2mm";
            rt.Y = "prev.top";
            header.Children.Add(rt);

            // Heat count for 'x of N': only the groups of the same squad when the heat group has
            // one, otherwise every group in the round. Example: three groups give '<name> <of> 3';
            // with a single group the name stands alone.
            var cnt = 0;
            if (hg.Squad != null)
            {
                cnt = round.HeatGroups.Where(h => h.Squad == hg.Squad).Count();
            }
            else
            {
                cnt = round.HeatGroups.Count;
            }

            var startnr = hg.Name;
            if (cnt > 1)
            {
                startnr = startnr + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_of") + " " + cnt.ToString();
            }

            var rt_heat_name = new RenderText(startnr, boldFont);
            // Positioned from the title's bottom rather than 'prev', because 'prev' is the
            // width-limited title whose text may wrap onto more lines.
            rt_heat_name.Y = "roundname.bottom";
            header.Children.Add(rt_heat_name);

            //print user counts
            var strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": ";
            if (round.Event.IsRelayEvent)
            {
                strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": ";
            }

            // Counts, over the whole round, only the entries already assigned to a heat group.
            // With a squad, that squad's number is appended in parentheses, e.g. 'Athletes: 24 (8
            // in <squad>)' in the localized wording.
            strUserCount = strUserCount + round.RealCompetingSingleEntries.Where(e => e.HeatGroup != null).Count().ToString();

            if (hg.Squad != null)
            {
                var squadCount = round.RealCompetingSingleEntries.Where(e => e.Squad == hg.Squad && e.HeatGroup != null).Count();
                strUserCount = strUserCount + " (" + squadCount.ToString() + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_in") + " " + hg.Squad.PrintName + ")";
            }

            var usercount = new RenderText(strUserCount, AlignHorzEnum.Center);
            // 'prev.top' places the count centered on the heat-name line.
            usercount.Y = "prev.top";
            header.Children.Add(usercount);


            return header;
        }

        /// <summary>
        /// Header for combined-event standings. It shows a title with event and classes (or one
        /// class), a date or date range, an optional squad line, and an athlete/team count or a
        /// caller-supplied event name. On the right it marks the standing as intermediate or final.
        /// Returns an empty area when the round has no multi entries.
        /// </summary>
        public static RenderArea getMultiHeaderFinal(Round round, UI.SquadItem squad, Class cls, int curOrder = -1, int maxOrder = -1, bool Continue = false, bool isChild = false, bool resolveCategories = true, String eventname = null)
        {
            var header = new RenderArea();

            if (round.MultiEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo + ", ";
            // Without a class, the class string comes from the event of the first multi entry's
            // round; with a class, only its name is shown.
            if (cls == null)
                strInfo = strInfo + round.MultiEntries[0].Round.Event.getClassesString(false, false, resolveCategories);
            else
                strInfo = strInfo + cls.Name;

            if (isChild)
                strInfo = strInfo + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:frommergeevent") + ")";

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            //second line write the date of the round
            var date = "";
            // With sub-events, the date is a range from the first round of the lowest-Order child
            // to the last round of the highest-Order child; without children it is the round's own
            // date.
            var stChild = round.Event.Children.OrderBy(c => c.Order).LastOrDefault();


            DateTime lastDate;
            if (stChild != null)
            {
                lastDate = stChild.Child.LastRound.Date;
                var stFChild = round.Event.Children.OrderBy(c => c.Order).FirstOrDefault();
                if (stFChild != null)
                {
                    date = TextHelper.ConvertToInternationalDateRange(stFChild.Child.FirstRound.Date, lastDate, round.Event.Competition.IsInternationalPrintout);
                }
            }
            else
            {
                lastDate = round.Date;
                date = TextHelper.ConvertInternationalDate(lastDate, round.Event.Competition.IsInternationalPrintout);
            }

            var dateRender = new RenderText(date, AlignHorzEnum.Right);
            dateRender.Y = "prev.top";
            header.Children.Add(dateRender);

            //third line squadname
            if (squad != null && !squad.IsAll)
            {
                // Only a specific squad gets its own line; a squad item marked IsAll is handled
                // like no squad.
                var squad_r = new RenderText(squad.Squad.PrintName, AlignHorzEnum.Left);
                header.Children.Add(squad_r);
            }

            //fourth line athletes count
            if (String.IsNullOrEmpty(eventname))
            {
                var strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": ";
                // Counts only entries of cls when one is passed, otherwise all multi entries; team
                // events use the 'teams' label instead of 'athletes'.
                int userCount = cls != null ? round.MultiEntries.Count(e => e.Class == cls) : round.MultiEntries.Count();
                if( round.Event.IsTeamEvent)
                    strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams") + ": ";

                strUserCount = strUserCount + userCount.ToString();
                if (squad != null && !squad.IsAll)
                {
                    var squadCount = round.MultiEntries.Count(e => e.Squad == squad.Squad);
                    strUserCount = strUserCount + " (" + squadCount.ToString() + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_in") + " " + squad.Squad.PrintName + ")";
                }

                RenderText userCountR;
                // With a squad line above, the count is centered on that line through 'prev.Y';
                // otherwise it starts a new left-aligned line.
                if (squad != null && !squad.IsAll)
                {
                    userCountR = new RenderText(strUserCount, AlignHorzEnum.Center);
                    userCountR.Y = "prev.Y";
                }
                else
                    userCountR = new RenderText(strUserCount, AlignHorzEnum.Left);

                header.Children.Add(userCountR);
            }
            else
            {
                // A non-empty eventname replaces the count line entirely.
                var usercountEvent = new RenderText(eventname, AlignHorzEnum.Left);
                header.Children.Add(usercountEvent);
            }


            //finish

            if (curOrder >= 0 && maxOrder > 0 && curOrder < maxOrder)
            {
                // Explicit position: curOrder and maxOrder are zero-based, so curOrder 2 with
                // maxOrder 9 prints as 3 of 10. This branch is taken only while curOrder is below
                // maxOrder; curOrder equal to maxOrder goes to the computed branch.
                var placeInfo = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:standing_intermediate"), curOrder + 1, maxOrder + 1), AlignHorzEnum.Right);
                placeInfo.Y = "prev.Y";
                header.Children.Add(placeInfo);
            }
            else
            {
                // Without an explicit position curOrder becomes Children.Count - 1, e.g. 9 for ten
                // sub-events, so each child whose Order is at most that value is considered.
                if (curOrder < 0)
                    curOrder = round.Event.Children.Count - 1;

                // A sub-event counts once its first round has reached at least StartlistOfficial
                // in the RoundState ordering. For a specific squad, that squad's round-squad state
                // is used instead. When the squad has no round-squad for that round, the
                // comparison with null is false and the sub-event is not counted.
                var subevents = round.Event.Children.Where(sev => sev.Order <= curOrder && (sev.Child.FirstRound.OverallMinimalRoundSquadTimeslotState >= RoundState.StartlistOfficial)).ToList();
                if( squad != null && !squad.IsAll && squad.Squad != null)
                    subevents = round.Event.Children.Where(sev => sev.Order <= curOrder && (squad.Squad.RoundSquadForRound(sev.Child.FirstRound)?.State >= RoundState.StartlistOfficial)).ToList();

                // Fewer counted sub-events than existing ones gives 'intermediate k of n', e.g. 7
                // of 10; when every child is counted the final label is printed. With no children
                // both counts are 0 and the final label appears.
                if (subevents.Count < round.Event.Children.Count)
                {
                    var placeInfo = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:standing_intermediate"), subevents.Count, round.Event.Children.Count), AlignHorzEnum.Right);
                    placeInfo.Y = "prev.Y";
                    header.Children.Add(placeInfo);
                }
                else
                {
                    var placeInfo = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:standing_final"), AlignHorzEnum.Right);
                    placeInfo.Y = "prev.Y";
                    header.Children.Add(placeInfo);
                }
            }


            return header;
        }

        /// <summary>
        /// Title-only header for an alternative evaluation. It shows its name and, for
        /// Multi_Event_Competition, the first linked event's name or else the first parent
        /// evaluation's name. The class string follows in parentheses, then an optional subtitle
        /// line. Empty only when the evaluation has neither multi nor single entries.
        /// </summary>
        public static RenderArea getMultiTeamHeaderFinal(AlternativeEvaluation ae, String subname = null)
        {
            var header = new RenderArea();

            if (ae.MultiEntries.Count == 0 && ae.SingleEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = ae.Name;
            if (ae.Type == EvaluationType.Multi_Event_Competition)
            {
                if (ae.Events.Any())
                {
                    strInfo = strInfo + " " + ae.Events.FirstOrDefault().Name;
                }
                else if (ae.AeParents.Any())
                {
                    strInfo = strInfo + " " + ae.AeParents.FirstOrDefault().Name;
                }
            }

            strInfo = strInfo + " (" + ae.PrintClassString + ")";

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            if (!String.IsNullOrEmpty(subname))
            {
                var sub = new RenderText(subname);
                header.Children.Add(sub);
            }

            return header;
        }

        /// <summary>
        /// Round-level header for run lists. It shows a title with classes and squad, the date/time
        /// on the right, a line with course length and round name (or an override), and a wind line
        /// for every relevant heat. Empty when the round has no real competing single entries.
        /// </summary>
        public static RenderArea getRoundHeaderRoundWind(Round rd, norririo.competition.SquadStart squad, bool Continue = false, Class cls = null, string hgNameOverride = null, bool isChild = false, bool resolveCategories = true, Timeslot timeslot = null)
        {
            var round = rd;
            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo;
            strInfo = strInfo + ", ";
            if (cls == null)
                strInfo = strInfo + round.Event.getClassesString(true, false, resolveCategories);
            else
            {
                // With a class, the event's entry for it supplies the name, plus its detail in
                // parentheses when that detail is non-empty; a class not linked to the event falls
                // back to its DetailName.
                var clsItem = round.Event.EventsClasses.FirstOrDefault(ecl => ecl.Class == cls);
                if (clsItem != null)
                {
                    strInfo = strInfo + clsItem.Class.Name;
                    if (clsItem.getDetail() != "")
                        strInfo = strInfo + " (" + clsItem.getDetail() + ")";
                }
                else
                    strInfo = strInfo + cls.DetailName;
            }
            if (squad != null)
                strInfo = strInfo + " - " + squad.PrintName;

            if (isChild)
                strInfo = strInfo + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:frommergeevent") + ")";

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            //second line write the date of the round
            //after first line, as we might have to write the result different from the code in the event start/end
            //write the round here

            var date_r = new RenderText(TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout) + " / " + round.Time.ToString(@"hh\:mm"), AlignHorzEnum.Right);

            // Schedule items for this round, narrowed to the squad when one is given, replace the
            // round's own date/time.
            var roundItems = round.Event.Competition.SingleRounds.Where(r => r.Round == round);
            if (squad != null)
            {
                roundItems = roundItems.Where(r => r.Squad == squad);
            }
            if (roundItems != null && roundItems.Any())
            {
                // A single item shows its own date and start time.
                if (roundItems.Count() == 1)
                {
                    var roundItem = roundItems.FirstOrDefault();
                    date_r = new RenderText(TextHelper.ConvertInternationalDate(roundItem.Date, round.Event.Competition.IsInternationalPrintout) + " / " + roundItem.StartTime.ToString(@"hh\:mm"), AlignHorzEnum.Right);
                }
                else if (roundItems.Count() > 1)
                {
                    // Several items are grouped by calendar day, each day listing its distinct
                    // start times in parentheses. Example: two items on one day at 09:00 and 10:30
                    // give '<day> (09:00), (10:30)', and separate days are joined by ', '.
                    var timeString = roundItems.GroupBy(g => g.Date.Date).Select(group => new { Date = group.Key, StartTimes = group.Select(f => f.StartTime).DistinctBy(f => f).ToList() }).Select(group => TextHelper.ConvertInternationalDate(group.Date, round.Event.Competition.IsInternationalPrintout, true) + " " + group.StartTimes.Select(time => "(" + time.ToString("hh\\:mm") + ")").ToDelimitedString(", ")).ToDelimitedString(", ");
                    date_r = new RenderText(timeString, AlignHorzEnum.Right);
                }
            }

            // 'prev.top' puts the date on the title's line.
            date_r.Y = "prev.top";
            header.Children.Add(date_r);


            //third line eventname
            if( string.IsNullOrEmpty(hgNameOverride))
            {
                string additionalText = "";
                // Endurance events with a positive course length prefix the round name with the
                // localized length.
                if (rd.Event.Type.isEndurance() == true && rd.Event.CourseLength > 0)
                {
                    additionalText += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:length") + ": " + rd.Event.CourseLengthWithValue + " - ";
                }
                additionalText += rd.Name;

                var rt_round = new RenderText(additionalText, defaultfont);
                header.Children.Add(rt_round);
            }
            else
            {
                var rt_round = new RenderText(hgNameOverride, defaultfont);
                header.Children.Add(rt_round);
            }

            //fourth line wind
            var hgGroups = round.HeatGroups.AsEnumerable();
            // The squad filter takes precedence over the timeslot; with neither, all heats of the
            // round are listed.
            if (squad != null)
            {
                hgGroups = hgGroups.Where(hg => hg.Squad == squad);
            } else if ( timeslot != null)
            {
                hgGroups = hgGroups.Where(hg => hg.Timeslot == timeslot);
            }
            // Sorting by VirtualOutputHeatNr makes the Roman numerals ascend.
            hgGroups = hgGroups.OrderBy(hg => hg.VirtualOutputHeatNr);
            var strWind = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:wind") + ": ";
            // Each heat adds '<Roman>:<wind>; '. The format '+0.0;-0.0;0.0' prints 1.23 as '+1.2',
            // -0.4 as '-0.4' and zero as '0.0'; a missing value prints '-'. Example: heats 1 and 2
            // with +1.2 and no value give 'Wind: I:+1.2; II:- m/s'.
            foreach (var x in hgGroups)
            {
                strWind = strWind + TextHelper.NumberToRoman(x.VirtualOutputHeatNr) + ":";
                if (x.Wind != null)
                    strWind = strWind + x.Wind.Value.ToString("+0.0;-0.0;0.0");
                else
                    strWind = strWind + "-";
                strWind = strWind + "; ";
            }
            // Removes the final '; '. With no heats, the two characters removed are the ': ' after
            // the label instead.
            strWind = strWind.Substring(0, strWind.Length - 2);
            strWind = strWind + " m/s";

            var wind_r = new RenderText(strWind, AlignHorzEnum.Left);
            wind_r.Y = "prev.Y";
            // The wind text is always built, but it is added only for run events with wind
            // measurement enabled.
            if ( round.Event.Wind && round.Event.Type.isRun() )
                header.Children.Add(wind_r);

           return header;
        }

        /// <summary>
        /// Centered title in the 18 pt bold font with an optional centered bold second line; it
        /// checks no data, so it never returns an empty area.
        /// </summary>
        public static RenderArea getSingleLineHeader(String text, String secondline = "")
        {
            var header = new RenderArea();
            var rt = new RenderText(text, mediumBoldFont, AlignHorzEnum.Center);
            header.Children.Add(rt);

            if (!string.IsNullOrEmpty(secondline))
            {
                var st = new RenderText(secondline, boldFont, AlignHorzEnum.Center);
                header.Children.Add(st);
            }

            return header;
        }

        /// <summary>
        /// Round header without wind or count: title, optional second line, and round date/time on
        /// the right. Empty when the round has no real competing single entries.
        /// </summary>
        public static RenderArea getRoundHeaderNoWindNoCount(Round rd, string secondline = null, bool resolveCategories = true, bool isChild = false, Class cls = null, bool Continue = false)
        {
            var round = rd;
            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo + ", ";
            if (cls == null)
                strInfo = strInfo + rd.Event.getClassesString(true, resolveCategories, true);
            else
            {
                var clsItem = round.Event.EventsClasses.FirstOrDefault(ecl => ecl.Class == cls);
                if (clsItem != null)
                {
                    strInfo = strInfo + clsItem.Class.Name;
                    if (clsItem.getDetail() != "")
                        strInfo = strInfo + " (" + clsItem.getDetail() + ")";
                }
                else
                    strInfo = strInfo + cls.DetailName;
            }
            if (isChild)
                strInfo = strInfo + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:frommergeevent") + ")";

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            //second line headerstring
            if (!string.IsNullOrEmpty(secondline))
            {
                var info2nd = new RenderText(secondline, defaultfont);
                header.Children.Add(info2nd);
            }





            //after first line, as we might have to write the result different from the code in the event start/end
            //write the round here
            var date_r = new RenderText(TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout) + " / " + round.Time.ToString(@"hh\:mm"), AlignHorzEnum.Right);
            // The date is added after the optional second line, so 'prev.top' aligns it with that
            // line when present and with the title otherwise.
            date_r.Y = "prev.top";
            header.Children.Add(date_r);

            return header;
        }

        /// <summary>
        /// Header for call-room and registration sheets. It shows a large title, the date and start
        /// time, an entry count, and on the right the registration and/or call-room times chosen by
        /// the two flags. Empty when RealCompetingEntries is null or empty.
        /// </summary>
        public static RenderArea getRoundHeaderCallRegistration(Round rd, Class cls, norririo.competition.SquadStart squad, bool withRegistrationTime = true, bool withCallroomTime = true, bool resolveCategories = true, bool Continue = false)
        {
            var round = rd;
            var header = new RenderArea();

            if (round.RealCompetingEntries == null)
            {
                return header;
            }

            if (!round.RealCompetingEntries.Any())
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo + ", ";
            if (cls == null)
                strInfo = strInfo + rd.Event.getClassesString(false, false, resolveCategories);
            else
                strInfo = strInfo + cls.DetailName;
            if (squad != null)
                strInfo = strInfo + " - " + squad.PrintName;

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, mediumBoldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);


            //second line 
            //write the round date and start time here
            var roundstart = new RenderText(TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout) + " / " + round.GetStartDateTime(squad).ToString("HH\\:mm"), AlignHorzEnum.Right);
            // For a squad, its schedule item in SingleRounds, if found, replaces the date and the
            // start time computed by GetStartDateTime(squad).
            if (squad != null)
            {
                var rroundIem = round.Event.Competition.SingleRounds.FirstOrDefault(r => r.Round == round && r.Squad == squad);
                if (rroundIem != null)
                {
                    roundstart = new RenderText(TextHelper.ConvertInternationalDate(rroundIem.Date, round.Event.Competition.IsInternationalPrintout) + " / " + rroundIem.StartTime.ToString(@"hh\:mm"), AlignHorzEnum.Right);
                }
            }
            roundstart.Y = "prev.top";
            header.Children.Add(roundstart);

            //third line
            //print user counts

            var strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": ";
            // Relay events count relays instead of athletes; with a class, only that class's
            // entries are counted.
            if (round.Event.IsRelayEvent)
            {
                strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": ";
            }
            //callview as registration
            if (cls == null)
                strUserCount = strUserCount + round.RealCompetingEntries.Count().ToString();
            else
                strUserCount = strUserCount + round.RealCompetingEntries.Where(e => e.Class == cls).Count().ToString();
            var userCount = new RenderText(strUserCount, AlignHorzEnum.Left);
            header.Children.Add(userCount);


            // Both times are formatted as 24-hour 'HH:mm' from round and squad before the flags
            // decide which ones appear.
            var strReg = EntryHelper.GetRegistrationDateTime(rd, squad).ToString("HH\\:mm");
            var strCallroom = rd.GetCallroomDateTime(squad).ToString("HH\\:mm");
            string strTotal = null;
            // The flags pick the localized template: both give the combined call-room/registration
            // text, one gives its own text, and neither leaves strTotal null so no time text is
            // added.
            if (withRegistrationTime & withCallroomTime)
            {
                strTotal = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom_registration"),
                    strReg, strCallroom);
            }
            else if (withRegistrationTime)
            {
                strTotal = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registration_only"),
                    strReg);
            }
            else if (withCallroomTime)
            {
                strTotal = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom_only"),
                    strCallroom);
            }

            if (strTotal != null)
            {
                var strtotal_r = new RenderText(strTotal, mediumBoldFont, AlignHorzEnum.Right);
                // Right-aligned on the count line through 'prev.top'.
                strtotal_r.Y = "prev.top";
                header.Children.Add(strtotal_r);
            }

            return header;
        }

        /// <summary>
        /// Header function that shows registration time
        /// </summary>
        public static RenderArea getRoundHeaderRegistration(Round rd, Class cls, norririo.competition.SquadStart squad, bool resolveCategories = true, bool Continue = false)
        {
            var round = rd;
            var header = new RenderArea();

            if (round.RealCompetingEntries == null)
            {
                return header;
            }

            if (!round.RealCompetingEntries.Any())
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo + ", ";
            if (cls == null)
                strInfo = strInfo + rd.Event.getClassesString(false, false, resolveCategories);
            else
                strInfo = strInfo + cls.DetailName;
            if (squad != null)
                strInfo = strInfo + " - " + squad.PrintName;

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, mediumBoldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);


            //second line 
            //write the round date and start time here
            var roundstart = new RenderText(TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout) + " / " + round.GetStartDateTime(squad).ToString("HH\\:mm"), AlignHorzEnum.Right);
            if (squad != null)
            {
                var rroundIem = round.Event.Competition.SingleRounds.FirstOrDefault(r => r.Round == round && r.Squad == squad);
                if (rroundIem != null)
                {
                    roundstart = new RenderText(TextHelper.ConvertInternationalDate(rroundIem.Date, round.Event.Competition.IsInternationalPrintout) + " / " + rroundIem.StartTime.ToString(@"hh\:mm"), AlignHorzEnum.Right);
                }
            }
            roundstart.Y = "prev.top";
            header.Children.Add(roundstart);

            //third line
            //print user counts

            var strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": ";
            if (round.Event.IsRelayEvent)
                strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": ";

            //callview as registration
            if (cls == null)
            {
                // With no class every real competing entry counts; otherwise only those of cls.
                if (round.RealCompetingEntries != null)
                {
                    strUserCount = strUserCount + round.RealCompetingEntries.Count().ToString();
                }
            }
            else
            {
                if (round.RealCompetingEntries != null)
                {
                    strUserCount = strUserCount + round.RealCompetingEntries.Where(e => e.Class == cls).Count().ToString();
                }
            }
            var userCount = new RenderText(strUserCount, AlignHorzEnum.Left);

            header.Children.Add(userCount);

            var regString = EntryHelper.GetRegistrationDateTime(rd, squad).ToString("HH\\:mm");

            // The localized template receives the 24-hour registration time and is placed
            // right-aligned on the count line.
            var regTime = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:registration_time"), regString), mediumBoldFont, AlignHorzEnum.Right);
            regTime.Y = "prev.top";
            header.Children.Add(regTime);
            return header;
        }

        /// <summary>
        /// Generic round header without wind: title, optional date/time on the right, and the entry
        /// count. Empty when RealCompetingEntries is null or empty.
        /// </summary>
        public static RenderArea getRoundHeaderNoWind(Round rd, norririo.competition.Class cls, norririo.competition.SquadStart squad, bool resolveCategories = true, bool printDateTime = true, bool Continue = false)
        {
            var round = rd;
            var header = new RenderArea();
            if (round.RealCompetingEntries == null)
            {
                return header;
            }
            if (!round.RealCompetingEntries.Any())
            {
                return header;
            }
            //first line headerstring
            var strInfo = round.Event.NameWithInfo + ", ";
            if (cls == null)
                strInfo = strInfo + rd.Event.getClassesString(false, false, resolveCategories);
            else
                strInfo = strInfo + cls.DetailName;
            if (squad != null)
                strInfo = strInfo + " - " + squad.PrintName;

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            // With printDateTime false, nothing sits on the right of the title line and the count
            // line follows the title directly.
            if (printDateTime)
            {
                var date_r = new RenderText(TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout) + " / " + round.Time.ToString(@"hh\:mm"), AlignHorzEnum.Right);
                if (squad != null)
                {
                    // A squad's schedule item, when found, supplies the date and start time
                    // instead of the round's.
                    var roundItem = round.Event.Competition.SingleRounds.FirstOrDefault(r => r.Round == round && r.Squad == squad);
                    if (roundItem != null)
                    { 
                        date_r = new RenderText(TextHelper.ConvertInternationalDate(roundItem.Date, round.Event.Competition.IsInternationalPrintout) + " / " + roundItem.StartTime.ToString(@"hh\:mm"), AlignHorzEnum.Right);
                    }
                }
                date_r.Y = "prev.top";
                header.Children.Add(date_r);
            }

            var strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": ";
            if (round.Event.IsRelayEvent)
                strUserCount = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": ";

            if (cls == null)
            {
                if (round.RealCompetingEntries != null)
                {
                    strUserCount = strUserCount + round.RealCompetingEntries.Count().ToString();
                }
            }
            else
            {
                if (round.RealCompetingEntries != null)
                {
                    strUserCount = strUserCount + round.RealCompetingEntries.Where(e => e.Class == cls).Count().ToString();
                }
            }
            var userCount = new RenderText(strUserCount, AlignHorzEnum.Left);
            header.Children.Add(userCount);
            return header;
        }

        /// <summary>
        /// One line telling how competitors advance to the next round. Returns an empty area for
        /// the event's last round. It also returns empty when no round names this one as
        /// PreviousRound, and then sends an error to the global log.
        /// </summary>
        public static RenderArea getRoundQualificationInfo(Round round)
        {
            var container = new RenderArea();

            if (round.Event.LastRound == round)
            {
                return container;
            }

            var nextround = round.Event.Rounds.FirstOrDefault(r => r.PreviousRound == round);
            if (nextround == null)
            {
                GlobalListener.Instance.NotifyGlobalLog(null, "Unable to find Next Round", GlobalLogLevel.Error);
                return container;
            }

            var strtext = "";
            // Run events show the next round's time, plus its date in parentheses when it falls on
            // another calendar day. The counts BestofHeat and GetRemainingFastest() choose among
            // three templates: both positive, fastest only, or heat places only. When both are
            // zero the text stays empty.
            if (round.Event.Type.isRun())
            {
                string timestring = nextround.Time.ToString(@"hh\:mm");
                if( round.Date.Date != nextround.Date.Date)
                    timestring = timestring + " (" + TextHelper.ConvertInternationalDate(nextround.Date, round.Event.Competition.IsInternationalPrintout) + ")";
                //Advancementcriteria are the best of all heats + best of remaining + nr advanced + next heat
                if (round.BestofHeat > 0 && round.GetRemainingFastest() > 0)
                    strtext = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_run_winnersandfastest"), round.BestofHeat, round.GetRemainingFastest(), nextround.Name, timestring);
                else if (round.GetRemainingFastest() > 0 && round.BestofHeat == 0)
                    strtext = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_run_fastest"), round.Fastest, nextround.Name, timestring);
                else if (round.GetRemainingFastest() == 0 && round.BestofHeat > 0)
                    strtext = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_run_winners"), round.BestofHeat, nextround.Name, timestring);
            }
            else
            {
                //Advancementcriteria are the nr of minimum top comps + min performance + nr advanced + next heat
                if (round.MinCompetitors > 0 && round.MinValue > 0.1)
                    strtext = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_tec_minimumcount_advance"), round.MinValue.ToString("#.00"), round.MinCompetitors, nextround.Name);
                else if (round.MinCompetitors > 0 && round.MinValue <= 0.1)
                    strtext = string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_tec_count_advance"), round.MinCompetitors, nextround.Name);
            }

            // Technical events need MinCompetitors > 0. A MinValue above 0.1 is printed with
            // '#.00', so 7.5 shows as '7.50' and 0.95 as '.95'. When no template applies, an empty
            // text is still added.
            var score = new RenderText(strtext, defaultfont);
            container.Children.Add(score);
            return container;
        }

        /// <summary>
        /// Italic line with the event's ExecutionInfo; a null round, null event or blank text gives
        /// an empty area.
        /// </summary>
        public static RenderArea getEventExecutionInfo(Round round)
        {
            var container = new RenderArea();
            if (string.IsNullOrWhiteSpace(round?.Event?.ExecutionInfo))
            {
                return container;
            }
            var score = new RenderText(round.Event.ExecutionInfo, italicFont);
            container.Children.Add(score);
            return container;
        }

        /// <summary>
        /// Height reserved for getRoundQualificationInfo: one normal line under the same two
        /// checks, else 0. It ignores whether a template applies, so an empty qualification line
        /// still reserves a line. Changes to these checks must be mirrored here and in
        /// getRoundQualificationInfoExists.
        /// </summary>
        public static double getRoundQualificationInfoHeight(Round round)
        {

            if (round.Event.LastRound == round)
            {
                return 0;
            }

            var nextround = round.Event.Rounds.FirstOrDefault(r => r.PreviousRound == round);
            if (nextround == null)
            {
                return 0;
            }
            return PrintBlock.normalLineHeight;
        }

        /// <summary>
        /// Boolean form of the same last-round and next-round checks, without logging anything.
        /// </summary>
        public static bool getRoundQualificationInfoExists(Round round)
        {

            if (round.Event.LastRound == round)
            {
                return false;
            }

            var nextround = round.Event.Rounds.FirstOrDefault(r => r.PreviousRound == round);
            if (nextround == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Heat header for one class. It shows a title with parents, class and squad, the date/time
        /// on the right, and the heat name with 'of N'. The heat's measured wind sits on the
        /// heat-name line. Empty when the round has no real competing single entries.
        /// </summary>
        public static RenderArea getRoundHeaderHeatgroupWind(HeatGroup hg, Class cls, bool Continue = false, bool isChild = false, bool resolveCategories = true)
        {
            var round = hg.Round;
            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }


            //first line headerstring
            var strInfo = round.Event.NameWithInfo;
            if (!round.Event.HasNoParent)
            {
                strInfo += " (";
                foreach (var parent in round.Event.Parents)
                {
                    strInfo += parent.Parent.Short + ", ";
                }
                strInfo = strInfo.TrimEnd(' ', ',');
                strInfo += ")";
            }
            strInfo += ", ";
            if (cls == null)
                strInfo = strInfo + hg.Round.Event.getClassesString(true, resolveCategories, true);
            else
            {
                var clsItem = hg.Round.Event.EventsClasses.FirstOrDefault(ecl => ecl.Class == cls);
                if (clsItem != null)
                {
                    strInfo = strInfo + clsItem.Class.Name;
                    if (clsItem.getDetail() != "")
                        strInfo = strInfo + " (" + clsItem.getDetail() + ")";
                }
                else
                    strInfo = strInfo + cls.DetailName;
            }
            if (hg.Squad != null)
                strInfo = strInfo + " - " + hg.Squad.PrintName;

            if (isChild)
                strInfo = strInfo + " (" + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:frommergeevent") + ")";

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            header.Children.Add(rt);

            //second line write the date of the round
            var date = TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout);
            var rref = hg.GetRoundItem();
            if (rref != null)
            {
                date = TextHelper.ConvertInternationalDate(rref.Date, round.Event.Competition.IsInternationalPrintout);
            }
            var date_r = new RenderText(date + " / " + hg.Time.ToString(@"hh\:mm"), AlignHorzEnum.Right);

            date_r.Y = "prev.top";
            header.Children.Add(date_r);

            var cnt = 0;
            if (hg.Squad != null)
            {
                cnt = round.HeatGroups.Where(h => h.Squad == hg.Squad).Count();
            }
            else
            {
                cnt = round.HeatGroups.Count;
            }
            var startnr = hg.Name;
            // 'of N' is left out for Run_ABFinal rounds even when several groups exist.
            if (cnt > 1 && round.Type!= RoundType.Run_ABFinal)
            {
                startnr = startnr + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_of") + " " + cnt.ToString();
            }

            var rt_heat_name = new RenderText(startnr, defaultfont);
            header.Children.Add(rt_heat_name);

            //fourth line wind
            var strWind = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:wind") + ": ";
            // Without a measured value only the label is printed; with one, e.g. -0.3 gives
            // '-0.3m/s' with no space before the unit.
            if (hg.Wind != null)
                strWind = strWind + hg.Wind.Value.ToString("+0.0;-0.0;0.0") + "m/s";

            var wind_r = new RenderText(strWind, AlignHorzEnum.Left);
            // Added only for run events with wind, aligned to the top of the heat-name line.
            wind_r.Y = "prev.top";
            if (round.Event.Wind && round.Event.Type.isRun())
                header.Children.Add(wind_r);

            return header;
        }
        #endregion

        #region Page Header and Footer
        /// <summary>
        /// Two-row, one-column table: row 0 holds the sponsor logo when its path loads, row 1 holds
        /// the sponsor name. Either cell may stay empty, and the table is returned even when both
        /// are empty.
        /// </summary>
        public static RenderObject getSponsorHeader(Event ev)
        {
            var header = new RenderTable(2, 1);
            Image image;
            if (tryGetCachedImage(ev.SponsorImagePath, out image))
            {
                var imageAlign = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);
                var logo = new RenderImage(image, imageAlign);
                // Fixed 20 mm height; the X and Y expressions center the logo in its cell.
                logo.Height = "20mm";
                logo.X = "parent.width/2-self.width/2";
                logo.Y = "parent.Y+parent.height/2-self.height/2";
                header.Cells[0, 0].Area.Children.Add(logo);
            }
            if (!String.IsNullOrEmpty(ev.SponsorName))
            {
                var timingtext = new RenderText(ev.SponsorName, boldFont10, AlignHorzEnum.Center);
                header.Cells[1, 0].Area.Children.Add(timingtext);
            }
            return header;
        }

        /// <summary>
        /// Heat sheet for hand entry. It shows the title, the date/time (optionally with call-room
        /// time) and a heat info line. It adds blank wind and start/end fields and a QR code for
        /// the heat group to the left of the date. Empty when the round has no real competing
        /// single entries.
        /// </summary>
        public static RenderArea getRoundHeaderEmptyWindWithQR(HeatGroup hg, bool Continue = false, bool resolveCategories = true, bool callroomtime = false, bool hideDetail = false)
        {
            var round = hg.Round;
            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo;
            if (!round.Event.HasNoParent)
            {
                strInfo += " (";
                foreach (var parent in round.Event.Parents)
                {
                    strInfo += parent.Parent.Short + ", ";
                }
                strInfo = strInfo.TrimEnd(' ', ',');
                strInfo += ")";
            }
            strInfo += ", ";

            strInfo = strInfo + round.Event.getClassesString(!hideDetail, false, resolveCategories);
            if (hg.Squad != null)
                strInfo = strInfo + " - " + hg.Squad.PrintName;

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var date = TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout);
            var rref = hg.GetRoundItem();
            if (rref != null)
            {
                date = TextHelper.ConvertInternationalDate(rref.Date, round.Event.Competition.IsInternationalPrintout);
            }
            // With callroomtime, the localized template receives the call-room time and the start
            // time; otherwise only the start time follows the date.
            var date_r = new RenderText(date + " / " + (callroomtime ? string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom_start"), hg.CallroomTime.ToString(@"hh\:mm"), hg.Time.ToString(@"hh\:mm")) : hg.Time.ToString(@"hh\:mm")), AlignHorzEnum.Right);
            date_r.Name = "rounddate";
            date_r.Width = "auto";
            date_r.X = "parent.width-self.width";
            // Date, title, heat line, wind and QR go into an inner area; the outer header holds
            // that area and, only when a QR exists, the start/end line below it.
            var areaheader = new RenderArea();
            header.Children.Add(areaheader);
            areaheader.Children.Add(date_r);

            //prepare qr code
            Bitmap img = null;
            // The QR encodes a link built from the competition's and the heat group's ObjId. Any
            // exception while encoding leaves img null, and the header is laid out without a code.
            try
            {
                img = _barcodeWriter.Write("https://tec2.resultportal.example/dashboard/" + hg.Round.Event.Competition.ObjId + "/login/" + hg.ObjId);
            }
            catch (global::System.Exception)
            {
            }

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            // The title width leaves room for the date and, when a code exists, for the QR named
            // 'roundqr' below plus 3 mm; otherwise only 2 mm.
            rt.Width = "page.width-rounddate.width"+(img!=null?"-roundqr.width-3mm":"-2mm");
            rt.Y = "prev.top";
            areaheader.Children.Add(rt);

            var cnt = 0;
            if (hg.Squad != null)
            {
                cnt = round.HeatGroups.Where(h => h.Squad == hg.Squad).Count();
            }
            else
            {
                cnt = round.HeatGroups.Count;
            }

            var heatgroupInformationString = "";

            // Endurance events with a positive course length prefix the heat line with the
            // localized length.
            if (hg.Round.Event.Type.isEndurance() == true && hg.Round.Event.CourseLength > 0)
            {
                heatgroupInformationString += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:length") + ": " + hg.Round.Event.CourseLengthWithValue + " - ";
            }

            heatgroupInformationString += hg.Name;
            if (cnt > 1)
            {
                heatgroupInformationString = heatgroupInformationString + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_of") + " " + cnt.ToString();
            }

            var rt_heat_name = new RenderText(heatgroupInformationString, defaultfont);
            rt_heat_name.Y = "roundname.bottom";
            areaheader.Children.Add(rt_heat_name);

            // Underscores leave space to write the wind by hand; shown only for run events with
            // wind.
            var wind_r = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:wind") + ":______m/s", AlignHorzEnum.Left);
            wind_r.Y = "prev.top";
            if (round.Event.Wind && round.Event.Type.isRun())
                areaheader.Children.Add(wind_r);

            var start_r = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:startend") + ":_________/_________", AlignHorzEnum.Right);
            // The QR sits 1 mm left of the date with its top 2 mm above the title. With a QR,
            // start/end moves below the inner area, right-aligned. Without one it goes on the top
            // of the previous line: the wind line when added, otherwise the heat line.
            if (img != null)
            {
                var qr = new RenderImage(img);
                qr.Name = "roundqr";
                qr.X = "rounddate.X-self.width-1mm";
                qr.Y = "roundname.top-2mm";
                areaheader.Children.Add(qr);
                header.Children.Add(start_r);
            } else
            {
                start_r.Y = "prev.top";
                areaheader.Children.Add(start_r);
            }

            return header;
        }

        /// <summary>
        /// The same hand-entry heat sheet without a QR code, with handling for isKilaTeamEvent
        /// parents, the venue and an optional event duration. Empty when the round has no real
        /// competing single entries.
        /// </summary>
        public static RenderArea getRoundHeaderEmptyWind(HeatGroup hg, bool Continue = false, bool resolveCategories = true, bool callroomtime = false, bool hideDetail = false)
        {
            var round = hg.Round;
            var header = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return header;
            }

            //first line headerstring
            var strInfo = round.Event.NameWithInfo;
            var kilaParent = false;
            if (!round.Event.HasNoParent)
            {
                // If no parent satisfies isKilaTeamEvent, parent short names go in parentheses as
                // in the other headers. Otherwise the class strings of those parents are appended
                // after ', ', and kilaParent leaves out the event's own class string.
                if (!round.Event.Parents.Any(p => EventTypeHelper.isKilaTeamEvent(p.Parent.Type)))
                {
                    strInfo += " (";
                    foreach (var parent in round.Event.Parents)
                    {
                        strInfo += parent.Parent.Short + ", ";
                    }
                    strInfo = strInfo.TrimEnd(' ', ',');
                    strInfo += ")";
                }
                else
                {
                    kilaParent = true;
                    foreach (var parent in round.Event.Parents.Where(p => EventTypeHelper.isKilaTeamEvent(p.Parent.Type)))
                    {
                        strInfo += ", " + parent.Parent.getClassesString(false, false, resolveCategories);
                    }
                }
            }
            if (!kilaParent)
            {
                strInfo += ", ";
                strInfo = strInfo + round.Event.getClassesString(!hideDetail, false, resolveCategories);
            }

            if (hg.Squad != null)
                strInfo = strInfo + " - " + hg.Squad.PrintName;

            if (Continue)
            {
                strInfo = strInfo + " - " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued");
            }

            var date = TextHelper.ConvertInternationalDate(round.Date, round.Event.Competition.IsInternationalPrintout);
            var rref = hg.GetRoundItem();
            if (rref != null)
            {
                date = TextHelper.ConvertInternationalDate(rref.Date, round.Event.Competition.IsInternationalPrintout);
            }
            var date_r = new RenderText(date + " / " + (callroomtime ? string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom_start"), hg.CallroomTime.ToString(@"hh\:mm"), hg.Time.ToString(@"hh\:mm")) : hg.Time.ToString(@"hh\:mm")), AlignHorzEnum.Right);
            date_r.Name = "rounddate";
            date_r.Width = "auto";
            date_r.X = "parent.width-self.width";
            header.Children.Add(date_r);

            var rt = new RenderText(strInfo, boldFont);
            rt.Name = "roundname";
            rt.Width = "page.width-rounddate.width-2mm";
            rt.Y = "prev.top";
            header.Children.Add(rt);

            var cnt = 0;
            if (hg.Squad != null)
            {
                cnt = round.HeatGroups.Where(h => h.Squad == hg.Squad).Count();
            }
            else
            {
                cnt = round.HeatGroups.Count;
            }

            var heatgroupInformationString = "";

            if (hg.Round.Event.Type.isEndurance() == true && hg.Round.Event.CourseLength > 0)
            {
                heatgroupInformationString += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:length") + ": " + hg.Round.Event.CourseLengthWithValue + " - ";
            }

            heatgroupInformationString += hg.Name;
            if (cnt > 1)
            {
                heatgroupInformationString = heatgroupInformationString + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:connection_of") + " " + cnt.ToString();
            }

            // A non-blank venue is appended in parentheses to the heat line.
            if (!string.IsNullOrWhiteSpace(hg.Round.Event.Venue))
                heatgroupInformationString = heatgroupInformationString + " (" + hg.Round.Event.Venue + ")";

            var rt_heat_name = new RenderText(heatgroupInformationString, defaultfont);
            rt_heat_name.Y = "roundname.bottom";
            header.Children.Add(rt_heat_name);

            // The middle line combines a blank wind field (run events with wind) and the event
            // duration as 'm:ss', joined by ' | '; a 90-second duration gives '1:30'. The line is
            // omitted when both parts are absent.
            var middleLine = "";
            if (round.Event.Wind && round.Event.Type.isRun())
                middleLine = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:wind") + ":______m/s";
            if (round.Event.Duration.HasValue)
            {
                if (!string.IsNullOrWhiteSpace(middleLine))
                    middleLine += " | ";
                middleLine += string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:duration_min"), round.Event.Duration.Value.ToString("m\\:ss"));
            }
            if (!string.IsNullOrWhiteSpace(middleLine))
            {
                var wind_r = new RenderText(middleLine, AlignHorzEnum.Left);
                wind_r.Y = "prev.top";
                header.Children.Add(wind_r);
            }

            var start_r = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:startend") + ":_________/_________", AlignHorzEnum.Right);
            // 'prev.top' aligns start/end with the middle line when present, otherwise with the
            // heat line.
            start_r.Y = "prev.top";
            header.Children.Add(start_r);

            return header;
        }

        /// <summary>
        /// Fixed two-line height; it reads no heat group, so it does not follow what
        /// getRoundHeaderEmptyWind actually renders.
        /// </summary>
        public static double getRoundHeaderEmptyWindHeight()
        {
            return 2 * PrintBlock.normalLineHeight;
        }

        /// <summary>
        /// Final-page footer for portrait reports: an optional legal notice in small print, a
        /// signature table for organiser and technical delegate, then the normal portrait footer.
        /// </summary>
        public static RenderArea getPortraitReportFooter(Competition competition)
        {
            var res = new RenderArea();

            // Read through WPFLocalizeExtension directly; a blank value skips both the notice and
            // its 10-point spacer.
            var legalNotice = WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:competition_legal_text", null, null);
            if (!string.IsNullOrWhiteSpace(legalNotice))
            {
                var dsText = new RenderText(legalNotice, smallerfont, AlignHorzEnum.Left);
                res.Children.Add(dsText);
                var empty = new RenderEmpty();
                empty.Height = new Unit(10, UnitTypeEnum.Point);
                res.Children.Add(empty);
            }

            // Columns 0 and 2 get a top border as the signature line, the person's name under it
            // and the role label in row 1; column 1 stays empty as a gap between them.
            var signatureTable = new RenderTable();
            signatureTable.Cols[0].Width = new Unit(8, UnitTypeEnum.Inch);
            signatureTable.Cols[1].Width = new Unit(2, UnitTypeEnum.Inch);
            signatureTable.Cols[2].Width = new Unit(8, UnitTypeEnum.Inch);

            signatureTable.Cells[0, 0].Style.Borders.Top = PrintBlock.thinLine;
            signatureTable.Cells[0, 0].Area.Children.Add(new RenderText(competition.Organisation_Firstname + " " + competition.Organisation_Lastname, boldFont, AlignHorzEnum.Center));
            signatureTable.Cells[1, 0].Area.Children.Add(new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_competition"), boldFont, AlignHorzEnum.Center));

            signatureTable.Cells[0, 2].Style.Borders.Top = PrintBlock.thinLine;
            signatureTable.Cells[0, 2].Area.Children.Add(new RenderText(competition.TecDelegate_Firstname+ " " + competition.TecDelegate_Lastname, boldFont, AlignHorzEnum.Center));
            signatureTable.Cells[1, 2].Area.Children.Add(new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:head_of_union"), boldFont, AlignHorzEnum.Center));

            signatureTable.Name = "rtSignatures";
            // BreakAfter None keeps the signatures from forcing a page break before the footer
            // that follows.
            signatureTable.BreakAfter = BreakEnum.None;
            res.Children.Add(signatureTable);

            res.Children.Add(getPortraitFooter(competition));
            return res;
        }


        /// <summary>
        /// Page footer as a five-row table: row 0 holds optional signature labels and row 2 a
        /// centered text and logo. Row 3 is a bordered strip with left, center and right text and
        /// logos, and row 4 carries the print line and page numbers. An optional banner image
        /// follows below the table.
        /// </summary>
        public static RenderArea getPortraitFooter(Competition competition, bool signature = false, bool printBanner = true)
        {
            var res = new RenderArea();

            var imageAlign = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false,
                    false);

            var table = new RenderTable(5, 1);

            //elements for signature (not normally printed
            if (signature)
            {
                var centertext = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:chief"));
                centertext.Name = "centerperson";
                centertext.X = "page.width/2-self.width/2";
                centertext.Width = "auto";
                table.Cells[0, 0].Area.Children.Add(centertext);

                // Each signature line runs from 10 mm left to 10 mm right of its label at the
                // label's y; the side labels sit 60 mm left and right of the center label.
                var centerline = new RenderLine("centerperson.left-10mm", "centerperson.y", "centerperson.right+10mm", "centerperson.y", new LineDef(System.Windows.Media.Colors.Black));
                table.Cells[0, 0].Area.Children.Add(centerline);

                //secretary
                var leftperson = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:secretary"));
                leftperson.Name = "leftperson";
                leftperson.X = "page.width/2-self.width/2-60mm";
                leftperson.Width = "auto";
                table.Cells[0, 0].Area.Children.Add(leftperson);

                var leftline = new RenderLine("leftperson.left-10mm", "leftperson.y", "leftperson.right+10mm", "leftperson.y", new LineDef(System.Windows.Media.Colors.Black));
                table.Cells[0, 0].Area.Children.Add(leftline);




                var rightperson = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:judge"));
                rightperson.Name = "rightperson";
                rightperson.X = "page.width/2-self.width/2+60mm";
                rightperson.Width = "auto";


                table.Cells[0, 0].Area.Children.Add(rightperson);

                var rightline = new RenderLine("rightperson.left-10mm", "rightperson.y", "rightperson.right+10mm", "rightperson.y", new LineDef(System.Windows.Media.Colors.Black));
                table.Cells[0, 0].Area.Children.Add(rightline);
            }


            //under the signatures a line
            //and a middle part
            table.Rows[2].Style.TextAlignVert = AlignVertEnum.Center;
            // Row 2 has a fixed height of half an inch with its content centered vertically.
            table.Rows[2].Height = new Unit(0.5, UnitTypeEnum.Inch);

            //read elements for at the bottom off the page
            var centerarea = new RenderArea();

            // Text and logo share an auto-width area centered in the cell; the logo starts where
            // the text's width ends.
            var centertext2 = new RenderText(competition.Printing_text_top);
            centertext2.Name = "centertext";
            centertext2.Height = "parent.Height";
            centertext2.Width = "auto";
            centerarea.Children.Add(centertext2);

            Image imagecenter;
            if (tryGetCachedImage(competition.Printing_image_top, out imagecenter))
            {
                var img = new RenderImage(imagecenter, imageAlign);
                img.Name = "centerlogo";
                img.Height = "parent.height-1mm";
                img.X = "centertext.Width";
                img.Y = "parent.Y+parent.height/2-self.height/2";
                centerarea.Children.Add(img);
            }


            centerarea.X = "parent.width/2-self.width/2";
            centerarea.Y = "parent.Y+parent.height/2-self.height/2";
            centerarea.Height = "parent.Height";
            centerarea.Width = "auto";
            table.Cells[2, 0].Area.Children.Add(centerarea);

            // Row 3 is half an inch high with thin lines above and below.
            table.Rows[3].Style.Borders.Top = PrintBlock.thinLine;
            table.Rows[3].Style.Borders.Bottom = PrintBlock.thinLine;
            table.Rows[3].Style.TextAlignVert = AlignVertEnum.Center;
            table.Rows[3].Height = new Unit(0.5, UnitTypeEnum.Inch);

            RenderText dsText;
            // Without a custom left text, the built-in 'Dataservice by ' text and the embedded
            // resource logo are used. With one, the competition's left image, if it loads, is
            // placed right after the text.
            if (string.IsNullOrEmpty(competition.Printing_text_left))
            {
                dsText = new RenderText("Dataservice by ");
            }
            else
            {
                dsText = new RenderText(competition.Printing_text_left);
            }
            dsText.Name = "dstext";
            dsText.Height = "parent.Height";
            dsText.Width = "auto";
            table.Cells[3, 0].Area.Children.Add(dsText);

            if (string.IsNullOrEmpty(competition.Printing_text_left))
            {
                var logo = new RenderImage((System.Drawing.Image) norririo.resources.images.ResourceManager.GetObject("print_dataservice"), imageAlign);
                logo.Height = "parent.height-1mm";
                logo.X = "dstext.X+dstext.Width+1mm";
                logo.Y = "parent.Y+parent.height/2-self.height/2";
                table.Cells[3, 0].Area.Children.Add(logo);
            }
            else
            {
                Image imageleft;
                if (tryGetCachedImage(competition.Printing_image_left, out imageleft))
                {
                    var img = new RenderImage(imageleft, imageAlign);
                    img.Height = "parent.height-1mm";
                    img.X = "dstext.X+dstext.Width";
                    img.Y = "parent.Y+parent.height/2-self.height/2";
                    table.Cells[3, 0].Area.Children.Add(img);
                }
            }

            // The right logo is aligned to the right edge and named so that the right text can be
            // placed against it.
            Image imageright;
            if (tryGetCachedImage(competition.Printing_image_right, out imageright))
            {
                var img = new RenderImage(imageright, imageAlign);
                img.Name = "timinglogo";
                img.Height = "parent.height-1mm";
                img.X = "parent.width-self.width";
                img.Y = "parent.Y+parent.height/2-self.height/2";
                table.Cells[3, 0].Area.Children.Add(img);
            }


            RenderText timingtext;
            // The default right text names an internet-service address chosen by country, then
            // possibly overridden by governing body code. The country comes from the application's
            // license when the application implements ILicenseHost, otherwise from the
            // competition.
            if (string.IsNullOrEmpty(competition.Printing_text_right))
            {
                var country = "";
                var governingBodyCode = "";

                if (Application.Current is norririo.resources.ILicenseHost config)
                {
                    country = config.License.Country;
                    governingBodyCode = config.License.GoverningBody;
                }
                else
                {
                    country = competition.Country;
                }

                var webaddress = "www.resultportal.example";
                switch (country)
                {
                    case "GER":
                        webaddress = "results-ger.example";
                        break;
                    case "SUI":
                        webaddress = "results-sui.example";
                        break;
                    case "NED":
                        webaddress = "results-ned.example";
                        break;
                    default:
                        webaddress = "www.resultportal.example";
                        break;
                }

                // Runs after the country switch, so a matching governing body code wins over any
                // country; an unmatched code keeps the country's choice.
                switch (governingBodyCode)
                {
                    case "SPV":
                        webaddress = "spv.resultportal.example";
                        break;
                    case "LBFA":
                        webaddress = "lbfa.resultportal.example";
                        break;
                }

                timingtext = new RenderText("Internet-Service: "+ webaddress);
            }
            else
            {
                timingtext = new RenderText(competition.Printing_text_right);
            }

            timingtext.Name = "timingtext";
            timingtext.Height = "parent.Height";

            // Puts the text to the left of the right-hand logo only when that logo was loaded and
            // "timinglogo" exists.
            if( imageright != null)
            {
                timingtext.X = "timinglogo.X-self.width";
            } else
                timingtext.X = "parent.width-self.width";

            timingtext.Y = "parent.Y+parent.height/2-self.height/2";
            timingtext.Width = "auto";
            table.Cells[3, 0].Area.Children.Add(timingtext);


            // Center part of row 3: text plus an optional logo in an auto-width area, centered
            // horizontally and vertically in the cell.
            var lastfootercell = new RenderArea();
            var timingtext2 = new RenderText(competition.Printing_text_center);
            timingtext2.Name = "centertext";
            timingtext2.Height = "parent.Height";
            timingtext2.Width = "auto";
            lastfootercell.Children.Add(timingtext2);

            Image imageleft2;
            if (tryGetCachedImage(competition.Printing_image_center, out imageleft2))
            {
                var img = new RenderImage(imageleft2, imageAlign);
                img.Name = "centerlogo";
                img.Height = "parent.height-1mm";
                img.X = "centertext.Width";
                img.Y = "parent.Y+parent.height/2-self.height/2";
                lastfootercell.Children.Add(img);
            }

            lastfootercell.X = "parent.width/2-self.width/2";
            lastfootercell.Y = "parent.Y+parent.height/2-self.height/2";
            lastfootercell.Height = "parent.Height";
            lastfootercell.Width = "auto";
            table.Cells[3, 0].Area.Children.Add(lastfootercell);

            res.Children.Add(table);

            var exeName = "Unknown Version";
            var exeProduct = "Unknown Product";

            var licenseName = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:unlicensed_capsed");

            // If the application is not an IPrintHost, the cast throws and the defaults stay:
            // unknown version and product and the localized unlicensed text.
            try
            {
                IPrintHost hostptr = (IPrintHost)System.Windows.Application.Current;
                exeName = hostptr.VersionString;
                exeProduct = hostptr.ProductName;
                if (hostptr.IsLicensed)
                    licenseName = hostptr.LicenseName;
            }
            catch (System.Exception)
            {
            }

            // The template receives the current local time, product plus version, and the license
            // name; the localized format string decides how the time is shown.
            var mitleft = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:footerline"), System.DateTime.Now, exeProduct + " " + exeName, licenseName), PrintBlock.smallerFont, AlignHorzEnum.Left);
            table.Cells[4, 0].Area.Children.Add(mitleft);

            // '[PageNo]' and '[PageCount]' are placeholder tags that the document engine fills in
            // on each page.
            var mitright = new RenderText(string.Format(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:page_count"), "[PageNo]", "[PageCount]"), PrintBlock.smallerFont, AlignHorzEnum.Right);
            mitright.Y = "prev.top";
            table.Cells[4, 0].Area.Children.Add(mitright);

            Image lastFooterBanner;
            // The banner appears only when printBanner is set and the image loads; it spans the
            // page width, 1 mm below the table.
            if (printBanner && tryGetCachedImage(competition.Printing_image_underFooter, out lastFooterBanner))
            {
                var imageAlignBanner = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);
                var banner = new RenderImage(lastFooterBanner, imageAlignBanner);
                banner.Width = "page.width";
                banner.Style.TextAlignHorz = AlignHorzEnum.Center;
                banner.X = "page.width/2-width/2";
                banner.Y = "prev.bottom + 1mm";
                res.Children.Add(banner);
            }

            return res;
        }

        /// <summary>
        /// Page header: an optional top banner with a line under it, then competition name and
        /// location/date lines on the left and the list type in large bold on the right. An
        /// optional watermark box follows, then a bottom rule and a spacer line.
        /// </summary>
        public static RenderArea getPortraitHeader(Competition comp, string Listtype, bool printBanner = true)
        {

            var res = new RenderArea();

            //Print the Banner, if it is available
            Image imageTop;
            if (printBanner && tryGetCachedImage(comp.Printing_image_overHeader, out imageTop))
            {
                var imageAlign = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false);
                var banner = new RenderImage(imageTop, imageAlign);
                banner.Name = "headerbanner";
                banner.Width = "page.width";
                // Banner 2 inches high across the full page width, starting 3 mm from the top.
                banner.Height = new Unit(2, UnitTypeEnum.Inch);
                banner.Style.TextAlignHorz = AlignHorzEnum.Center;
                banner.X = "page.width/2-width/2";
                banner.Y = "3mm";

                res.Children.Add(banner);


                //add line below banner
                RenderLine line = new RenderLine("0mm", "prev.bottom", "page.width", "prev.bottom",
                    PrintBlock.thinLine);
                line.Name = "line";
                res.Children.Add(line);
            }



            //Print competition header
            string competitionString = comp.Name;
            // HeaderFirstline replaces the competition name when set.
            if (!string.IsNullOrEmpty(comp.HeaderFirstline))
                competitionString = comp.HeaderFirstline;

            var c = new RenderText(competitionString);
            c.Name = "competitiontext";
            // At this point children exist only when the banner and its line were added, so
            // 'line.bottom' is referenced only then; otherwise the name starts 6 mm down.
            if (res.Children.Count > 0)
            {
                c.Y = new Unit("line.bottom+0.75mm");
            }
            else
            {
                c.Y = new Unit("6mm");
            }

            res.Children.Add(c);

            //print location header
            string locationString;
            // Default second line: town, location name and a compact date range; a set
            // HeaderSecondline replaces all of it.
            if (string.IsNullOrEmpty(comp.HeaderSecondline))
            {
                locationString = comp.Town + ", " + comp.LocationName + ", ";
                // Start and End are compared as full DateTime values; equal values print only the
                // end date. Across years the full start date is printed. Within one year,
                // different months print 'd MMM' uppercased (international) or 'dd.MM', and the
                // same month prints only the day. Example, national layout, days 3 to 5 of one
                // month: '03. - ' followed by the full end date.
                if (comp.Start != comp.End)
                {
                    if (comp.Start.Year != comp.End.Year)
                    {
                        locationString += TextHelper.ConvertInternationalDate(comp.Start, comp.IsInternationalPrintout);
                    }
                    else
                    {
                        if (comp.Start.Month != comp.End.Month)
                        {
                            if (comp.IsInternationalPrintout)
                                locationString += comp.Start.ToString("d MMM").ToUpper();
                            else
                                locationString += comp.Start.ToString("dd.MM");
                        }
                        else
                        {
                            if (comp.IsInternationalPrintout)
                                locationString += comp.Start.Day.ToString();
                            else
                                locationString += comp.Start.ToString("dd.");
                        }
                    }

                    locationString += " - ";
                }

                // The end date is always the full date from ConvertInternationalDate.
                locationString += TextHelper.ConvertInternationalDate(comp.End, comp.IsInternationalPrintout);
            }
            else
            {
                locationString = comp.HeaderSecondline;
            }
            var d = new RenderText(locationString);
            d.Name = "locationtext";
            res.Children.Add(d);
            d.Y = new Unit("prev.bottom");

            //print listtype header
            var f = new RenderText(Listtype, bigBoldFont, AlignHorzEnum.Right);
            // The list type shares the competition text's Y, right-aligned on the same line.
            f.Y = new Unit("competitiontext.y");
            f.Name = "listname";
            res.Children.Add(f);

            // A non-blank Printmanager.WatermarkText adds a 4-inch white-on-black box centered on
            // the competition line, with the current local time under the text.
            if (!string.IsNullOrWhiteSpace(Printmanager.WatermarkText))
            {
                string printDateTime = System.DateTime.Now.ToString("d MMM yyyy H:mm");

                var watermarkText = new RenderText(Printmanager.WatermarkText + System.Environment.NewLine + printDateTime, boldFont, AlignHorzEnum.Center);
                watermarkText.Style.TextColor = System.Windows.Media.Color.FromRgb(255, 255, 255);
                watermarkText.Style.BackColor = System.Windows.Media.Color.FromRgb(0, 0, 0);
                watermarkText.Y = new Unit("competitiontext.y");
                watermarkText.X = "page.width/2-width/2";
                watermarkText.Width = new Unit(4, UnitTypeEnum.Inch);
                res.Children.Add(watermarkText);
            }

            //print line below header
            var lineHeader = new RenderTable(1, 1);
            lineHeader.Style.Borders.Bottom = PrintBlock.thinLine;
            lineHeader.Y = new Unit("prev.bottom");
            res.Children.Add(lineHeader);

            var g = new RenderText("  ");
            g.Y = new Unit("prev.bottom");
            res.Children.Add(g);

            return res;


        }
        #endregion
    }
}
