/*
 * Wraps a multi-event entry with its per-event child results and single point values, and supplies
 * comparers that sort such items best-first. UBSKidsCupComparer orders by the entry's MultiPoints
 * descending. It breaks ties with MostChildWinsComparer and then HighestSinglePointValueComparer,
 * reaching both through the shared static properties so that replaced instances take effect. Every
 * comparer sorts a null item after any non-null one, and two nulls compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition.Helper
{
    public class MultiEntryRankingItem
	{
		public MultiEntry Entry;
		/// <summary>
		/// Compared position by position in HighestSinglePointValueComparer, so the order of this
		/// list decides that tie-break and index 0 weighs most.
		/// </summary>
		public List<double> OrderedSinglePointsValues;
		/// <summary>
		/// MostChildWinsComparer uses only the first child found per event, matched on
		/// SingleEntry.Round.Event.
		/// </summary>
		public List<MultiPoint> OrderedChildren;

		public MultiEntryRankingItem(MultiEntry entry)
		{
			Entry = entry;
			OrderedChildren = new List<MultiPoint>();
			OrderedSinglePointsValues = new List<double>();
		}


		/// <summary>
		/// Created on first read through the properties below; assigning through a setter replaces
		/// the instance for every later comparison.
		/// </summary>
		protected static MostChildWinsComparer _MostChildWinsComparerInstance;
		protected static HighestSinglePointValueComparer _HighestSinglePointValueComparerInstance;

		public static MostChildWinsComparer MostChildWinsComparerInstance
		{
			get => _MostChildWinsComparerInstance ?? (_MostChildWinsComparerInstance = new MostChildWinsComparer());
			set => _MostChildWinsComparerInstance = value;
		}

		public static HighestSinglePointValueComparer HighestSinglePointValueComparerInstance
        {
			get => _HighestSinglePointValueComparerInstance ?? (_HighestSinglePointValueComparerInstance = new HighestSinglePointValueComparer());
			set => _HighestSinglePointValueComparerInstance = value;
		}

		public class UBSKidsCupComparer : IComparer<MultiEntryRankingItem>
        {
			public int Compare(MultiEntryRankingItem left, MultiEntryRankingItem right)
			{
				if (ReferenceEquals(left, null))
				{
					return ReferenceEquals(right, null) ? 0 : 1;
				}

				if (ReferenceEquals(right, null))
				{
					return -1;
				}

				var retVal = 0;

				// A higher MultiPoints gives a negative result, so sorting with this comparer puts
				// the best total first.
				if (left.Entry.MultiPoints > right.Entry.MultiPoints)
				{
					retVal = -1;
				}
				else if (left.Entry.MultiPoints < right.Entry.MultiPoints)
				{
					retVal = 1;
				}
				else
				{
					retVal = MostChildWinsComparerInstance.Compare(left, right);

					if (retVal == 0)
					{
						retVal = HighestSinglePointValueComparerInstance.Compare(left, right);
					}
				}

				return retVal;
			}
		}

		public class MostChildWinsComparer : IComparer<MultiEntryRankingItem>
		{
			public int Compare(MultiEntryRankingItem left, MultiEntryRankingItem right)
			{
				if (ReferenceEquals(left, null))
				{
					return ReferenceEquals(right, null) ? 0 : 1;
				}

				if (ReferenceEquals(right, null))
				{
					return -1;
				}

				// Holds each event that either item has a result in; Distinct keeps an event once
				// even when both items have it.
				var eventsInvolved = left.OrderedChildren.Concat(right.OrderedChildren)
					.Select(mp => mp.SingleEntry.Round.Event).Distinct().ToList();

				var leftWins = 0;
				var rightWins = 0;

				// rightWins counts events where left has more points or only left has a result,
				// and leftWins counts the reverse; equal points count for neither. Example: left
				// A=10, B=5 and right A=8, C=3 give rightWins 2 (A, B) and leftWins 1 (C), so left
				// sorts first.
				foreach (var ev in eventsInvolved)
				{
					var leftChild = left.OrderedChildren.FirstOrDefault(mp => mp.SingleEntry.Round.Event == ev);
					var rightChild = right.OrderedChildren.FirstOrDefault(mp => mp.SingleEntry.Round.Event == ev);

					if (leftChild == null)
					{
						if (rightChild != null)
						{
							leftWins++;
						}
					}
					else if (rightChild == null)
					{
						rightWins++;
					}
					else if (leftChild.Points > rightChild.Points)
					{
						rightWins++;
					}
					else if (leftChild.Points < rightChild.Points)
					{
						leftWins++;
					}
				}

				// More events counted for left, in the sense above, returns -1 and places left
				// ahead.
				if (rightWins > leftWins)
				{
					return -1;
				}

				if (rightWins < leftWins)
				{
					return 1;
				}

				return 0;
			}
		}

		public class HighestSinglePointValueComparer : IComparer<MultiEntryRankingItem>
		{
			public int Compare(MultiEntryRankingItem left, MultiEntryRankingItem right)
			{
				if (ReferenceEquals(left, null))
				{
					return ReferenceEquals(right, null) ? 0 : 1;
				}

				if (ReferenceEquals(right, null))
				{
					return -1;
				}

				// The first differing position decides, and the higher value comes first: [9,7]
				// against [9,6,5] returns -1 at index 1.
				for (int i = 0, loopTo = Math.Min(left.OrderedSinglePointsValues.Count, right.OrderedSinglePointsValues.Count); i < loopTo; i++)
				{
					if (left.OrderedSinglePointsValues[i] > right.OrderedSinglePointsValues[i])
					{
						return -1;
					}

					if (left.OrderedSinglePointsValues[i] < right.OrderedSinglePointsValues[i])
					{
						return 1;
					}
				}

				// When the common prefix is equal, the longer list ranks first, so [9,7,1] beats
				// [9,7]; equal values and equal length give 0.
				if (left.OrderedSinglePointsValues.Count > right.OrderedSinglePointsValues.Count)
				{
					return -1;
				}

				if (left.OrderedSinglePointsValues.Count < right.OrderedSinglePointsValues.Count)
				{
					return 1;
				}

				return 0;
			}
		}
	}
}
