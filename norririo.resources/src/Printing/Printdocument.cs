using System.Windows;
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

        /// <summary>Builds the document and shows it in the given preview control.</summary>
        public void Preview(ucPrintpreview previewer)
        {
            Build();
            previewer.Dispatcher.Invoke(() => previewer.Document = this);
        }

        /// <summary>Builds the document and shows it in a preview window of its own.</summary>
        public void Preview()
        {
            Build();
            if (Application.Current != null)
                Application.Current.Dispatcher.Invoke(() => new wdPrintpreview(this).Show());
            else
                new wdPrintpreview(this).Show();
        }
    }
}
