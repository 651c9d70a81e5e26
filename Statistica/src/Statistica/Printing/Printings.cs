using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using C1.C1Preview;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using Statistica.Datamodel;

namespace Statistica.Printing
{
    /// <summary>
    /// Prints a performance list: per event and class an event header, then each of its sections
    /// with the content block that fits the event type.
    /// </summary>
    public class Printings : Printmanager
    {
        public Printings(ISynchronizeInvoke sync, string documentpath, string imagepath) : base(sync, documentpath, imagepath)
        {
        }

        /// <summary>classOnly null prints every class.</summary>
        public void printPerformancelist(Performancelist list, Class classOnly)
        {
            var blocks = new List<PrintBlock>();
            var eventsClasses = list.EventsClasses
                .Where(ec => ec.Event != null && (classOnly == null || ec.Class == classOnly))
                .OrderBy(ec => ec.Event.Order).ThenBy(ec => ec.Order);
            foreach (var evcl in eventsClasses)
            {
                blocks.Add(new EventHeaderBlock(evcl));
                foreach (var section in evcl.PerformanceSections)
                    blocks.Add(GetContentBlock(evcl.Event.Type, section));
            }
            print(blocks, PageImage(list.HeaderImage), PageImage(list.FooterImage), WatermarkText, App._splash, null, null);
        }

        /// <summary>
        /// The image file name names (a full path, or a file in the image folder) as a page-wide
        /// banner, as norririo's page header and footer print theirs; null without a readable image.
        /// </summary>
        private RenderObject PageImage(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            System.Drawing.Image image;
            try
            {
                // Decoded through a stream, so the file is released as soon as the decoding is done.
                using (var stream = new FileStream(Path.Combine(Imagepath, name), FileMode.Open, FileAccess.Read))
                using (var original = System.Drawing.Image.FromStream(stream))
                    image = new System.Drawing.Bitmap(original);
            }
            catch (System.Exception)
            {
                return null;
            }
            var banner = new RenderImage(image, new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, true, false, false));
            banner.Width = "page.width";
            banner.Height = new Unit(2, UnitTypeEnum.Inch);
            return banner;
        }

        private static PrintBlock GetContentBlock(EventType type, PerformanceSection section)
        {
            switch (type)
            {
                case EventType.Multi:
                case EventType.MultiCup:
                    return new MultiPerformanceContentBlock(section);
                case EventType.MultiTeam:
                    return new MultiTeamPerformanceContentBlock(section);
                case EventType.DMM:
                    return new DmmPerformanceContentBlock(section);
                case EventType.EnduranceTeam:
                    return new EnduranceTeamPerformanceContentBlock(section);
                default:
                    return new SinglePerformanceContentBlock(section);
            }
        }
    }
}
