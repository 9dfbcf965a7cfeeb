/*
 * Holds one result section made of a title, a FileHandle, a note and a list of TitledInfo. Each
 * instance starts with its own new FileHandle and an empty list. The getters return the stored
 * objects themselves.
 */
using System.Collections.Generic;
using s3;

namespace GllFormat
{
    public class ResultSection
    {
        // Fields
        private string title = "";
        private FileHandle info = new FileHandle();
        private string note = "";
        private List<TitledInfo> items = new List<TitledInfo>();
        // Propertys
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
        public string Note
        {
            get { return note; }
            set { note = value; }
        }
        public List<TitledInfo> Items
        {
            get { return items; }
            set { items = value; }
        }
    }
}
