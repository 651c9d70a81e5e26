/*
 * Carries a prepared list view from the code that builds it to the scenes that draw it.
 * LiveBoardListDto holds the layout name, keyed texts and flags, rows, record lines and the
 * competition context the view belongs to. Each LiveBoardRowDto carries its own texts and flags
 * plus its competitor, entry, selection helper and an untyped source. The collections are created
 * in the constructors and have private setters, so callers fill them but cannot replace them.
 * GetText and GetFlag let readers ask for any key without checking that it exists.
 */
using System.Collections.Generic;
using norririo.competition;

namespace norririo.liveboard.LiveBoardData
{
    public class LiveBoardListDto
    {
        public LiveBoardListDto()
        {
            Texts = new Dictionary<string, string>();
            Flags = new Dictionary<string, bool>();
            Rows = new List<LiveBoardRowDto>();
            Records = new List<LiveBoardRecordDto>();
        }

        public string LayoutName { get; set; }
        public Dictionary<string, string> Texts { get; private set; }
        public Dictionary<string, bool> Flags { get; private set; }
        public List<LiveBoardRowDto> Rows { get; private set; }
        public List<LiveBoardRecordDto> Records { get; private set; }

        public Competition Competition { get; set; }
        public HeatGroup HeatGroup { get; set; }
        public Round Round { get; set; }

        public Class ClassOnly { get; set; }
        public Subevent UntilEvent { get; set; }
        public bool ShowPoints { get; set; }
        public int MaxRank { get; set; }

        public bool IsTeam { get; set; }

        public bool IsRelay { get; set; }

        public bool IsSingleEvent { get; set; }

        /// <summary>
        /// A missing key yields string.Empty rather than throwing; a key that was stored with a
        /// null value still returns null.
        /// </summary>
        public string GetText(string key)
        {
            if (!Texts.TryGetValue(key, out var result))
            {
                return string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Returns false both for a missing key and for a stored false.
        /// </summary>
        public bool GetFlag(string key)
        {
            return Flags.TryGetValue(key, out var result) && result;
        }
    }

    public class LiveBoardRecordDto
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }


    public class LiveBoardRowDto
    {
        public LiveBoardRowDto()
        {
            Texts = new Dictionary<string, string>();
            Flags = new Dictionary<string, bool>();
        }

        public int Index { get; set; }
        public Dictionary<string, string> Texts { get; private set; }
        public Dictionary<string, bool> Flags { get; private set; }
        public Competitor Competitor { get; set; }
        public Entry Entry { get; set; }

        /// <summary>
        /// LorvelioFeed.ShowRoundResults and ShowVictory drop rows where this is null before
        /// drawing.
        /// </summary>
        public LiveEntrySelectionHelper ResultSelection { get; set; }
        /// <summary>
        /// Untyped payload; LorvelioFeed.ShowMedalStanding keeps only rows whose Source is a
        /// MedalStanding.
        /// </summary>
        public object Source { get; set; }
        public bool IsTeam { get; set; }
        public bool IsRelay { get; set; }
        
        /// <summary>
        /// Same lookup rule as the list-level GetText: an absent key yields string.Empty.
        /// </summary>
        public string GetText(string key)
        {
            if (!Texts.TryGetValue(key, out var result))
            {
                return string.Empty;
            }
            return result;
        }
        
        /// <summary>
        /// False when the key is absent or stored as false.
        /// </summary>
        public bool GetFlag(string key)
        {
            return Flags.TryGetValue(key, out var result) && result;
        }
    }
}
