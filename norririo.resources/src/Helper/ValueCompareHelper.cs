namespace norririo.resources.Helper
{
    /// <summary>
    /// Compares a new mark with a stored best (season or personal best) in the direction of the
    /// event: for runs a lower time wins, otherwise a higher mark or score.
    /// </summary>
    public static class ValueCompareHelper
    {
        /// <summary>
        /// True when newValue beats oldValue, false when it does not, null when both are equal
        /// (an equalled best, shown as "=SB"/"=PB"). No stored best (0 or less) is beaten by any
        /// mark; a new value of 0 or less is no mark and beats nothing.
        /// </summary>
        public static bool? IsNewValueBetter(double oldValue, double newValue, bool lowerIsBetter)
        {
            if (newValue <= 0)
            {
                return false;
            }
            if (oldValue <= 0)
            {
                return true;
            }
            if (newValue == oldValue)
            {
                return null;
            }
            return lowerIsBetter ? newValue < oldValue : newValue > oldValue;
        }
    }
}
