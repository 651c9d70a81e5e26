using System.IO;

namespace norririo.competition.ExternalInterfaces.DradeZa.Client
{
    /// <summary>
    /// A file sent as a multipart part: its content with the name and content type it is sent under.
    /// </summary>
    public class FileParameter
    {
        public FileParameter(string name, string contentType, Stream content)
        {
            Name = name;
            ContentType = contentType;
            Content = content;
        }

        public string Name { get; set; }

        public string ContentType { get; set; }

        public Stream Content { get; set; }
    }
}
