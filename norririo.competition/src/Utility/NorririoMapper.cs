/*
 * Holds the shared AutoMapper instance; Initialize builds it from AutoMapping, and mapper stays
 * null until then.
 */
using AutoMapper;

namespace norririo.competition.Utility;

public static class NorririoMapper
{
    private static bool _isInitialized;
    public static IMapper mapper;


    public static void Initialize()
    {
        if (!_isInitialized)
        {
            mapper = new MapperConfiguration(cfg => { cfg.AddProfile<AutoMapping>(); }).CreateMapper();
        }
    }
}
