/*
 * Represents one link from a parent event to a child event, for example a single discipline inside
 * a combined or team event, with a sort position inside its serie. The constructor and
 * UpdateNavigation add the link to the collections of the objects it points to, and
 * DeleteNavigations removes it from them. SetUpMultiOrTeamDefaults adjusts the child's first round
 * to fit the parent's type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using System.Linq;

namespace norririo.competition {
	[Serializable]
	[Table("Subevents")]
	public class Subevent : EntityBase {
		private Event _child;
		private int _order;
		private Event _parent;

		public virtual Serie Serie { get; set; }

		public int Id { get; set; }

		public Competition Competition { get; set; }

		public Subevent() : this(null) { }
		
		/// <summary>
		/// Registers itself in the serie's Subevents at construction, so a new link is visible
		/// there before Parent or Child are set.
		/// </summary>
		public Subevent(Serie serie) {
			Serie = serie;

			if (Serie != null) {
				Serie.Subevents.AddIfNotExists(this);
			}
		}

		public Event Parent {
			get => _parent;
			set => SetProperty(ref _parent, value);
		}

		public Event Child {
			get => _child;
			set => SetProperty(ref _child, value);
		}

		public int Order {
			get => _order;
			set {
				// DisplayOrder is derived from Order, so its change is announced only when Order
				// really changes.
				if (SetProperty(ref _order, value)) {
					Notify("DisplayOrder");
				}
			}
		}

		/// <summary>
		/// One-based for display: Order 0 shows as 1.
		/// </summary>
		[NotMapped]
		[JsonIgnore]
		public int DisplayOrder => Order + 1;

	    /// <summary>
	    /// Removes the link from each side's collection before clearing the reference, since
	    /// afterwards there would be no way to reach that collection.
	    /// </summary>
	    public override bool DeleteNavigations() {
			Child?.Parents.Remove(this);
			Child = null;

			Parent?.Children.Remove(this);
			Parent = null;

			Serie?.Subevents.Remove(this);
			Serie = null;

			Competition?.Subevents.Remove(this);
			Competition = null;

			return true;
		}

		/// <summary>
		/// Unlike DeleteNavigations, this does not touch Competition.Subevents.
		/// </summary>
		public override void UpdateNavigation() {
			Child?.Parents.AddIfNotExists(this);
			Parent?.Children.AddIfNotExists(this);
			Serie?.Subevents.AddIfNotExists(this);
		}

		/// <summary>
		/// Gives "Parent-&gt;Child", with an empty side when that event is missing, for example
		/// "-&gt;Shot Put" with no parent.
		/// </summary>
		public override string ToString() {
			string strRet = "";
			if (Parent != null) {
				strRet += Parent.ToString();
			}

			strRet += "->";
			if (Child != null) {
				strRet += Child.ToString();
			}

			return strRet;
		}

		/// <summary>
		/// Does nothing unless both ends are set. Changes are made only while the child has a
		/// single round that has not gone past StartlistSet.
		/// </summary>
		public void SetUpMultiOrTeamDefaults() {
			
			if (Parent == null || Child == null) {
				return;
			}

			if (Parent.Type == EventType.Multi) {
                    // Only a child that has exactly one round, still at StartlistSet or earlier in
                    // the enum order, is changed.
                    if (Child.FirstRound.State <= RoundState.StartlistSet && Child.Rounds.Count == 1) {
                        // Set Medal-Event flag
                        if (!Child.IsKiLaEvent && !Child.Parents.Any(sev => sev.Parent != Parent)) {
                            // Reached only when the child is not a KiLa event and no link on the
                            // child points to a different parent; a child shared with another
                            // parent keeps its own round name and medal flag.
                            Child.FirstRound.Name = Parent.Name;
                            Child.IsMedalEvent = false;
                        }

                        // A timed-heats round becomes Final and returns before any tries default is
                        // applied.
                        if (Child.FirstRound.Type == RoundType.Run_TimedHeats) {
                            Child.FirstRound.Type = RoundType.Final;
                            return;
                        } 
                        
                        if (Child.Type != EventType.VerticalJump && EventTypeHelper.isTechnicalEvent(Child.Type) && Child.IsKiLaEvent == false) {
                           if (Child.FirstRound.Type == RoundType.Final)
                           {
                               Child.FirstRound.Tries = 3;
                               Child.FirstRound.Type = RoundType.Final;
                               return;
                           }
                        }
                    }
             
            } else if (Parent.Type.isTeamEvent()) {
                // Same precondition as the multi branch: exactly one round, still at StartlistSet
                // or earlier.
                if(Child.FirstRound.State <= RoundState.StartlistSet && Child.Rounds.Count == 1) {
                    if (!Child.IsKiLaEvent && !Child.Parents.Any(sev => sev.Parent != Parent)) {
                        Child.FirstRound.Name = Parent.Name;
                        Child.IsMedalEvent = false;
                    }

                    // For KiLa team parents, the rename and medal flag are applied without the
                    // single-parent and non-KiLa checks above.
                    if (Parent.Type.isKilaTeamEvent()) {
                        Child.FirstRound.Name = Parent.Name;
                        Child.IsMedalEvent = false;
                    }

                    // Time-based rounds are left as they are in team events. Direct and Multi
                    // technical rounds get 3 tries and end as Final.
                    if (Child.FirstRound.Type != RoundType.Run_TimedHeats && Child.Type != EventType.VerticalJump && EventTypeHelper.isTechnicalEvent(Child.Type) &&
                        Child.IsKiLaEvent == false) {
                        // Only a round that is already Final receives the 3-try default.
                        if (Child.FirstRound.Type == RoundType.Final) {
                            Child.FirstRound.Tries = 3;

                            if (Parent.IsSVM == true && Parent.EventsClasses.Any()) {
                                if (Parent.EventsClasses.All(ec => ec.Class.IsU12 || ec.Class.IsU14)) {
                                    Child.FirstRound.Tries = 3;
                                }
                            }

                            Child.FirstRound.Type = RoundType.Final;
                        }
                    }
                }
            }
		}
	}
}
