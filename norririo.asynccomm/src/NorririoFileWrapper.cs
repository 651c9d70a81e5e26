using System;

namespace norririo.asynccomm
{
    /// <summary>
    /// A file sent over the network (update, photo-finish image, screenshot) with its name and kind.
    /// </summary>
    [Serializable]
    public class NorririoFileWrapper
    {
        public byte[] FileContent { get; set; }

        public FileType FileType { get; set; }

        public string Filename { get; set; }
    }
}
