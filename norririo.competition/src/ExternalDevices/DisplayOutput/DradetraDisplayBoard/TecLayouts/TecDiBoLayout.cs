/*
 * Base class for the technical-event layouts, exposing ContentType, which each subclass
 * constructor sets, and two empty virtual hooks. BeforeTry overrides both of them, and AfterTry
 * overrides UpdateTryValidity.
 */
using System;
using norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.BaseLayouts;

namespace norririo.competition.ExternalDevices.DisplayOutput.DradetraDisplayBoard.TecLayouts
{
    public class TecDiBoLayout : DiBoLayoutBase
    {
        // ----- Properties -----
        public TecDisplayContent ContentType { get; protected set; }

        // ----- Confstructors -----
        protected TecDiBoLayout(DisplayBoardBase board, string filename)
            : base(board, filename)
        {
        }

        // ----- Methods -----
        public virtual void UpdateConcentrationClock(TimeSpan? ts)
        {
        }

        public virtual void UpdateTryValidity(Result result)
        {
        }
    }
}
