/*
 * Requires an implementer to expose a settable id and a nullable, read-only Provider.
 */
using Dradetra.Athletics.Enums;

namespace norririo.resources.ExternalInterfaces
{
    public interface IExternalCompetition
    {
        string id { get; set; }
        ExternalIdProvider? Provider { get; }
    }
}
