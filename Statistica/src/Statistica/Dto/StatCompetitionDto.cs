/*
 * Adds nothing to CompetitionDto; the constructor only calls the base one.
 */
using Statistica.Datamodel;
using norririo.resources.Dto.Performances;

namespace Statistica.Dto
{
    public class StatCompetitionDto : CompetitionDto
    {
        public StatCompetitionDto() : base()
        {

        }
    }
}
