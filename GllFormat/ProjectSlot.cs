/*
 * Manages one opened project file. It holds the SpeakerPreset read from the file, a list of
 * SpeakerSlots numbered from 1, the active slot, and a Calculator built on the FREQ_2000 axis
 * preset. OpenDocument must succeed before slots are serialized, because ToBytes and Deserialize
 * read preset.Code and preset.Comment. Slot state is stored as version, saveable, tag, the
 * preset's code and comment, and then the cabinet data. Deserialize falls back to defaults
 * whenever any of these does not match.
 */
using System;
using s3;
using System.Windows.Forms;

namespace GllFormat
{
    /// <summary>
    /// Represents a single EASE Speaker Documents
    /// </summary>
    public class ProjectSlot
    {
        // Fields
        private int id = 0;
        private SpeakerSlotList slots = null;
        private SpeakerSlot activeSlot = null;
        private SpeakerPreset preset = null;
        private Calculator calc = null;
        private int revision = 0;
        private string path = "";
        private const int MaxSlots = 10000;
        // Constructor
        public ProjectSlot()
        {
            slots = new SpeakerSlotList();
            FrequencyAxis axis = FilterPresets.jnxg(FilterPresets.AxisPreset.FREQ_2000);
            calc = new Calculator(new AirStateValues(), axis);
        }
        // Properties
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public SpeakerSlotList Slots
        {
            get { return slots; }
            set { slots = value; }
        }
        public SpeakerSlot ActiveSlot
        {
            get { return activeSlot; }
            set { activeSlot = value; }
        }
        public SpeakerPreset Preset
        {
            get { return preset; }
            set { preset = value; }
        }
        public Calculator Calc
        {
            get { return calc; }
            set { calc = value; }
        }
        public int Revision
        {
            get { return revision; }
            set { revision = value; }
        }
        public string Path
        {
            get { return path; }
            set { path = value; }
        }
        // Methods
        public int OpenDocument(string fileName)
        {
            // Once any slot exists, the preset is not read again and 0 is returned.
            if (slots.Count > 0)
                return 0;
            SpeakerPreset loaded = null;
            if (ArchiveIO.TryRead(fileName, out loaded))
            {
                preset = loaded;
                return 0;
            }
            return -1;
        }
        private byte[] ToBytes(SpeakerSlot slot)
        {
            // Fields are written in the order Deserialize reads them: two zero shorts (version and
            // saveable), the tag, the preset code, the preset comment, and then the cabinet data.
            ByteBuffer buffer = new ByteBuffer(true);
            buffer.sksi((short)0);
            buffer.sksi((short)0);
            string tag = "EASELGen1";
            buffer.sksn(tag);
            buffer.sksn(preset.Code);
            buffer.sksn(preset.Comment);
            slot.Calculator.Cabinets.nwhl.Write(buffer);
            return buffer.sksf();
        }
        public int GetBlockCount(SpeakerSlot slot)
        {
            int count = ToBytes(slot).Length;
            // Rounds the byte count up to 4-byte units and adds one unit for the 4-byte prefix
            // SerializeInto leaves; for example, 10 bytes gives 3 units plus 1, which is 4.
            int remainder = count % 4;
            if (remainder == 0)
                count /= 4;
            else
                count = (count - remainder) / 4 + 1;
            return count + 1;
        }
        public void SerializeInto(SpeakerSlot slot, byte[] target)
        {
            byte[] data = ToBytes(slot);
            for (int i = 0; i < data.Length; i++)
                target[4 + i] = data[i];
        }
        public int Deserialize(SpeakerSlot slot, byte[] source)
        {
            ByteBuffer buffer = new ByteBuffer(true);
            buffer.sksf(source);
            // Skips the same 4-byte prefix that SerializeInto leaves empty.
            buffer.sksg(4);
            short version = buffer.sksr();
            if (version != 0)
            {
                ApplyDefaults(slot);
                return 0;
            }
            short saveable = buffer.sksr();
            if (saveable < 0)
            {
                ApplyDefaults(slot);
                return 0;
            }
            string tag = buffer.sksx();
            if (tag != "EASELGen1")
            {
                ApplyDefaults(slot);
                return 0;
            }
            string code = buffer.sksx();
            // State saved under a different preset is not applied; the slot gets defaults instead.
            if (code != preset.Code)
            {
                ApplyDefaults(slot);
                return 0;
            }
            string comment = buffer.sksx();
            if (comment != preset.Comment)
            {
                ApplyDefaults(slot);
                return 0;
            }
            SelectionState selection = new SelectionState();
            if (selection.Read(buffer) != 0)
            {
                ApplyDefaults(slot);
                return 0;
            }
            string message;
            // Each failed check ends in ApplyDefaults, so the method always returns 0 and the slot
            // always ends up in a usable state.
            if (!slot.Calculator.Cabinets.ycoq(preset, selection, out message))
            {
                ApplyDefaults(slot);
                return 0;
            }
            slot.Calculator.Cabinets.ycor(preset);
            slot.Calculator.Reset();
            return 0;
        }
        private int ApplyDefaults(SpeakerSlot slot)
        {
            slot.Calculator.Cabinets.ycoq(preset);
            slot.Calculator.Cabinets.ycor(preset);
            slot.Calculator.Reset();
            return 0;
        }
        public int ShowMessage(SpeakerSlot slot)
        {
            MessageBox.Show("Dialog");
            slot.Calculator.Cabinets.ycor(preset);
            return 0;
        }
        public int AddSlot()
        {
            if (slots.Count == MaxSlots)
                return -1;
            // Picks the lowest unused slot index from 1 upward.
            int index = 1;
            for (; index <= MaxSlots; index++)
            {
                if (slots.IndexOfSlot(index) == -1)
                    break;
            }
            SpeakerSlot slot = new SpeakerSlot();
            slot.Index = index;
            slots.Add(slot);
            ApplyDefaults(slot);
            slot.Calculator.Reset();
            return index;
        }
        public int SelectSlot(int index)
        {
            if (index > MaxSlots)
                return -1;
            int position = slots.IndexOfSlot(index);
            if (position == -1)
                return -1;
            activeSlot = slots[position];
            return 0;
        }
        public int RemoveSlot()
        {
            if (activeSlot == null)
                return -1;
            // Looks the slot up again by index, so -1 is returned if the active slot is no longer
            // in the list.
            int position = slots.IndexOfSlot(activeSlot.Index);
            if (position == -1)
                return -1;
            slots.RemoveAt(position);
            activeSlot = null;
            return 0;
        }
    }
}
