using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using ALSAZO.Base;

namespace EASE.GUI.Graphs
{
   /// <summary>
   /// Contains all the information required to render the horizontal/vertical polar plot
   /// </summary>
   public class HorVerPolarGraphSettings : PolarGraphSettingsBase
   {
      /// <summary>
      /// Stored as given; a negative value selects auto-range instead of a fixed normalization.
      /// </summary>
      private double        dDataNormalization;

      /// <summary>
      /// The class constructor. This constructor does not initialize the axes!
      /// </summary>
      public HorVerPolarGraphSettings()
      {
         // The parameterless path still fills the two curve slots, so CurveHor and CurveVer are
         // valid even before axes are set.
         Init( 1.0 );
      }

      /// <summary>
      /// The class constructor. Takes the radial axes as parameter.
      /// </summary>
      /// <param name="cAxis">The radial axis</param>
      /// <param name="dDataNormalization">Required to normalize the data to the maximum diagram beam width. If negative, auto-range is used</param>
      public HorVerPolarGraphSettings( AxisSettings cAxis, double dDataNormalization ) : 
         base( cAxis )
      {
         Init( dDataNormalization );
      }

      /// <summary>
      /// Initializes the data normalization and the curve properties
      /// </summary>
      /// <param name="dDataNormalization">Required to normalize the data to the maximum diagram beam width. If negative, auto-range is used</param>
      private void Init( double dDataNormalization )
      {
         this.dDataNormalization = dDataNormalization;
         // Slot order matters: index 0 is read as the horizontal curve and index 1 as the vertical
         // one.
         Curves.Add( new CurveProperties( Color.Red ) );
         Curves.Add( new CurveProperties( Color.Blue ) );
      }

      /// <summary>
      /// Copys all properties to a new layout settings.
      /// </summary>
      /// <param name="cHorVerPolarGraphSettings">The HorVerPolarGraphSettings to copy to</param>
      public void CopyDeepTo( HorVerPolarGraphSettings cHorVerPolarGraphSettings )
      {
         // The base copy clears the target's curves and refills them from this object, replacing
         // the two defaults Init added.
         base.CopyDeepTo( cHorVerPolarGraphSettings );
         cHorVerPolarGraphSettings.NormalizationRange = dDataNormalization;
      }

      /// <summary>
      ///  Copys all properties to a new layout settings.
      /// </summary>
      /// <returns>The new layout settings</returns>
      public HorVerPolarGraphSettings CopyDeep()
      {
         // The parameterless constructor already adds two default curves; CopyDeepTo overwrites
         // them, so the copy ends up with exactly this object's curves.
         HorVerPolarGraphSettings cHorVerPolarGraphSettings = new HorVerPolarGraphSettings();
         CopyDeepTo( cHorVerPolarGraphSettings );
         return cHorVerPolarGraphSettings;
      }

      /// <summary>
      /// The horizontal data curve
      /// </summary>
      public CurveProperties CurveHor
      {
         // Assumes at least one curve; a loaded stream holding zero curves makes this throw.
         get { return Curves[ 0 ]; }
         set { Curves[ 0 ] = value; }
      }

      /// <summary>
      /// The vertical data curve
      /// </summary>
      public CurveProperties CurveVer
      {
         // Assumes at least two curves; a loaded stream with fewer makes this throw.
         get { return Curves[ 1 ]; }
         set { Curves[ 1 ] = value; }
      }

      private List<CurveProperties> Curve
      {
         get { return Curves; }
         set { Curves = value; }
      }

      /// <summary>
      /// Required to normalize the data to the maximum diagram beam width. If negative, auto-range is used.
      /// </summary>
      public double NormalizationRange
      {
         get { return dDataNormalization; }
         set { dDataNormalization = value; }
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
         // Segment length written by SaveSegment32; every exit after a positive size seeks to
         // lSegmentBegin + iSize so trailing data from newer versions is skipped.
         int iSize = cSource.GetInt32();

         // Evaluate segment size
         if ( iSize > 0 )
         {
            // Evaluate version
            if ( ( cSource.GetInt16() == 0 ) && ( cSource.GetInt16() >= 0 ) )
            {
               // Load base
               if ( base.LoadFromSource( cSource ) == 0 )
               {
                  // Read data normalization
                  dDataNormalization = cSource.GetDouble();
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
         // Open reserves the size field that Close fills in, so everything written between them
         // counts towards the segment length.
         cSegment.Open();

         // Write version identifier
         Int16 iVersion1 = 0;
         cTarget.PutInt16( iVersion1 );
         Int16 iVersion2 = 0;
         // The loader accepts major 0 with any non-negative minor; raising the minor keeps older
         // readers able to skip appended fields.
         cTarget.PutInt16( iVersion2 );

         // Write base
         base.SaveToTarget( cTarget );

         // Write data normalization
         cTarget.PutDouble( dDataNormalization );

         // Close segment
         cSegment.Close();
      }
   }
}
