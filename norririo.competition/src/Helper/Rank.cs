/*
 * Holds the rank of one single entry with an override flag and a uniqueness flag, and formats the
 * rank for printing. As in Qualification, setRankSoft writes only while the rank is not
 * overridden, and setOverrideHard sets the field without going through SetProperty. Changes to
 * IsUnique are mirrored to the owner's IsGrouprankUnique.
 */
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;

namespace norririo.competition.Helper
{
    [System.Serializable]
    public class Rank : EntityBase
    {
        public Rank()
        {
        }

        public Rank(SingleEntry parent)
        {
            Owner = parent;
        }

        public Rank(int? rankValue, bool isOverriden, SingleEntry parent)
        {
            RankValue = rankValue;
            IsOverriden = isOverriden;
            Owner = parent;
        }

        private bool _isOverriden;
        private bool _isUnique;
        private SingleEntry _owner;
        private int? _rankvalue;

        #region properties

        public SingleEntry Owner
        {
            get => _owner;
            set => SetProperty(ref _owner, value, nameof(Owner));
        }

        public int? RankValue
        {
            get => _rankvalue;
            set => SetProperty(ref _rankvalue, value, nameof(RankValue));
        }

        public bool IsUnique
        {
            // An entry without a rank value always reports unique; the stored flag is kept and
            // shows again once a value is set.
            get => RankValue.HasValue ? _isUnique : true;
            set
            {
                SetProperty(ref _isUnique, value, nameof(IsUnique));
                if (Owner != null)
                {
                    // Copies the stored flag, not the getter result, so an entry without a rank
                    // value can still pass false to its owner.
                    Owner.IsGrouprankUnique = _isUnique;
                }
            }
        }

        public bool IsOverriden
        {
            get => _isOverriden;
            set => SetProperty(ref _isOverriden, value, nameof(IsOverriden));
        }

        #endregion properties

        public void setRankHard(int? rank)
        {
            RankValue = rank;
        }

        public void setOverrideHard(bool value)
        {
            _isOverriden = value;
        }

        public void setRankSoft(int? rank)
        {
            if (IsOverriden == false)
            {
                RankValue = rank;
            }
        }

        /// <summary>
        /// Returns empty text when there is no owner. Entries of type WE print the localized
        /// without-evaluation text whatever their rank; otherwise the rank number prints, or an
        /// empty string when there is no rank value.
        /// </summary>
        public override string ToString()
        {
            if (Owner == null)
            {
                return "";
            }

            if (Owner.Type == EntryType.WE)
            {
                return NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation");
            }

            if (RankValue.HasValue == false)
            {
                return "";
            }

            return RankValue.ToString();
        }
    }
}
