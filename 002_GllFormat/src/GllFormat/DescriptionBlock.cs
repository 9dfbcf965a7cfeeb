using System;
using s3;

namespace GllFormat
{
    /// <summary>
    /// Free-text details for a design; all fields start empty, never null.
    /// </summary>
    public class DescriptionBlock

    {
        private string title = "";
        private string subtitle = "";
        private string author = "";
        private string company = "";
        private string notes = "";
        private string revision = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionBlock" /> class.
        /// </summary>
        public DescriptionBlock()
        {
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="target">The target.</param>
        public void CopyTo(DescriptionBlock target)
        {
            // Any field added later has to be copied here as well, or Clone drops it.
            target.Title = title;
            target.Author = author;
            target.Subtitle = subtitle;
            target.Company = company;
            target.Notes = notes;
            target.Revision = revision;
        }

        /// <summary>
        /// Returns a copy of this instance.
        /// </summary>
        /// <returns>a copy</returns>
        public DescriptionBlock Clone()
        {
            DescriptionBlock copy = new DescriptionBlock();
            this.CopyTo(copy);
            return copy;
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        public string Subtitle
        {
            get
            {
                return subtitle;
            }
            set
            {
                subtitle = value;
            }
        }

        public string Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
            }
        }

        public string Company
        {
            get
            {
                return company;
            }
            set
            {
                company = value;
            }
        }

        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                notes = value;
            }
        }

        public string Revision
        {
            get
            {
                return revision;
            }
            set
            {
                revision = value;
            }
        }
    }
}
