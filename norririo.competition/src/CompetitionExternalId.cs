/*
 * Entity holding an external identifier for a Competition or Serie, keeping each parent's
 * collection in step with this entity's references.
 */
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using norririo.resources;

namespace norririo.competition
{
	[Serializable]
	[Table("CompetitionExternalIds")]
	public class CompetitionExternalId : EntityBase
	{
		private ExternalIdProvider _provider;
		private string _externalId;
		public virtual Competition Competition { get; set; }
		public virtual Serie Serie { get; set; }

		public ExternalIdProvider Provider { get => _provider; set => SetProperty(ref _provider, value); }
		public int ID { get; set; }
		public string ExternalId { get => _externalId; set => SetProperty(ref _externalId , value ); }

		/// <summary>
		/// Passing null means no parent collection is touched until UpdateNavigation runs.
		/// </summary>
		public CompetitionExternalId() : this(null) { }
		public CompetitionExternalId(Serie serie)
		{
			this.Serie = serie;
			// Links both sides at construction, so the serie's collection already holds this
			// entity.
			this.Serie?.CompetitionExternalIds.AddIfNotExists(this);
		}

		public override bool DeleteNavigations()
		{
			// Each parent's collection is updated before its reference is cleared, because it
			// can't be reached afterwards.
			Competition?.ExternalIds.Remove(this);
			Competition = null;
			Serie?.CompetitionExternalIds.Remove(this);
			Serie = null;
			return true;
		}

		/// <summary>
		/// Needed after setting Competition or Serie directly, since those setters don't touch the
		/// parent collections.
		/// </summary>
		public override void UpdateNavigation()
		{
			Competition?.ExternalIds.AddIfNotExists(this);
			Serie?.CompetitionExternalIds.AddIfNotExists(this);
		}
	}
}
