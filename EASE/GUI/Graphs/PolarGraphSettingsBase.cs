using System.Collections.Generic;
using System.Windows.Forms;
using System;

namespace EASE.GUI.Graphs
{
   /// <summary>
   /// Base class for all polar graph settings objects
   /// </summary>
   public class PolarGraphSettingsBase
   {
      private AxisSettings       cRadialAxis             = new AxisSettings();
      private List<CurveProperties> cCurves                 = new List<CurveProperties>();

      /// <summary>
      /// The class constructor. This constructor does not initialize the axes!
      /// </summary>
      public PolarGraphSettingsBase()
      {
      }

      /// <summary>
      /// The class constructor. Sets the axis
      /// </summary>
      /// <param name="cAxis">The radial axis</param>
      public PolarGraphSettingsBase( AxisSettings cAxis )
      {
         // The caller's axis object is kept, not copied, so later edits to it show here too.
         this.cRadialAxis = cAxis;
      }

      /// <summary>
      /// Copys all properties to a new settings object.
      /// </summary>
      /// <param name="cGraphSettingsBase">The PolarGraphSettingsBase to copy to</param>
      public void CopyDeepTo( PolarGraphSettingsBase cGraphSettingsBase )
      {
         // RadialAxis and each curve are deep copied, so the target shares no mutable objects with
         // this instance.
         cGraphSettingsBase.RadialAxis                 = RadialAxis.CopyDeep();
        // Clearing first stops the target's default curves from staying in front of the copied
        // ones.
        cGraphSettingsBase.Curves.Clear();
        for( int i = 0; i < cCurves.Count; i++ )
        {
         cGraphSettingsBase.Curves.Add( cCurves[i].CopyDeep() );
        }
      }
      /// <summary>
      ///  Copys all properties to a new settings object.
      /// </summary>
      /// <returns>The new settings</returns>
      public PolarGraphSettingsBase CopyDeep()
      {
         PolarGraphSettingsBase cPolarGraphSettingsBase = new PolarGraphSettingsBase();
         CopyDeepTo( cPolarGraphSettingsBase );
         return cPolarGraphSettingsBase;
      }

      /// <summary>
      /// Radial axis settings
      /// </summary>
      public AxisSettings RadialAxis
      {
         get { return cRadialAxis; }
         set { cRadialAxis = value; }
      }

      /// <summary>
      /// Data series
      /// </summary>
      protected List<CurveProperties> Curves
      {
         get { return cCurves; }
         set { cCurves = value; }
      }

      /// <summary>
      /// Loads the settings from a memory stream
      /// </summary>
      /// <param name="cSource">The memory stream</param>
      /// <returns>0 on success</returns>
      public int LoadFromSource( ALSAZO.Base.MemoryStream.ILoadSource cSource )
      {
         // Open segment
         long lSegmentBegin = cSource.GetAddr();
         // Size of the whole segment, used to jump past it on success and on every failure after a
         // positive size.
         int iSize = cSource.GetInt32();

         // Evaluate segment size
         if ( iSize > 0 )
         {
            // Evaluate version
            if ( ( cSource.GetInt16() == 0 ) && ( cSource.GetInt16() >= 0 ) )
            {
               // Load base
               if ( cRadialAxis.LoadFromSource( cSource ) == 0 )
               {
                  // Read number of curves
                  int iNumberOfCurves = cSource.GetInt32();

                  // Clear all curves
                  cCurves.Clear();

                  // Read curves
                  for ( int iCurve = 0; iCurve < iNumberOfCurves; iCurve++ )
                  {
                     // Create curve
                     CurveProperties cCurve = new CurveProperties();

                     // Load curve
                     if ( cCurve.LoadFromSource( cSource ) == 0 )
                     {
                        // On a failed curve the list keeps only the curves read so far, because it
                        // was cleared before the loop.
                        cCurves.Add( cCurve );
                     }
                     else
                     {
                        // Reset the file position
                        cSource.SetAddr( lSegmentBegin + iSize );

                        // Propagate error
                        return -1;
                     }
                  }
               }
               else
               {
                  // Reset the file position
                  cSource.SetAddr( lSegmentBegin + iSize );

                  // Propagate error
                  return -1;
               }
            }
            else
            {
               // Reset the file position
               cSource.SetAddr( lSegmentBegin + iSize );

               // Propagate error
               return -1;
            }
         }
         else
         {
            // Invalid segment
            return -1;
         }

         // Reset the file position
         cSource.SetAddr( lSegmentBegin + iSize );

         // Success
         return 0;
      }

      /// <summary>
      /// Saves the settings to a memory stream
      /// </summary>
      /// <param name="cTarget">The memory stream</param>
      public void SaveToTarget( ALSAZO.Base.MemoryStream.ISaveTarget cTarget )
      {
         // Open segment
         ALSAZO.Base.MemoryStream.SaveSegment32 cSegment = new ALSAZO.Base.MemoryStream.SaveSegment32( cTarget );
         // Layout: size, major 0, minor 0, radial axis, curve count, curves; LoadFromSource must
         // read in this order.
         cSegment.Open();

         // Write version identifier
         Int16 iVersion1 = 0;
         cTarget.PutInt16( iVersion1 );
         Int16 iVersion2 = 0;
         cTarget.PutInt16( iVersion2 );

         // Write base
         cRadialAxis.SaveToTarget( cTarget );

         // Write number of curves
         cTarget.PutInt32( cCurves.Count );

         // Write curves
         for ( int iCurve = 0; iCurve < cCurves.Count; iCurve++ )
         {
            // Each curve writes its own segment, so the count written above must match the number
            // of entries here.
            cCurves[iCurve].SaveToTarget( cTarget );
         }

         // Close segment
         cSegment.Close();
      }
   }
}
