/*
 * Holds the qualification mark of one single entry, together with a flag that marks the mark as
 * overridden. SetQualificationSoft writes only while that flag is clear, so an overridden value is
 * kept across soft updates. setQualificationHard writes regardless of the flag. setOverrideHard
 * writes the flag field directly instead of going through IsOverriden, so SetProperty is not
 * involved in that change.
 */
using norririo.resources;

namespace norririo.competition.Helper
{
    [System.Serializable]
    public class Qualification : EntityBase
    {
        public Qualification()
        {
        }

        public Qualification(string qualificationValue, bool isOverriden, SingleEntry owner)
        {
            QualificationValue = qualificationValue;
            IsOverriden = isOverriden;
            Owner = owner;
        }

        private bool _isOverriden;
        private SingleEntry _owner;
        private string _qualificationvalue;

        public string QualificationValue
        {
            get => _qualificationvalue;
            set => SetProperty(ref _qualificationvalue, value, nameof(QualificationValue));
        }

        public SingleEntry Owner
        {
            get => _owner;
            set => SetProperty(ref _owner, value, nameof(Owner));
        }

        public bool IsOverriden
        {
            get => _isOverriden;
            set => SetProperty(ref _isOverriden, value, nameof(IsOverriden));
        }

        public void setQualificationHard(string qualification)
        {
            QualificationValue = qualification;
        }

        public void setOverrideHard(bool value)
        {
            _isOverriden = value;
        }

        public void SetQualificationSoft(string qualification)
        {
            if (!IsOverriden)
            {
                QualificationValue = qualification;
            }
        }
    }
}
