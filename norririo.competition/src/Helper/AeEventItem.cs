/*
 * Wraps either an Event or an AlternativeEvaluation behind one set of read-only accessors, plus a
 * checked flag that starts out false. Every accessor reads from Evt when it is set, falls back to
 * AltEval otherwise, and returns null when neither is set, so Evt takes precedence if both are
 * assigned. For an alternative evaluation, both Short and Discipline yield its Code.
 */
using System;
using System.Collections.Generic;
using norririo.resources;

namespace norririo.competition.Helper {
	[Serializable]
	public class AeEventItem : EntityBase {
		private Event _evt;
		private bool _isChecked;
		private AlternativeEvaluation _altEval;

		public AeEventItem() {
			this.IsChecked = false;
		}	

		public Event Evt {
			get {
				return this._evt;
			}
			set {
				this.SetProperty(ref this._evt, value, nameof(Evt));
			}
		}

		public AlternativeEvaluation AltEval {
			get {
				return this._altEval;
			}
			set {
				this._altEval = value;
			}
		}

		public bool IsChecked {
			get {
				return this._isChecked;
			}
			set {
				this.SetProperty(ref this._isChecked, value, nameof(IsChecked));
			}
		}

		/// <summary>
		/// Classes of the wrapped item. This can be null, so callers must check before enumerating.
		/// </summary>
		public IEnumerable<Class> Classes {
			get {
				if (this.Evt != null) {
					return this.Evt.Classes;
				}
				else if (this.AltEval != null) {
					return this.AltEval.Classes;
				}

				return null;
			}
		}

		public string Short {
			get {
				if (this.Evt != null) {
					return this.Evt.Short;
				}
				else if (this.AltEval != null) {
					return this.AltEval.Code;
				}

				return null;
			}
		}

		public string Name {
			get {
				if (this.Evt != null) {
					return this.Evt.Name;
				}
				else if (this.AltEval != null) {
					return this.AltEval.Name;
				}

				return null;
			}
		}

		public string Discipline {
			get {
				if (this.Evt != null) {
					return this.Evt.Discipline;
				}
				else if (this.AltEval != null) {
					return this.AltEval.Code;
				}

				return null;
			}
		}

		/// <summary>
		/// Returns null when neither Evt nor AltEval is set.
		/// </summary>
		public override string ToString() {
			return this.Name;
		}
	}
}
