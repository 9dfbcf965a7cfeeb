/*
 * Three binary record types that each copy one fixed-layout structure to and from an IBinaryReader
 * or IBinaryWriter. Profile holds header fields, 21 segments each with a 72×3 table, and trailing
 * fields. GridSheet and MatrixSheet share one layout: a short header followed by a 37×72 grid. In
 * each class, ReadFrom and WriteTo visit the fields in the same order with matching reader and
 * writer calls, so a written record reads back field for field. Any change to one method's order,
 * counts or loop nesting must be made in the other too.
 */
using System;
using System.Linq;

using s3;

namespace GllFormat
{
    /// <summary>
    /// A record whose whole content sits in the public Data struct; the properties and helpers
    /// below read or write that struct directly.
    /// </summary>
    public class Profile : BinaryRecord, IDescribable
    {
        /// <summary>
        /// A field rather than a property, so statements like Data.Segments[i].Ratios = ... change
        /// this instance's struct in place instead of a copy.
        /// </summary>
        public ProfileData Data;
        /// <summary>
        /// Fills the reference-type members of Data so WriteTo can run on a new, unread instance
        /// without null arrays or strings.
        /// </summary>
        public Profile()
        {
            Data.Title = "";
            Data.Description = "";
            Data.Origin = new float[3];
            Data.Extent = new float[3];
            Data.Angles = new float[3];
            Data.Offsets = new float[3];
            Data.Note = "";
            // Twenty-one segments, the same count ReadFrom and WriteTo loop over.
            Data.Segments = new Segment[21];
            for (int i = 0; i < Data.Segments.Length; i++)
            {
                Data.Segments[i] = new Segment();
                Data.Segments[i].Ratios = new float[3];
                // Sixteen spaces, matching the width 16 that WriteTo passes to skso for Code.
                Data.Segments[i].Code = new string(' ', 16);
                // Sized [72, 3], the bounds the read and write loops index with k < 72 and j < 3.
                Data.Segments[i].Table = new Int16[72, 3];
                Data.Segments[i].Label = "";
            }
            // 242 spaces, matching the width WriteTo passes to skso for Footer.
            Data.Footer = new string(' ', 242);
        }
        /// <summary>
        /// Tests bit 0x80 of Flags, for example Flags = 0x82 makes this true and IsFlagged true as
        /// well.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return (Data.Flags & 0x80) != 0;
            }
        }
        public bool IsFlagged
        {
            get
            {
                return (Data.Flags & 0x02) != 0;
            }
        }
        /// <summary>
        /// Tests bit 0 of the segment's own Flags. indeksi must lie in 0..20, or the array index
        /// throws.
        /// </summary>
        public bool IsSegmentEnabled(int indeksi)
        {
            return (Data.Segments[indeksi].Flags & 1) != 0;
        }
        /// <summary>
        /// Widens the segment's float Value to double; the same index range applies as for
        /// IsSegmentEnabled.
        /// </summary>
        public double GetSegmentValue(int indeksi)
        {
            return (double)Data.Segments[indeksi].Value;
        }
        public string Title
        {
            get
            {
                return Data.Title;
            }
            set
            {
                Data.Title = value;
            }
        }
        public string Description
        {
            get
            {
                return Data.Description;
            }
            set
            {
                Data.Description = value;
            }
        }
        /// <summary>
        /// Replaces all of Data from the reader in fixed order. Strings use sksx, Int32 fields
        /// skst, Int16 fields sksr and floats sksv. Code and Footer are read with sksy at fixed
        /// widths 16 and 242. It always returns 0.
        /// </summary>
        public Int32 ReadFrom(IBinaryReader reader)
        {
            Data.Title = reader.sksx();
            Data.Description = reader.sksx();
            Data.Flags = reader.skst();
            Data.Version = reader.sksr();
            Data.Origin = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Data.Origin[i] = reader.sksv();
            }
            Data.Extent = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Data.Extent[i] = reader.sksv();
            }
            Data.Angles = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Data.Angles[i] = reader.sksv();
            }
            Data.Count = reader.skst();
            Data.Style = reader.sksr();
            Data.Mode = reader.sksr();
            Data.Offsets = new float[3];
            for (int i = 0; i < 3; i++)
            {
                Data.Offsets[i] = reader.sksv();
            }
            Data.Note = reader.sksx();
            Data.Index = reader.skst();
            Data.Group = reader.skst();
            // A new array of default structs, so Ratios and Table of each segment are allocated
            // inside the loop before they are filled.
            Data.Segments = new Segment[21];
            for (int indeksi = 0; indeksi < 21; indeksi++)
            {
                // Segments are array elements of a struct type, so these assignments change the
                // elements in place.
                Data.Segments[indeksi].Start = reader.sksv();
                Data.Segments[indeksi].Value = reader.sksv();
                Data.Segments[indeksi].Minimum = reader.sksv();
                Data.Segments[indeksi].Maximum = reader.sksv();
                Data.Segments[indeksi].Scale = reader.sksv();
                Data.Segments[indeksi].Bias = reader.sksv();
                Data.Segments[indeksi].Ratios = new float[3];
                for (int j = 0; j < 3; j++)
                {
                    Data.Segments[indeksi].Ratios[j] = reader.sksv();
                }
                Data.Segments[indeksi].Code = reader.sksy(16);
                Data.Segments[indeksi].Table = new Int16[72, 3];
                // The column index j is the outer loop and the row index k the inner one, so all
                // 72 values of column 0 come first, then column 1, then column 2. WriteTo must
                // keep the same nesting.
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 72; k++)
                    {
                        Data.Segments[indeksi].Table[k, j] = reader.sksr();
                    }
                }
                Data.Segments[indeksi].Flags = reader.skst();
                Data.Segments[indeksi].Kind = reader.skst();
                Data.Segments[indeksi].Label = reader.sksx();
            }
            Data.Total = reader.skst();
            Data.Reserved = reader.skst();
            Data.Mark = reader.skst();
            Data.Revision = reader.sksr();
            Data.Footer = reader.sksy(242);
            return 0;
        }
        /// <summary>
        /// Writes Data in exactly the order ReadFrom reads it, using sksn, sksj, sksi and sksl as
        /// counterparts of sksx, skst, sksr and sksv. The arrays must have the sizes the loops
        /// expect, as set by the constructor or ReadFrom, or indexing throws.
        /// </summary>
        public void WriteTo(IBinaryWriter writer)
        {
            writer.sksn(Data.Title);
            writer.sksn(Data.Description);
            writer.sksj(Data.Flags);
            writer.sksi(Data.Version);
            for (int i = 0; i < 3; i++)
            {
                writer.sksl(Data.Origin[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                writer.sksl(Data.Extent[i]);
            }
            for (int i = 0; i < 3; i++)
            {
                writer.sksl(Data.Angles[i]);
            }
            writer.sksj(Data.Count);
            writer.sksi(Data.Style);
            writer.sksi(Data.Mode);
            for (int i = 0; i < 3; i++)
            {
                writer.sksl(Data.Offsets[i]);
            }
            writer.sksn(Data.Note);
            writer.sksj(Data.Index);
            writer.sksj(Data.Group);
            for (int indeksi = 0; indeksi < 21; indeksi++)
            {
                writer.sksl(Data.Segments[indeksi].Start);
                writer.sksl(Data.Segments[indeksi].Value);
                writer.sksl(Data.Segments[indeksi].Minimum);
                writer.sksl(Data.Segments[indeksi].Maximum);
                writer.sksl(Data.Segments[indeksi].Scale);
                writer.sksl(Data.Segments[indeksi].Bias);
                for (int j = 0; j < 3; j++)
                {
                    writer.sksl(Data.Segments[indeksi].Ratios[j]);
                }
                // Written at the fixed width 16, the same width ReadFrom uses with sksy.
                writer.skso(Data.Segments[indeksi].Code, 16);
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 72; k++)
                    {
                        writer.sksi(Data.Segments[indeksi].Table[k, j]);
                    }
                }
                writer.sksj(Data.Segments[indeksi].Flags);
                writer.sksj(Data.Segments[indeksi].Kind);
                writer.sksn(Data.Segments[indeksi].Label);
            }
            writer.sksj(Data.Total);
            writer.sksj(Data.Reserved);
            writer.sksj(Data.Mark);
            writer.sksi(Data.Revision);
            // Fixed width 242 again matches the read, so the record's trailing bytes line up on a
            // round trip.
            writer.skso(Data.Footer, 242);
        }
        /// <summary>
        /// Per-segment data. Ratios has 3 entries and Table is [72, 3], sizes that the read and
        /// write loops rely on.
        /// </summary>
        public struct Segment
        {
            public Single Start;
            public Single Value;
            public Single Minimum;
            public Single Maximum;
            public Single Scale;
            public Single Bias;
            public Single[] Ratios;
            public String Code;
            public Int16[,] Table;
            public Int32 Flags;
            public Int32 Kind;
            public String Label;
        }

        /// <summary>
        /// The whole Profile record. Origin, Extent, Angles and Offsets each hold 3 floats, and
        /// Segments holds 21 entries.
        /// </summary>
        public struct ProfileData
        {
            public String Title;
            public String Description;
            public Int32 Flags;
            public Int16 Version;
            public Single[] Origin;
            public Single[] Extent;
            public Single[] Angles;
            public Int32 Count;
            public Int16 Style;
            public Int16 Mode;
            public Single[] Offsets;
            public String Note;
            public Int32 Index;
            public Int32 Group;
            public Segment[] Segments;
            public Int32 Total;
            public Int32 Reserved;
            public Int32 Mark;
            public Int16 Revision;
            public String Footer;
        }
    }
    /// <summary>
    /// A named header followed by a 37×72 grid of Int16 values.
    /// </summary>
    public class GridSheet : BinaryRecord, IDescribable
    {
        public GridData Data;
        /// <summary>
        /// Only Name and Cells need allocating; the numeric header fields default to zero.
        /// </summary>
        public GridSheet()
        {
            Data.Name = "";
            Data.Cells = new Int16[37, 72];
        }
        /// <summary>
        /// Reads Name, Id, Factor, Offset, Width, Height and Size, then the 37×72 grid, and always
        /// returns 0. Width and Height are stored but do not set the grid's size, which is fixed.
        /// </summary>
        public Int32 ReadFrom(IBinaryReader reader)
        {
            Data.Name = reader.sksx();
            Data.Id = reader.skst();
            Data.Factor = reader.sksv();
            Data.Offset = reader.sksv();
            Data.Width = reader.sksr();
            Data.Height = reader.sksr();
            Data.Size = reader.skst();
            Data.Cells = new Int16[37, 72];
            // The 72-wide index j is the outer loop, so each group of 37 values fills one column
            // of Cells. WriteTo repeats this nesting so the values land back in the same cells.
            for (int j = 0; j < 72; j++)
            {
                for (int i = 0; i < 37; i++)
                {
                    Data.Cells[i, j] = reader.sksr();
                }
            }
            return 0;
        }
        /// <summary>
        /// Writes the header in read order, then the grid in the same column-by-column order. Cells
        /// must be at least [37, 72].
        /// </summary>
        public void WriteTo(IBinaryWriter writer)
        {
            writer.sksn(Data.Name);
            writer.sksj(Data.Id);
            writer.sksl(Data.Factor);
            writer.sksl(Data.Offset);
            writer.sksi(Data.Width);
            writer.sksi(Data.Height);
            writer.sksj(Data.Size);
            for (int j = 0; j < 72; j++)
            {
                for (int i = 0; i < 37; i++)
                {
                    writer.sksi(Data.Cells[i, j]);
                }
            }
        }
        /// <summary>
        /// Cells is indexed [i, j] with i &lt; 37 and j &lt; 72.
        /// </summary>
        public struct GridData
        {
            public String Name;
            public Int32 Id;
            public Single Factor;
            public Single Offset;
            public Int16 Width;
            public Int16 Height;
            public Int32 Size;
            public Int16[,] Cells;
        }
    }
    /// <summary>
    /// Same field layout and read/write order as GridSheet, but a separate type with its own
    /// MatrixData struct.
    /// </summary>
    public class MatrixSheet : BinaryRecord, IDescribable
    {
        public MatrixData Data;
        public MatrixSheet()
        {
            Data.Name = "";
            Data.Cells = new Int16[37, 72];
        }
        /// <summary>
        /// Reads the same seven header fields as GridSheet, then the 37×72 grid with the 72-wide
        /// index outer, and always returns 0.
        /// </summary>
        public Int32 ReadFrom(IBinaryReader reader)
        {
            Data.Name = reader.sksx();
            Data.Id = reader.skst();
            Data.Factor = reader.sksv();
            Data.Offset = reader.sksv();
            Data.Width = reader.sksr();
            Data.Height = reader.sksr();
            Data.Size = reader.skst();
            Data.Cells = new Int16[37, 72];
            for (int j = 0; j < 72; j++)
            {
                for (int i = 0; i < 37; i++)
                {
                    Data.Cells[i, j] = reader.sksr();
                }
            }
            return 0;
        }
        public void WriteTo(IBinaryWriter writer)
        {
            writer.sksn(Data.Name);
            writer.sksj(Data.Id);
            writer.sksl(Data.Factor);
            writer.sksl(Data.Offset);
            writer.sksi(Data.Width);
            writer.sksi(Data.Height);
            writer.sksj(Data.Size);
            for (int j = 0; j < 72; j++)
            {
                for (int i = 0; i < 37; i++)
                {
                    writer.sksi(Data.Cells[i, j]);
                }
            }
        }
        /// <summary>
        /// Mirrors GridData field for field, with Cells indexed [i &lt; 37, j &lt; 72].
        /// </summary>
        public struct MatrixData
        {
            public String Name;
            public Int32 Id;
            public Single Factor;
            public Single Offset;
            public Int16 Width;
            public Int16 Height;
            public Int32 Size;
            public Int16[,] Cells;
        }
    }
}
