/*
 * Plain public fields bundling records, a time-to-beat text with its qualification flag, and a
 * heat.
 */
using System;
using System.Collections.Generic;
using norririo.competition;

namespace norririo.liveboard
{
    public class TimingValues
    {
        public List<Record> Records;
        public String TimeToBeatValue;
        public bool TimeToBeatIsQualification;
        public HeatGroup Heat;
    }
}
