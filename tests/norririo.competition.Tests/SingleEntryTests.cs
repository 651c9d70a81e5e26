/*
 * Tests two behaviours of SingleEntry. An entry without a Competitor yields no multi-point
 * strings. Rebuilding an entry's parent links reports nothing and keeps a MultiPoint that refers
 * to the entry as its only parent.
 */
using Xunit;

namespace norririo.competition.Tests
{
    public class SingleEntryTests
    {
        [Fact]
        public void PointStringsOfAnEntryWithoutCompetitorAreEmpty()
        {
            var entry = new SingleEntry();

            Assert.Empty(entry.getMultiPointsStringList(true));
        }

        [Fact]
        public void RebuildingTheLinksOfAnEntryKeepsItsPointTableLink()
        {
            var entry = new SingleEntry { Competitor = new Competitor() };
            var pointTableLink = new MultiPoint { SingleEntry = entry };
            pointTableLink.UpdateNavigation();

            Assert.Empty(entry.RebuildParentConnections());
            Assert.Same(pointTableLink, Assert.Single(entry.Parents));
        }
    }
}
