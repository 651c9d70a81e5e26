namespace norririo.competition.Helper;

/// <summary>
/// This Helper-Class is designed to aid the handling of different RankTypes
/// </summary>
public static class RankOfInterestHelper
{
    /// <summary>
    /// The standard value for <see cref="Round.RankOfInterest"/>, used for example for SerienWettkämpfe
    /// </summary>
    public const RankType DefaultRankOfInterest = RankType.GroupRank;


    /// <summary>
    /// Maps Rank of Interest from Nullable to non-nullable type
    /// </summary>
    public static RankType GetRankOfInterest(Round round)
    {
        // A null round or a round without its own setting both fall back to DefaultRankOfInterest,
        // so callers never see null.
        return round?.RankOfInterest ?? DefaultRankOfInterest;
    }

    /// <summary>
    /// Returns the Rank of interest of the <paramref name="entry"/>
    /// </summary>
    public static RankType GetRankOfInterest(Entry entry)
    {
        // A null entry passes a null round on, which yields DefaultRankOfInterest.
        return GetRankOfInterest(entry?.Round);
    }

    /// <summary>
    /// Returns the Rank of interest of the <paramref name="result"/>
    /// </summary>
    public static RankType GetRankOfInterest(Result result)
    {
        return GetRankOfInterest(result?.Entry);
    }

    /// <summary>
    /// Returns the rankType of a given entry
    /// Equivalent to entry.Ranking() without <see cref="Entry.OfficialRanks"/>
    /// </summary>
    public static int? GetRank(Entry entry, RankType rankType)
    {
        // GroupRank exists only on SingleEntry, so any other entry type gets null here, as does a
        // null entry or an unknown rank type.
        return entry == null ? null : rankType switch
        {
            RankType.ClassRank => entry.Classrank,
            RankType.GroupRank => (entry as SingleEntry)?.Grouprank,
            RankType.AlternativeRank => entry.Alternativerank,
            RankType.RoundRank => entry.Roundrank,
            RankType.SquadRank => entry.Squadrank,
            _ => null,
        };
    }
}
