using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// A named print document: Build starts a fresh C1 document, which subclasses fill; Pagesettings
    /// are the page settings of that document and Watermark is laid under every page by the
    /// subclass.
    /// </summary>
    public class Printdocument
    {
        public Printdocument(string name)
        {
            Name = name;
            Document = new C1PrintDocument();
        }

        public string Name { get; set; }

        public C1PrintDocument Document { get; protected set; }

        public PageSettings Pagesettings => Document.PageLayout.PageSettings;

        public RenderObject Watermark { get; set; }

        public virtual void Build()
        {
            Document = new C1PrintDocument();
        }
    }
}
