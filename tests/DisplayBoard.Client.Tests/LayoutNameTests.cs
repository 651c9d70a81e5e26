using System;
using DisplayBoard.Client;
using Xunit;

namespace DisplayBoard.Client.Tests
{
    // DisplayBoardClient and the layout classes hold WPF-typed members (ImageSource) and cannot be
    // loaded under Mono; the names that identify layouts on the server are built without WPF.
    public class LayoutNameTests
    {
        [Fact]
        public void BlankPrefixFallsBackToLayoutAndEveryNameIsUnique()
        {
            var a = DisplayBoardClientHelper.GenerateLayoutName("  ");
            var b = DisplayBoardClientHelper.GenerateLayoutName();

            Assert.StartsWith("Layout_", a);
            Assert.True(Guid.TryParse(a.Substring("Layout_".Length), out _));
            Assert.NotEqual(a, b);
            Assert.Equal("Playlist".Length + 36, DisplayBoardClientHelper.GenerateLayoutName("Playlist").Length);
        }
    }
}
