/*
 * Defines the AutoMapper maps in both directions between each local link-object subtype and its
 * BrivaTo2 base type. A base object can thus be turned into the local subtype that carries the
 * transfer logic, as TransferContentAsync does for entries. It also holds one-way maps from local
 * competition objects to rank-update messages.
 */
using AutoMapper;
using norririo.competition.BrivaTo2LinkObjects;
using BrivaTo2.LinkObjects;

namespace norririo.competition.Utility;

public class AutoMapping : Profile
{
    public AutoMapping()
    {
        CreateMap<BrivaTo2LinkObjects.HeatGroup, BrivaTo2.LinkObjects.HeatGroup>();
        CreateMap<BrivaTo2.LinkObjects.HeatGroup, BrivaTo2LinkObjects.HeatGroup>();

        CreateMap<BrivaTo2LinkObjects.Entry, BrivaTo2.LinkObjects.Entry>();
        CreateMap<BrivaTo2.LinkObjects.Entry, BrivaTo2LinkObjects.Entry>();

        CreateMap<BrivaTo2LinkObjects.Height, BrivaTo2.LinkObjects.Height>();
        CreateMap<BrivaTo2.LinkObjects.Height, BrivaTo2LinkObjects.Height>();

        CreateMap<BrivaTo2LinkObjects.Result, BrivaTo2.LinkObjects.Result>();
        CreateMap<BrivaTo2.LinkObjects.Result, BrivaTo2LinkObjects.Result>();

        CreateMap<BrivaTo2LinkObjects.CurrentCursor, BrivaTo2.LinkObjects.CurrentCursor>();
        CreateMap<BrivaTo2.LinkObjects.CurrentCursor, BrivaTo2LinkObjects.CurrentCursor>();

        // The next entry and the next height are reduced to their ids. The entries go through the
        // SingleEntry map below.
        CreateMap<norririo.competition.HeatGroup, HeatGroupRankUpdate>()
            .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.ObjId))
            .ForMember(dest => dest.NextEntry, opt => opt.MapFrom(src => src.NextEntry.ObjId))
            .ForMember(dest => dest.NextTry, opt => opt.MapFrom(src => src.NextTry))
            .ForMember(dest => dest.NextHeight, opt => opt.MapFrom(src => src.NextHeight.ObjId))
            .ForMember(dest => dest.EntryRankUpdates, opt => opt.MapFrom(src => src.Entries))
            ;
        
        // Rank comes from Grouprank, and the results come from OrderedResults through the Result
        // map. BestResultId is null when there is no best result.
        CreateMap<norririo.competition.SingleEntry, EntryRankUpdate>()
            .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.ObjId))
            .ForMember(dest => dest.Rank, opt => opt.MapFrom(src => src.Grouprank))
            .ForMember(dest => dest.IsEnabled, opt => opt.MapFrom(src => src.IsEnabled))
            .ForMember(dest => dest.ResultUpdates, opt => opt.MapFrom(src => src.OrderedResults))
            .ForMember(dest => dest.BestResultId, opt => opt.MapFrom((src, dest) => src.Best?.ObjId))
            ;
        
        // Beyond Id and IsEnabled, any other members map by AutoMapper's matching-name convention.
        CreateMap<norririo.competition.Result, ResultUpdate>()
            .ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.ObjId))
            .ForMember(dest => dest.IsEnabled, opt => opt.MapFrom(src => src.IsEnabled))
            ;
    }
}
