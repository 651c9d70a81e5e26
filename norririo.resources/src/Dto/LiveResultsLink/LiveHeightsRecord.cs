/*
 * Defines small live-result transfer types: a rank update for one entry, a competition holding
 * start lists and a login token, and a height with an order and a decimal value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using norririo.resources.Annotations;
using norririo.resources.Dto.GARNEMEX;

namespace norririo.resources.Dto.LiveResultsLink {
    public class LiveRankUpdate {
        public Guid EntryGuid { get; set; }
        public int? Rank { get; set; }
        public bool IsEnabled { get; set; }

        public LiveRankUpdate() {
            // Updates start enabled, so a new instance counts as active unless IsEnabled is
            // cleared.
            IsEnabled = true;
        }
    }

    public class LiveCompetitionBase {
        public Guid CompetitionGuid { get; set; }

        public List<LiveStartlistBase> Events { get; set; }

        public string LoginToken { get; set; }

        public LiveCompetitionBase() {
            // Events starts empty, so callers can add to it without a null check.
            Events = new List<LiveStartlistBase>();
        }
    }

    public class LiveHeightBase {
        public int Order { get; set; }
        public decimal Value { get; set; }
    }
}
