/*
 * Top-level Athletex object holding the CONSTRUCTOR record and the MEETS list, serialized with
 * Newtonsoft.Json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.Athletex
{
    public class Athletex : AthletexObject
    {
        public AthletexConstructor CONSTRUCTOR { get; set; }
        public List<AthletexMeet> MEETS { get; set; }
    }
}
