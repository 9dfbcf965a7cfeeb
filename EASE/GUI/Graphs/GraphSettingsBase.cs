/*
 * Gathers a graph's settings: an X, a Y and a second Y axis, a list of curve properties and a flag
 * for showing only centers when smoothed. It deep-copies them or writes and reads them as one
 * versioned binary segment. SaveToTarget writes version and reserved words, then each axis's own
 * segment, a curve count, each curve's segment and the flag. LoadFromSource reads them back in
 * that order, and on any failure after the size check it jumps to this segment's end and returns
 * -1. Curves and the flag are protected, so outside code reaches only the axes.
 */
using System.Collections.Generic;
using ALSAZO.Base.MemoryStream;

namespace EASE.GUI.Graphs
{
public class GraphSettingsBase
{
    /// <summary>
    /// Each axis starts as its own instance because LoadFromSource fills these objects in place
    /// rather than creating new ones.
    /// </summary>
    AxisSettings m_cAxisX = new AxisSettings(  );
    AxisSettings m_cAxisY = new AxisSettings(  );
    AxisSettings m_cAxisY2 = new AxisSettings(  );

    List<CurveProperties> m_cCurves = new List<CurveProperties>(  );
    bool m_bShowOnlyCentersWhenSmoothed = false;

    public GraphSettingsBase(  )
    {
    }

    /// <summary>
    /// The given axis objects are stored as they are, not copied, so the caller and this object
    /// share them; with two axes, AxisY2 keeps its fresh default.
    /// </summary>
    public GraphSettingsBase( AxisSettings cAxisX, AxisSettings cAxisY )
    {
        m_cAxisX = cAxisX;
        m_cAxisY = cAxisY;
    }

    public GraphSettingsBase( AxisSettings cAxisX, AxisSettings cAxisY, AxisSettings cAxisY2 )
    {
        m_cAxisX = cAxisX;
        m_cAxisY = cAxisY;
        m_cAxisY2 = cAxisY2;
    }

    # region Data cloning methods

    /// <summary>
    /// Axes and curves get new copies; the target's curve list object is kept and refilled, not
    /// replaced.
    /// </summary>
    public void CopyDeepTo( GraphSettingsBase cGraphSettingsBase )
    {
        cGraphSettingsBase.AxisX = this.m_cAxisX.CopyDeep(  );
        cGraphSettingsBase.AxisY = this.m_cAxisY.CopyDeep(  );
        cGraphSettingsBase.AxisY2 = this.m_cAxisY2.CopyDeep(  );

        // Clearing first keeps the target's earlier curves from staying in front of the copied
        // ones.
        cGraphSettingsBase.Curves.Clear(  );

        for ( int i = 0; i < this.m_cCurves.Count; i++ )
        {
            cGraphSettingsBase.Curves.Add( m_cCurves [i].CopyDeep(  ) );
        }

        cGraphSettingsBase.ShowOnlyCentersWhenSmoothed = this.m_bShowOnlyCentersWhenSmoothed;
    }

    /// <summary>
    /// The three default axes made by the constructor are replaced right away by CopyDeepTo.
    /// </summary>
    public GraphSettingsBase CopyDeep(  )
    {
        GraphSettingsBase cGraphSettingsBase = new GraphSettingsBase(  );
        CopyDeepTo( cGraphSettingsBase );
        return cGraphSettingsBase;
    }
    #endregion Data cloning methods

    #region Access methods

    public AxisSettings AxisX
    {
        get { return this.m_cAxisX; }
        set { this.m_cAxisX = value; }
    }

    public AxisSettings AxisY
    {
        get { return this.m_cAxisY; }
        set { this.m_cAxisY = value; }
    }

    public AxisSettings AxisY2
    {
        get { return this.m_cAxisY2; }
        set { this.m_cAxisY2 = value; }
    }

    protected List<CurveProperties> Curves
    {
        get { return this.m_cCurves; }
        set { this.m_cCurves = value; }
    }

    protected bool ShowOnlyCentersWhenSmoothed
    {
        get { return this.m_bShowOnlyCentersWhenSmoothed; }
        set { this.m_bShowOnlyCentersWhenSmoothed = value; }
    }

    #endregion Access methods

    #region Loading and saving methods

    // Returns zero on success, non-zero on failure
    // Data segment has has zero version, therefore member "m_wVersion" is not included.
    // "m_dwDataSize" is stored before actual data, so it can jump to a predefined end position
    public int LoadFromSource( ILoadSource cSource )
    {
        // Same header handling as CurveProperties.LoadFromSource: the size counts from this
        // address and the end is where every failure path jumps.
        long dwPosBeforeLoad = cSource.GetAddr(  );

        int dwDataSize = cSource.GetInt32(  );
        long dwDataEndPos = dwPosBeforeLoad + dwDataSize;

        if ( dwDataSize <= 0 )
            return -1;

        short wVersion = cSource.GetInt16(  );
        if ( wVersion < 0 || wVersion > 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1; // Invalid data
        }

        short wInternalReserved500 = cSource.GetInt16(  );
        if ( wInternalReserved500 < 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1; // RESERVED should be non negative
        }

        // Axes load in X, Y, Y2 order to match SaveToTarget; if Y fails, X has already been
        // overwritten.
        if ( this.m_cAxisX.LoadFromSource( cSource ) != 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1;
        }

        if ( this.m_cAxisY.LoadFromSource( cSource ) != 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1;
        }

        if ( this.m_cAxisY2.LoadFromSource( cSource ) != 0 )
        {
            cSource.SetAddr( dwDataEndPos );
            return -1;
        }

        // A count of zero or less leaves the loop unrun and the curve list empty.
        int dwCurveCount = cSource.GetInt32(  );

        // On a failed curve the list keeps only the curves loaded before it.
        this.m_cCurves.Clear(  );
        for ( int i = 0; i < dwCurveCount; i++ )
        {
            CurveProperties cCurveProperties = new CurveProperties(  );
            if ( cCurveProperties.LoadFromSource( cSource ) != 0 )
            {
                cSource.SetAddr( dwDataEndPos );
                return -1;
            }

            this.m_cCurves.Add( cCurveProperties );
        }

        int iFlags = cSource.GetInt32(  );
        // Only bit 0 is tested, matching the 1 or 0 written by SaveToTarget.
        m_bShowOnlyCentersWhenSmoothed = ( iFlags & ( 0x00000001 ) ) != 0;

        // Skips trailing bytes so the caller continues at the next segment.
        cSource.SetAddr( dwDataEndPos );

        return 0;
    }

    public void SaveToTarget( ISaveTarget cTarget )
    {
        SaveSegment32 cSegment = new SaveSegment32( cTarget );
        cSegment.Open(  );
            short wVersion = (0);
            cTarget.PutInt16( wVersion );
            short wInternalReserved500 = (0);
            cTarget.PutInt16( wInternalReserved500 );

            this.m_cAxisX.SaveToTarget( cTarget );
            this.m_cAxisY.SaveToTarget( cTarget );
            this.m_cAxisY2.SaveToTarget( cTarget );

            // The count must come before the curves because LoadFromSource needs it to know how
            // many curve segments follow.
            cTarget.PutInt32( this.m_cCurves.Count );
            for ( int i = 0; i < this.m_cCurves.Count; i++ ) m_cCurves[i].SaveToTarget( cTarget );
            cTarget.PutInt32( m_bShowOnlyCentersWhenSmoothed ? 1 : 0 );

        cSegment.Close(  );
    }

    #endregion Loading and saving methods
}
}
