using System;

namespace BelveNex.Tasks
{
    /// <summary>
    /// A file stored inside a task. SourceUri is the path the file was attached from; Content is
    /// the file itself, and ContentSize its length in bytes.
    /// </summary>
    public class Attachment
    {
        public string Uid { get; set; }

        public string Name { get; set; }

        public Uri SourceUri { get; set; }

        public byte[] Content { get; set; }

        public int ContentSize
        {
            get { return Content.Length; }
        }

        public string Description { get; set; }
    }
}
