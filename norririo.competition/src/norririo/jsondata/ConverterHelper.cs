/*
 * Lists record categories by level and the record subtypes, whose numeric values are set
 * explicitly from 0 to 3.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlTypes;
using norririo.competition;
using norririo.resources;

namespace norririo.jsondata
{
    public enum RecordType
    {
        WR, AR, NR, SR,
        Regional,
        Club,
        Bezirk,
        Kreis,
        Other,
    }
    public enum RecordSubType { Record = 0, YearBest = 1, Limit = 2, Other = 3 }
}
