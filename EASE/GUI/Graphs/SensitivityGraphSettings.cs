using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using ALSAZO.Base;

namespace EASE.GUI.Graphs
{
   /// <summary>
   /// Contains all the information required to render the sensitivity graph
   /// </summary>
   public class SensitivityGraphSettings : GraphSettingsBase
   {
      /// <summary>
      /// Defaults on; the loader also sets it true before reading, so streams with minor version 0
      /// load it as true.
      /// </summary>
      private bool               bShowLogLogAverage   = true;

      /// <summary>
      /// The class constructor. This constructor does not initialize the axes!
      /// </summary>
      public SensitivityGraphSettings()
      {
         Curves.Add( new CurveProperties( Color.DarkRed ) );
         // Slot 1 is the average line; the extra flags mark it apart from the data curve in slot
         // 0.
         Curves.Add( new CurveProperties( Color.Black, false, true ) );
      }

      /// <summary>
      /// The class constructor. Sets the axes.
      /// </summary>
      /// <param name="cAxisX">The x axis</param>
      /// <param name="cAxisY">The y axis</param>
      public SensitivityGraphSettings( AxisSettings cAxisX, AxisSettings cAxisY ) : 
         base( cAxisX, cAxisY )
      {
         Curves.Add( new CurveProperties( Color.DarkRed ) );
         Curves.Add( new CurveProperties( Color.Black, false, true ) );
      }

      /// <summary>
      /// Copys all properties to a new layout settings.
      /// </summary>
      /// <param name="cSensitivityGraphSettings">The SensitivityGraphSettings to copy to</param>
      public void CopyDeepTo( SensitivityGraphSettings cSensitivityGraphSettings )
      {
         base.CopyDeepTo( cSensitivityGraphSettings );
         cSensitivityGraphSettings.ShowLogLogAverage = bShowLogLogAverage;
      }

      /// <summary>
      ///  Copys all properties to a new layout settings.
      /// </summary>
      /// <returns>The new layout settings</returns>
      public SensitivityGraphSettings CopyDeep()
      {
         // The constructor's two default curves are replaced when the base copy refills the curve
         // list.
         SensitivityGraphSettings cSensitivityGraphSettings = new SensitivityGraphSettings();
         CopyDeepTo( cSensitivityGraphSettings );
         return cSensitivityGraphSettings;
      }

      /// <summary>
      /// The data curve
      /// </summary>
      public CurveProperties Curve
      {
         get { return Curves[ 0 ]; }
         set { Curves[ 0 ] = value; }
      }

      /// <summary>
      /// The average line
      /// </summary>
      public CurveProperties AverageLine
      {
         get { return Curves[ 1 ]; }
         set { Curves[ 1 ] = value; }
      }

      private List<CurveProperties> CurveList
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
      /// Indicates wether a log-log average is to be displayed
      /// </summary>
      public bool ShowLogLogAverage
      {
         get { return bShowLogLogAverage; }
         set { bShowLogLogAverage = value; }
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
         int iSize = cSource.GetInt32();

         // Evaluate segment size
         if ( iSize > 0 )
         {
            // Evaluate version
            Int16 iVersion1 = cSource.GetInt16();
            // The minor version is read only when the major is 0; otherwise the method fails and
            // seeks to the segment end.
            Int16 iVersion2 = ( iVersion1 == 0 ) ? cSource.GetInt16() : (Int16)0;
            if ( ( iVersion1 == 0 ) && ( iVersion2 >= 0 ) )
            {
               // Load base
               if ( base.LoadFromSource( cSource ) == 0 )
               {
                  // Default
                  bShowLogLogAverage = true;

                  // Load version 1
                  if ( iVersion2 >= 1 )
                  {
                     // Read settings
                     Int16   iFlags =  cSource.GetInt16();

                     // Bit 0 carries ShowLogLogAverage; other bits are ignored, so later flags can
                     // be added without breaking this reader.
                     bShowLogLogAverage= ( iFlags & 0x0001 ) != 0;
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
         cSegment.Open();

         // Write version identifier
         Int16 iVersion1 = 0;
         cTarget.PutInt16( iVersion1 );
         // Minor version 1 signals the trailing flags word; readers treat minor 0 as having no
         // flags.
         Int16 iVersion2 = 1;
         cTarget.PutInt16( iVersion2 );

         // Write base
         base.SaveToTarget( cTarget );

         // Build flags
         Int16   iFlags = 0;

         if ( bShowLogLogAverage )
         {
            // Only bit 0 is used; e.g. true writes flags value 1, false writes 0.
            iFlags |= 0x0001;
         }

         // Write flags
         cTarget.PutInt16( iFlags );

         // Close segment
         cSegment.Close();
      }
   }
}
