/*
 * Pairs a title with a FileHandle; each instance starts with an empty title and its own new
 * FileHandle.
 */
using s3;

namespace GllFormat
{
    public class TitledInfo
    {
        // Fields
        private string title = "";
        private FileHandle info = new FileHandle();
        // Properties
        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        public FileHandle Info
        {
            get { return info; }
            set { info = value; }
        }
    }
}
