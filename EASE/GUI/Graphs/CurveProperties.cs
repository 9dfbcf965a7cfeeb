/*
 * Holds the display options of one graph curve, a color plus visible, stepped and dashed flags,
 * and can copy them or write and read them as a binary segment. SaveToTarget writes, inside a
 * SaveSegment32, a version 0, a reserved 0, the color's ARGB value and three 32-bit flag words.
 * LoadFromSource reads the same fields in the same order, so the two methods must change together.
 * Once the size is accepted, loading always ends at the segment end given by the size read first,
 * whether it succeeds or fails.
 */
using ALSAZO.Base.MemoryStream;
using ALSAZO.Drawing;

namespace EASE.GUI.Graphs
{
public class CurveProperties
{
    /// <summary>
    /// Starts true, so even the parameterless constructor gives a visible curve.
    /// </summary>
    bool m_bVisible = true;

    bool m_bStepped;
    bool m_bDashed;

    ColorD m_cColorD;

    /// <summary>
    /// Leaves m_cColorD unassigned; CopyDeep and GraphSettingsBase loading use it only as an empty
    /// target whose fields are set straight after.
    /// </summary>
    public CurveProperties(  )
    {
    }

    public CurveProperties( System.Drawing.Color cColor )
    {
        this.m_cColorD = new ColorD( cColor );
        this.m_bVisible = true;
        this.m_bStepped = false;
        this.m_bDashed = false;
    }

    public CurveProperties( System.Drawing.Color cColor, bool bStepped)
    {
        this.m_cColorD = new ColorD( cColor );
        this.m_bVisible = true;
        this.m_bStepped = bStepped;
        this.m_bDashed = false;
    }

    public CurveProperties( System.Drawing.Color cColor, bool bStepped, bool bDashed )
    {
        this.m_cColorD = new ColorD( cColor );
        this.m_bVisible = true;
        this.m_bStepped = bStepped;
        this.m_bDashed = bDashed;
    }

    #region Data cloning methods

    public void CopyDeepTo( CurveProperties cCurveProperties )
    {
        cCurveProperties.ColorD = this.m_cColorD;
        cCurveProperties.Visible = this.m_bVisible;
        cCurveProperties.Stepped = this.m_bStepped;
        cCurveProperties.Dashed = this.m_bDashed;
    }

    public CurveProperties CopyDeep(  )
    {
        CurveProperties cCurveProperties = new CurveProperties(  );
        CopyDeepTo( cCurveProperties );
        return cCurveProperties;
    }

    #endregion Data cloning methods

    #region Member access methods

    public ColorD ColorD
    {
        get { return this.m_cColorD; }
        set { this.m_cColorD = value; }
    }

    /// <summary>
    /// Keeps no value of its own but reads and writes the Color inside m_cColorD.
    /// </summary>
    public System.Drawing.Color Color
    {
        get { return this.m_cColorD.Color; }
        set { this.m_cColorD.Color = value; }
    }

    public bool Visible
    {
        get { return this.m_bVisible; }
        set { this.m_bVisible = value; }
    }

    public bool Stepped
    {
        get { return this.m_bStepped; }
        set { this.m_bStepped = value; }
    }

    public bool Dashed
    {
        get { return this.m_bDashed; }
        set { this.m_bDashed = value; }
    }

    #endregion Member access methods

    #region Loading and saving methods

    // Returns zero on success, non-zero on failure
    // Data segment has has zero version, therefore member "m_wVersion" is not included.
    // "m_dwDataSize" is stored before actual data, so it can jump to a predefined end position
    public int LoadFromSource( ILoadSource cSource )
    {
        // The address is taken before the size is read, so the size counts from the start of the
        // segment; a segment at address 100 with size 24 ends at 124.
        long dwPosBeforeLoad = cSource.GetAddr(  );

        int dwDataSize = cSource.GetInt32(  );
        long dwDataEndPos = dwPosBeforeLoad + dwDataSize;

        // A zero or negative size gives no usable end, so it returns without jumping and the
        // address stays just past the size field.
        if ( dwDataSize <= 0 )
            return -1;

        short wVersion = cSource.GetInt16(  );
        if ( wVersion < 0 || wVersion > 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1; // Invalid data
        }

        // Only the sign is checked; a positive reserved value is accepted and ignored.
        short wInternalReserved500 = cSource.GetInt16(  );
        if ( wInternalReserved500 < 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1; // RESERVED should be non negative
        }

        int iColorArgb = cSource.GetInt32(  );
        this.m_cColorD = new ColorD( iColorArgb );

        int iFlags = cSource.GetInt32(  );
        // Only bit 0 of each flag word counts: 3 reads as true, 2 as false.
        this.m_bVisible = ( iFlags & ( 0x00000001 ) ) != 0;

        int iFlags2 = cSource.GetInt32(  );
        this.m_bStepped = ( iFlags2 & ( 0x00000001 ) ) != 0;

        int iFlags3 = cSource.GetInt32(  );
        this.m_bDashed = ( iFlags3 & ( 0x00000001 ) ) != 0;

        // Skips any bytes after the fields read here, so a segment with extra trailing data still
        // loads and the next read starts at the following segment.
        cSource.SetAddr( dwDataEndPos ); // Jump to definite end of segment

        return 0;
    }

    public void SaveToTarget( ISaveTarget cTarget )
    {
        // Open and Close enclose everything written between them, which is the segment
        // LoadFromSource reads back.
        SaveSegment32 cSegment = new SaveSegment32( cTarget );
        cSegment.Open();

        short wVersion = (0);
        cTarget.PutInt16( wVersion );

        short wInternalReserved500 = (0);
        cTarget.PutInt16( wInternalReserved500 );

        cTarget.PutInt32( this.m_cColorD.ARGBValue );

        // Writing 1 or 0 sets only bit 0, the one bit LoadFromSource tests.
        cTarget.PutInt32( this.m_bVisible ? 1 : 0 );

        cTarget.PutInt32( this.m_bStepped ? 1 : 0 );

        cTarget.PutInt32( this.m_bDashed ? 1 : 0 );

        cSegment.Close(  );
    }

    #endregion Loading and saving methods
}
}
