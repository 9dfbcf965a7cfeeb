/*
 * Holds a label made of a caption, an Annotation and a comment. The strings start empty, each
 * entry gets its own new Annotation, and the setters accept any value without checks.
 */
using s3;

namespace GllFormat
{
    public class LabelEntry
    {
        // Fields
        private string caption = "";
        private Annotation annotation = new Annotation();
        private string comment = "";
        // Propertys
        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }
        public Annotation Annotation
        {
            get { return annotation; }
            set { annotation = value; }
        }
        public string Comment
        {
            get { return comment; }
            set { comment = value; }
        }
    }
}
