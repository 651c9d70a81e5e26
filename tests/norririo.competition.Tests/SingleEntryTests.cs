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
    }
}
