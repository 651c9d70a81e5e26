/*
 * Produces the comment section of a press list. If a heat group with a non-empty ValidComment is
 * set, only that comment is printed, prefixed by the localized comment label. Otherwise, if a
 * round is set, one line is printed for each of the round's heat groups that has a comment, and
 * the group name is added to the label. Both paths end with a spacer of
 * EmptyBlockAfterContentHeight inches. With neither set, an empty area is returned. The printed
 * flag is set true on every path.
 */
namespace norririo.Printing.Presslist
{
    using C1.C1Preview;
    using norririo.competition;
    using norririo.resources.Internationalization;
    using norririo.resources.Printing;

    public class PresslistCommentContentBlock : BlockbasedPrintBlock
    {
        private bool printed;

        public PresslistCommentContentBlock(HeatGroup hg = null, Round rd = null)
        {
            this.HeatGroup = hg;
            this.Round = rd;
            this.printed = false;
            this.Type = PrintBlockType.Content;
        }

        public HeatGroup HeatGroup { get; set; }
        public Round Round { get; set; }

        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();
            var prefix = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:comment");
            // A heat group whose comment is empty does not stop here; it falls through to the
            // round branch when a round is also set.
            if (HeatGroup != null && !string.IsNullOrEmpty(HeatGroup.ValidComment))
            {
                // Yields e.g. "Comment: wind gauge moved" for the single-group case, with no group
                // name.
                var txt = prefix + ": " + HeatGroup.ValidComment;
                var comm = new RenderText(txt, PrintBlock.defaultfont);
                ra.Children.Add(comm);
                printed = true;

                var empty = new RenderEmpty();
                empty.Height = new Unit(EmptyBlockAfterContentHeight, UnitTypeEnum.Inch);
                ra.Children.Add(empty);
                return ra;
            }
            else if (Round != null)
            {
                foreach (var hg in Round.HeatGroups)
                {
                    if (!string.IsNullOrEmpty(hg.ValidComment))
                    {
                        // Yields e.g. "Comment A: text", so readers can tell which heat group each
                        // line belongs to.
                        var txt = prefix + " " + hg.Name + ": " + hg.ValidComment;
                        var comm = new RenderText(txt, PrintBlock.defaultfont);
                        ra.Children.Add(comm);
                    }
                }
                // The spacer is added even when no heat group of the round had a comment, so the
                // area is never completely empty in this branch.
                var empty = new RenderEmpty();
                empty.Height = new Unit(EmptyBlockAfterContentHeight, UnitTypeEnum.Inch);
                ra.Children.Add(empty);
                printed = true;
                return ra;
            }
            else
            {
                // With neither heat group nor round, an empty area is returned and no spacer is
                // added.
                printed = true;
                return ra;
            }
        }
    }
}
