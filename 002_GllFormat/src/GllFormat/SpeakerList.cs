using s3;

namespace GllFormat
{
    /// <summary>
    /// SpeakerList represents a set of speakers.
    /// </summary>
    public class SpeakerList : ItemIndex<Speaker>
    {

        public SpeakerList()
        {
        }


        /// <summary>
        /// Clone the list
        /// </summary>
        /// <returns></returns>
        public SpeakerList Clone()
        {
            SpeakerList target = new SpeakerList();
            this.vonb(target);
            return target;
        }

    }
}
