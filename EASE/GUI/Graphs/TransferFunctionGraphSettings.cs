using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using ALSAZO.Base;

namespace EASE.GUI.Graphs
{
   /// <summary>
   /// Contains all the information required to render the transfer function graph
   /// </summary>
   public class TransferFunctionGraphSettings : GraphSettingsBase
   {
      /// <summary>
      /// The class constructor. This constructor does not initialize the axes!
      /// </summary>
      public TransferFunctionGraphSettings()
      {
         // Both curve slots are created in every constructor so CurveLevel and CurvePhase can be
         // indexed straight away.
         Init();
      }

      /// <summary>
      /// The class constructor. Sets the axes.
      /// </summary>
      /// <param name="cAxisX">The x axis</param>
      /// <param name="cAxisY">The y axis</param>
      public TransferFunctionGraphSettings( AxisSettings cAxisX, AxisSettings cAxisY ) : 
         base( cAxisX, cAxisY )
      {
         Init();
      }

      /// <summary>
      /// The class constructor. Sets the axes.
      /// </summary>
      /// <param name="cAxisX">The x axis</param>
      /// <param name="cAxisY">The y axis</param>
      /// <param name="cAxisY2">The second y axis</param>
      public TransferFunctionGraphSettings( AxisSettings cAxisX, AxisSettings cAxisY, AxisSettings cAxisY2 ) :
         base( cAxisX, cAxisY, cAxisY2 )
      {
         Init();
      }

      /// <summary>
      /// Initializes the curve properties
      /// </summary>
      private void Init()
      {
         // Index 0 is read as the level curve and index 1 as the phase curve, so the order must
         // not change.
         Curves.Add( new CurveProperties( Color.DarkRed ) );
         Curves.Add( new CurveProperties( Color.Blue ) );
      }

      /// <summary>
      /// Copys all properties to a new layout settings.
      /// </summary>
      /// <param name="cTransferFunctionGraphSettings">The TransferFunctionGraphSettings to copy to</param>
      public void CopyDeepTo( TransferFunctionGraphSettings cTransferFunctionGraphSettings )
      {
         // No fields of its own, so the base copy (axes and curves) is the full copy.
         base.CopyDeepTo( cTransferFunctionGraphSettings );
      }

      /// <summary>
      ///  Copys all properties to a new layout settings.
      /// </summary>
      /// <returns>The new layout settings</returns>
      public TransferFunctionGraphSettings CopyDeep()
      {
         TransferFunctionGraphSettings cTransferFunctionGraphSettings = new TransferFunctionGraphSettings();
         CopyDeepTo( cTransferFunctionGraphSettings );
         return cTransferFunctionGraphSettings;
      }

      /// <summary>
      /// The level curve
      /// </summary>
      public CurveProperties CurveLevel
      {
         // Assumes a curve at index 0; a stream holding no curves makes this throw.
         get { return Curves[ 0 ]; }
         set { Curves[ 0 ] = value; }
      }

      /// <summary>
      /// The phase curve
      /// </summary>
      public CurveProperties CurvePhase
      {
         // Assumes at least two curves; a stream with fewer makes this throw.
         get { return Curves[ 1 ]; }
         set { Curves[ 1 ] = value; }
      }

      private List<CurveProperties> Curve
      {
         get { return Curves; }
         set { Curves = value; }
      }

      /// <summary>
      /// Indicates wether the data is to be smoothed
      /// </summary>
      public new bool ShowOnlyCentersWhenSmoothed
      {
         get { return base.ShowOnlyCentersWhenSmoothed; }
         set { base.ShowOnlyCentersWhenSmoothed = value; }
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
         // Segment size; after the base loads, the seek to lSegmentBegin + iSize skips any
         // trailing fields from newer minor versions.
         int iSize = cSource.GetInt32();

         // Evaluate segment size
         if ( iSize > 0 )
         {
            // Evaluate version
            if ( ( cSource.GetInt16() == 0 ) && ( cSource.GetInt16() >= 0 ) )
            {
               // Load base
               if ( base.LoadFromSource( cSource ) != 0 )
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
         cSegment.Open();

         // Write version identifier
         Int16 iVersion1 = 0;
         cTarget.PutInt16( iVersion1 );
         Int16 iVersion2 = 0;
         // Minor 0 means only the base follows; new fields should be appended after it with a
         // higher minor.
         cTarget.PutInt16( iVersion2 );

         // Write base
         base.SaveToTarget( cTarget );

         // Close segment
         cSegment.Close();
      }
   }
}
