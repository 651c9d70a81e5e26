/*
 * Holds five values for data binding: a heat group, two intermediate time values, a finished flag
 * and a lap count. Nothing here computes them, so whoever sets them must keep them consistent.
 * Each setter passes its backing field and its own property name to the base class's SetProperty.
 */
using norririo.competition;
using norririo.competition.ExternalDevices.Livetime;

using BRARETEC;

namespace norririo.timingclient
{
    public class LiveValuesAggregator : SimpleBindableBase
    {
        private HeatGroup _onTrackHeat;
        public HeatGroup OnTrackHeat 
        {
            get { return this._onTrackHeat; }
            set { this.SetProperty(ref this._onTrackHeat, value, nameof(OnTrackHeat)); }
        }

        private IntermediateTimeValue _CurrentIntermediate;
        public IntermediateTimeValue CurrentIntermediate
        {
            get { return this._CurrentIntermediate; }
            set { this.SetProperty(ref this._CurrentIntermediate, value, nameof(CurrentIntermediate)); }
        }

        /// <summary>
        /// Independent of CurrentIntermediate, because nothing here copies the current value into
        /// this one, so callers must set both.
        /// </summary>
        private IntermediateTimeValue _LastIntermediate;
        public IntermediateTimeValue LastIntermediate
        {
            get { return this._LastIntermediate; }
            set { this.SetProperty(ref this._LastIntermediate, value, nameof(LastIntermediate)); }
        }

        private bool _isFinished;
        public bool IsFinished
        {
            get { return this._isFinished; }
            set { this.SetProperty(ref this._isFinished, value, nameof(IsFinished)); }
        }

        private int _lapsToGo;
        public int LapsToGo
        {
            get { return this._lapsToGo; }
            set { this.SetProperty(ref this._lapsToGo, value, nameof(LapsToGo)); }
        }
    }
}
