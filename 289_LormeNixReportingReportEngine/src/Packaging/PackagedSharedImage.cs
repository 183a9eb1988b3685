/*
 * Holds a packaged shared image's id, name and raw bytes, set once by the constructor and readable
 * afterwards. The byte array is kept as passed in, so changes to it by the caller show through
 * ImageBytes.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public class PackagedSharedImage
    {
        private Guid _id;
        private string _name;
        private byte[] _imageBytes;

        public PackagedSharedImage(Guid id, string name, byte[] imageBytes)
        {
            _id = id;
            _name = name;
            _imageBytes = imageBytes;
        }

        public Guid Id
        {
            get { return _id; }
        }

        public string Name
        {
            get { return _name; }
        }

        public byte[] ImageBytes
        {
            get { return _imageBytes; }
        }
    }
}
