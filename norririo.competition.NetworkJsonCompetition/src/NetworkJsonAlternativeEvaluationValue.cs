/*
 * One value string tied to an alternative evaluation by a nullable Guid.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonAlternativeEvaluationValue : NetworkJsonEntity
    {
        public Guid? AlternativeEvaluationID { get; set; }
        public string Value { get; set; }
    }
}
