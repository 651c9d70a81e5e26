/*
 * Splits a total length into steps of a single track length, recording at each point how many
 * steps remain.
 */
using System.Collections.Generic;

namespace norririo.resources.Printing
{
    public class RoundCountHelper
    {
        public int RemainingRounds { get; set; }

        public int TimeAt { get; set; }

        /// <summary>
        /// Example: (1000, 400) yields (200, 2), (600, 1), (1000, 0) after the reverse; equal
        /// lengths give one entry (length, 0), and a shorter total gives an empty list.
        /// </summary>
        public static List<RoundCountHelper> GetRCHforLength(int fulltracklength, int singletracklength)
        {
            var result = new List<RoundCountHelper>();

            if (fulltracklength < singletracklength)
            {
                return result;
            }

            var currentRemaining = 0;
            while (fulltracklength > singletracklength)
            {
                result.Add(new RoundCountHelper
                {
                    TimeAt = fulltracklength,
                    RemainingRounds = currentRemaining++
                });

                fulltracklength -= singletracklength;
            }
            result.Add(new RoundCountHelper
            {
                TimeAt = fulltracklength,
                RemainingRounds = currentRemaining
            });

            result.Reverse();

            return result;
        }
    }
}
