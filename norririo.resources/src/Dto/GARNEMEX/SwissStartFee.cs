/*
 * Holds a fixed fee rate for each of eight start categories as constants, next to a settable
 * integer count for each of the same categories. Nothing in this class links a count to its rate.
 */
namespace norririo.resources.Dto.GARNEMEX {
  public class SwissStartFee {
        public const double SINGLE_UNDER_14 = 1;
        public const double SINGLE_16 = 2;
        public const double SINGLE_OVER_16 = 4;
        public const double MULTI_UNDER_14 = 1;
        public const double MULTI_16 = 2;
        public const double MULTI_OVER_16 = 4;
        public const double RELAY_UNDER_16 = 5;
        public const double RELAY_OVER_16 = 10;
        /// <summary>
        /// Counts have no bounds checks. Each count matches its rate only by name, for example
        /// SinglesOver16 with SINGLE_OVER_16.
        /// </summary>
        public int SinglesUnder14 { get; set; }
        public int Singles16 { get; set; }
        public int SinglesOver16 { get; set; }
        public int MultiUnder14 { get; set; }
        public int Multi16 { get; set; }
        public int MultiOver16 { get; set; }
        public int RelayUnder16 { get; set; }
        public int RelayOver16 { get; set; }
    }
}
