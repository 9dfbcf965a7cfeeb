/*
 * Holds the box arrangement of one system: an element list ordered bottom to top, a grid rotation,
 * a mode (line array, cluster or single loudspeaker), and either a library frame key, a library
 * cluster setup key or a user-defined cluster setup. The Switch methods reset this state for one
 * mode and rebuild the element list from the Database. Line arrays are filled box by box:
 * ArrayBuilder names the box types allowed on the current top, and a connector between the old top
 * and the new box supplies the splay angle. Cluster mode copies box types from a setup, and
 * loudspeaker mode holds one element. LoadFromSource and SaveToTarget read and write the same
 * versioned, size-prefixed segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALSAZO.Base;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Base.Interfaces;
using ALSAZO.Base.Generic;
using EASE.Base.Instance;

namespace EASE.Base.GLL
{
    //------------------------------------------------------------------------
    /// <summary>
    /// This class is to store a system configurtion of boxes - either as legacy frame or cluster setup
    /// Note: Frames are deprecated. WE keep it for compatibillity reasons.
    /// </summary>
    public class GenSystemConfig : IObjectLSC
    {
       //--------------------------------------------------------------------------------
        private ClusterSetup       mcClusterSetup         = null; // user defined cluster setup 
        /// <summary>
        /// Stored and serialized as given; SwitchToLineArrayAndFirstValidFrame resets it to 0.
        /// </summary>
        private double             mfGridAngle            = 0.0;  // rotation of system (mainly for the cluster setup in order to turn it like you want)
        /// <summary>
        /// The last element is the top of the stack; GetTopOfBoxTypeKey and the line-array building
        /// code rely on this order.
        /// </summary>
        private ElementBuffer      mcElements             = new ElementBuffer();  // since frames have been deprecated, this is the new way to store the elements in a physical context
        /// <summary>
        /// Chooses which Switch path is allowed and which mode code SaveToTarget writes; a fresh
        /// object starts in loudspeaker mode.
        /// </summary>
        private GenSystem.EType    meCfgType              = GenSystem.EType.Loudspeaker;
        /// <summary>
        /// An empty string means no frame; for an empty stack GetTopOfBoxTypeKey returns this key,
        /// so the frame acts as the base of the stack.
        /// </summary>
        private string             msInternalFrameKey     = ""; // this is the key of the used frame - only for LINEARRAY
        /// <summary>
        /// An empty key together with a non-null mcClusterSetup marks a user-defined setup (see
        /// IsClusterSetupUserDefined).
        /// </summary>
        private string             msInternalClusterKey   = ""; // this is the key of the used cluster setup - only for CLUSTER

        public GenSystemConfig() { }
        //-----------------------------------------------------------------------
        public void CopyDeepTo(GenSystemConfig cCopyTo)
        {
            // Elements and any cluster setup get their own copies through CopyDeep; the remaining
            // fields are values or strings.
            cCopyTo.mcElements   = this.mcElements.CopyDeep();
            cCopyTo.meCfgType    = this.meCfgType;
            cCopyTo.msInternalFrameKey = this.msInternalFrameKey;
            cCopyTo.msInternalClusterKey = this.msInternalClusterKey;
            if (mcClusterSetup != null) cCopyTo.mcClusterSetup = mcClusterSetup.CopyDeep();
            cCopyTo.mfGridAngle = mfGridAngle;
        }
        //-----------------------------------------------------------------------
        public GenSystemConfig CopyDeep()
        {
            // Builds an empty object and lets CopyDeepTo fill every field.
            GenSystemConfig cCopy = new GenSystemConfig();
            this.CopyDeepTo(cCopy);
            return cCopy;
        }
        // access to elements
        public ElementBuffer Elements { get { return mcElements; } }
        public double GridAngle { get { return mfGridAngle; } set { mfGridAngle = value; } }

        public string GetFrameKey()
        {
            return msInternalFrameKey;
        }
        //-----------------------------------------------------------------------
        public bool IsClusterSetupUserDefined //only valid typically in CLUSTER Mode
        {
            // True only when no library key is set and a setup object exists; the library overload
            // of SwitchConfigToCluster nulls the setup, and the user overload clears the key.
            get { return ( (msInternalClusterKey == "") && (mcClusterSetup != null) ); }
        }
        //.......................................................................
        public string GetInternalClusterSetupKey()//only valid typically in Cluster Mode
        {
            return msInternalClusterKey;
        }
        //-----------------------------------------------------------------------
        public ClusterSetup GetUserDefinedClusterSetup()//only valid typically in CLUSTER Mode
        {
            return mcClusterSetup;
        }
        //-----------------------------------------------------------------------
        public ClusterSetup GetClusterSetupRef( Database cpDatabase )//only valid typically in CLUSTER Mode
        {
            ClusterSetup cRef;
            // A user-defined setup is returned directly; otherwise the library setup is looked up
            // by the stored key.
            if ( IsClusterSetupUserDefined )
                cRef = mcClusterSetup;
            else
            {
                // The FindByKey result is used as an index without a check, so the key must exist
                // in the database.
                int iIndex = cpDatabase.ClusterSetups.FindByKey(msInternalClusterKey);
                cRef = cpDatabase.ClusterSetups[iIndex].Setup;
            }
            return cRef;
        }
        //-----------------------------------------------------------------------
        public void GetPrevNext( int iElem, out string sPrevious, out string sBoxKey )
        {
            // Element 0 has no element below it, so the frame key stands in as its predecessor,
            // the same fallback that GetTopOfBoxTypeKey uses. For example, iElem 2 yields the box
            // keys of elements 1 and 2.
            if ( iElem == 0 )
                sPrevious = GetFrameKey();
            else
                sPrevious = Elements[ iElem-1 ].GetBoxTypeKey();
            sBoxKey = Elements[iElem].GetBoxTypeKey();
        }
        //-----------------------------------------------------------------------
        public void AdaptNumberOfElements( Database genSystemDatabase , int desiredBoxCount )
        {
            // ValidateBoxCount adjusts the desired count against the current frame before anything
            // is added or removed.
            ArrayBuilder arrayBuilder = new ArrayBuilder( genSystemDatabase , this.GetFrameKey() );
            int nBoxes = arrayBuilder.ValidateBoxCount( desiredBoxCount );

            if (this.Elements.Count < nBoxes)
            {
                // add boxes
                int lastCount = nBoxes;
                // Each pass asks which box types can sit on the current top while the remaining
                // count is still filled. If none can, the top box is popped and the request grows
                // by one; for example, with 3 boxes and a target of 6, nAllowed is 3, then 4 after
                // a pop. With no boxes left and no options, it throws.
                while ( lastCount > this.Elements.Count )
                {
                    int nAllowed = lastCount - this.Elements.Count;
                    List<string> allowedBoxes = arrayBuilder.DetermineNextPossibleBoxTypes( this.GetTopOfBoxTypeKey() , nAllowed );
                    // are there any possible boxes 
                    if ( allowedBoxes.Count > 0 )
                    {
                        // increasing should be done with a specific angle => we use the angle of the last element, or the default pattern when the stack is empty
                        double[] angles = (this.Elements.Count > 0) ? new double[nAllowed] : DefaultAngleArray(nAllowed);
                        // The Count check only stops the copy when the stack is empty, leaving the
                        // default pattern untouched.
                        for (int n = 0; (n < nAllowed) && (this.Elements.Count > 0); n++)
                            angles[n] = this.Elements[this.Elements.Count - 1].SplayAngle * (180.0 / Math.PI);
                        // DefaultAdd places all missing boxes at once, so the loop ends with
                        // return after the first successful query.
                        DefaultAdd( genSystemDatabase , nAllowed , arrayBuilder , angles );
                        return;
                    }
                    else if ( this.Elements.Count > 0 )
                        this.Elements.RemoveAt( this.Elements.Count - 1 );
                    else
                        throw new ArgumentException();
                }
            }
            else if ( this.Elements.Count > nBoxes)
            {
                // remove boxes
                for( ; this.Elements.Count > nBoxes; )
                    this.Elements.RemoveAt( this.Elements.Count - 1 );
            }
        }
        //-----------------------------------------------------------------------
        public bool SwitchToFrame( Database genSystemDatabase , int indexOfFrame )
        {
            // Only line-array mode may switch frames; SwitchToLineArrayAndFirstValidFrame sets
            // that mode before calling here.
            switch(meCfgType)
            {
            case GenSystem.EType.LineArray:
                {
                    if ( (indexOfFrame<0) || (indexOfFrame>=genSystemDatabase.Frames.Count) )
                        throw new ArgumentException("Cannot switch to overall clusters / loudspeakers");

                    string frameKey = genSystemDatabase.Frames[indexOfFrame].Key;
                    ArrayBuilder arrayBuilder = new ArrayBuilder( genSystemDatabase , frameKey );
                    // A frame without valid limits yields false and leaves the state unchanged, so
                    // the caller can try the next frame.
                    if ( arrayBuilder.IsFrameWithValidLimits() == false )
                        return false;
                    // Flown frames start with 8 boxes and others with 4, before ValidateBoxCount
                    // adjusts the number.
                    int preferAmountOfBoxes = genSystemDatabase.Frames[indexOfFrame].TypeFlown ? 8 : 4;
                    int nBoxDesired = arrayBuilder.ValidateBoxCount( preferAmountOfBoxes );

                    // The key must be set before Clear and DefaultAdd: on the empty stack,
                    // GetTopOfBoxTypeKey falls back to it, so the first box is chosen and
                    // connected against this frame.
                    msInternalFrameKey = frameKey;

                    Elements.Clear();
                    DefaultAdd(genSystemDatabase, nBoxDesired, arrayBuilder, DefaultAngleArray(nBoxDesired));
                }
                return true;
            default:
                throw new Exception("SwitchToLineArrayAndFirstValidFrame should be called instead of directly calling SwitchToFrame");
            }
        }
        //-----------------------------------------------------------------------
        private static double[] DefaultAngleArray( int nRequestedAngles )
        {
            // copy matching pattern, entries beyond the pattern stay at 0
            double[] cPreferencePattern = new double[]{ 0 , 0 , 0 , 0 , 2 , 4 , 6 , 8 };
            // Angles are in degrees. Requests longer than the pattern are padded with 0, shorter
            // ones are cut: 10 gives 0,0,0,0,2,4,6,8,0,0 and 3 gives 0,0,0.
            double[] cFilledUpPattern = new double[nRequestedAngles];
            for (int n = 0; (n < cPreferencePattern.Length) && (n < nRequestedAngles); n++)
                cFilledUpPattern[n] = cPreferencePattern[n];
            return cFilledUpPattern;
        }
        //-----------------------------------------------------------------------
        private void DefaultAdd( Database genSystemDatabase , int desiredBoxCount , ArrayBuilder cArrayBuilder , double[] preferredAngle )
        {          
            // Each pass asks for box types that still fit the remaining count, so the choice can
            // change as the stack grows; preferredAngle needs at least desiredBoxCount entries.
            for (int nAdded = 0; nAdded < desiredBoxCount; )
            {
                // which need to be added
                int nAmountOfBoxesToBeAdded = desiredBoxCount - nAdded;
                string topBasetypeKey = this.GetTopOfBoxTypeKey();
                List<string> allowedBoxes = cArrayBuilder.DetermineNextPossibleBoxTypes( topBasetypeKey , nAmountOfBoxesToBeAdded);
                if (allowedBoxes.Count == 0)
                    throw new ArgumentException();

                // Repeating the current top type is preferred, so that box can be deep-copied;
                // otherwise the first allowed type is taken.
                string newBaseTypeKey = allowedBoxes.Contains( topBasetypeKey ) ? topBasetypeKey : allowedBoxes[0];
                // Degrees are converted to radians here, e.g. 4 becomes about 0.0698.
                ModifyExistingElementsOrCreateNewOne( genSystemDatabase , newBaseTypeKey , preferredAngle[nAdded] * (Math.PI / 180.0));
                nAdded++;
            }
        }
        private void ModifyExistingElementsOrCreateNewOne( Database genSystemDatabase , string basetypeKey , double preferredAngle )
        {
            // Read before the add, so the connector lookup below pairs the previous top (or the
            // frame on an empty stack) with the new box.
            string topBasetypeKey = this.GetTopOfBoxTypeKey();
            if ( basetypeKey == topBasetypeKey )
            {// existing element can be copied
                // A box of the same type copies the top element, including whatever input settings
                // it carries, rather than starting from defaults.
                Element cElem = this.Elements[this.Elements.Count-1].CopyDeep();
                this.Elements.Add(cElem);
            }
            else // new one has to be checked for default input config
            {
                int iBasetype = genSystemDatabase.BoxTypes.FindByKey(basetypeKey);
                // A new box type gets one source slot per source of its type, a splay of 0, and
                // the database defaults for input config and filters.
                Element cElem = new Element(basetypeKey, genSystemDatabase.BoxTypes[iBasetype].Sources.Count, 0.0);
                genSystemDatabase.SetDefaultInputConfigAndFilters(cElem);
                this.Elements.Add(cElem);
            }
            // is there a connector with required angle available
            int iConnector = genSystemDatabase.FindConnector(topBasetypeKey , basetypeKey , this.GetFrameKey() );
            // Without a connector between the two box types for this frame, the stack cannot grow,
            // so it throws after the element was already appended.
            if ( iConnector < 0 )
                throw new ArgumentException();

            int iAngle = genSystemDatabase.Connectors[iConnector ].FindConnectorAngle( preferredAngle );
            // The stored splay is a value from the connector's angle list, chosen by
            // FindConnectorAngle for the preferred radians, not the preferred value itself.
            Elements[this.Elements.Count - 1].SplayAngle = genSystemDatabase.Connectors[iConnector].Angles[iAngle].Value;
        }
        //-----------------------------------------------------------------------
        //  find the model of top of stack - in line array this is the first element           (boxes from bottom to top in line array) - if not yet added then, the frame
        private string GetTopOfBoxTypeKey()
        {
            // On an empty stack the frame key is returned, so the first box is matched against the
            // frame.
            string basetypeKey = GetFrameKey();// currently take frame as default - e.g. if setup is empty
            if (Elements.Count > 0)
                basetypeKey = Elements[Elements.Count - 1].GetBoxTypeKey();
            return basetypeKey;
        }
        //-----------------------------------------------------------------------
        public void SwitchConfigToCluster(int iInternalClusterSetup, Database cpLibDatabase)
        {
            // Library variant: keeps only the setup key, so IsClusterSetupUserDefined is false,
            // and clears the frame key.
            ClusterSetupItem cSetupItem = cpLibDatabase.ClusterSetups[iInternalClusterSetup];
            this.msInternalClusterKey = cSetupItem.Key;
            this.mcClusterSetup       = null;
            this.msInternalFrameKey   = "";
            this.meCfgType            = GenSystem.EType.Cluster;

            CopyFromClusterSetup(cSetupItem.Setup, cpLibDatabase);
        }
        //-----------------------------------------------------------------------
        public void SwitchConfigToCluster( ClusterSetup cUserDefinedClusterSetup, Database cpLibDatabase )
        {
            // User variant: the passed setup object itself is kept, and the empty key makes it
            // count as user-defined.
            this.msInternalClusterKey = "";
            this.mcClusterSetup       = cUserDefinedClusterSetup;
            this.msInternalFrameKey   = "";
            this.meCfgType            = GenSystem.EType.Cluster;
         
            CopyFromClusterSetup(cUserDefinedClusterSetup, cpLibDatabase);  
        }
        //-----------------------------------------------------------------------
        public void SwitchToLineArrayAndFirstValidFrame( GenSystem genSystem )
        {// try to the default frame
            switch (genSystem.Type)
            {
            case GenSystem.EType.LineArray:
                {
                    // The mode must be set first, because SwitchToFrame throws in any other mode.
                    this.meCfgType = GenSystem.EType.LineArray;
                    bool bEverThereWasAValidFrame = false;
                    // Frames are tried in database order, and the first one SwitchToFrame accepts
                    // is used; errors thrown while building its stack end the search.
                    for (int iFrame = 0; iFrame < genSystem.Database.Frames.Count; iFrame++)
                        if (SwitchToFrame(genSystem.Database, iFrame))
                        {
                            bEverThereWasAValidFrame = true;
                            break;
                        }
                    if ( ! bEverThereWasAValidFrame)
                        throw new ArgumentException("No valid frame available");
                    this.msInternalClusterKey = "";
                }
                break;
            default:
                throw new ArgumentException("This function requires you switch to line array first.");
            }
            // Cluster state and grid rotation are cleared on both the frame and cluster side once
            // a frame is in use.
            this.mcClusterSetup = null;
            this.mfGridAngle    = 0.0;
        }
        //-----------------------------------------------------------------------
        public void SwitchConfigToBoxType( int iBoxType , GenSystem cpGenSystem )
        {
            // Loudspeaker mode holds exactly one element of the chosen box type, with a splay of 0
            // and default input config and filters.
            this.msInternalClusterKey = "";
            this.mcClusterSetup = null;
            this.msInternalFrameKey = ""; 
            this.meCfgType = GenSystem.EType.Loudspeaker;
            BoxType cBoxType = cpGenSystem.Database.BoxTypes[iBoxType];
            this.Elements.Clear();
            this.Elements.Add( new Element( cBoxType.Key , cBoxType.Sources.Count , 0d ) );

            cpGenSystem.Database.SetDefaultInputConfigAndFilters(this.Elements[0]);
        }
        #region private
        //-----------------------------------------------------------------------
        #region Clusters
        //-----------------------------------------------------------------------
        /// <summary>
        /// Copies box information from loaded cluster setup into User Defined List of Boxes
        /// </summary>
        private void CopyFromClusterSetup(ClusterSetup cpCfgClusterSetup, Database cpLibDatabase)
        {
            // Elements are rebuilt only from the setup's box type keys, all with a splay of 0;
            // clearing first keeps index i aligned with mcElements[i].
            mcElements.Clear();
            for( int i=0; i < cpCfgClusterSetup.Boxes.Count; i++ )
            {
                string baseTypeKey = cpCfgClusterSetup.Boxes[i].BoxTypeKey;
                BoxType cBasetype = cpLibDatabase.BoxTypes.GetItemByKey(baseTypeKey);
                mcElements.Add( new Element( baseTypeKey , cBasetype.Sources.Count , 0.0 ) );
                cpLibDatabase.SetDefaultInputConfigAndFilters(mcElements[i]);
            }
        }
        #endregion
        //-----------------------------------------------------------------------
        #endregion
        #region IObjectLSC Members - SaveLoad

        public int LoadFromSource(ILoadSource cSource)
        {
            // Layout: int32 segment size, an int16 that must be 0, an int16 version, then the grid
            // angle, an int32, the frame key, the cluster key and the elements. From version 1 on,
            // a mode code follows and, for a user cluster, the setup.
            long nStart = cSource.GetAddr();
            int nSize = cSource.GetInt32();
            // A non-positive size returns -1 without moving the read position.
            if (nSize <= 0)
                return -1;

            short shInt16 = cSource.GetInt16();
            if ((shInt16 < 0) || (shInt16 > 0))
            {
                // After this point every exit, success included, jumps to the segment end, so data
                // from newer writers is skipped.
                cSource.SetAddr(nStart + nSize);
                return -1;
            }
            short shVersion = cSource.GetInt16();
            if (shVersion >= 0)
            {
                mfGridAngle = cSource.GetDouble();
                int icfgType = cSource.GetInt32();
                msInternalFrameKey = cSource.GetString();
                msInternalClusterKey = cSource.GetString();
                // Any nonzero result from the element buffer counts as failure.
                if (mcElements.LoadFromSource(cSource) != 0)
                {
                    cSource.SetAddr(nStart + nSize);
                    return -1;
                }


                // Version 0 data carries no mode code, so meCfgType keeps its current value.
                if ( shVersion >= 1 )
                {
                    switch (cSource.GetInt32())// cfgType
                    {
                    case 0: meCfgType = GenSystem.EType.LineArray; break;
                    case 1: meCfgType = GenSystem.EType.Cluster; break;
                    case 2: meCfgType = GenSystem.EType.Loudspeaker; break;
                    // Unknown mode codes abort with -1, and the fields read so far stay assigned.
                    default: cSource.SetAddr(nStart + nSize); return -1;
                    }

                    // Mirrors the save condition: a setup is stored only for cluster mode with no
                    // library key.
                    if ((msInternalClusterKey == "") && (meCfgType == GenSystem.EType.Cluster))
                    {
                        mcClusterSetup = new ClusterSetup();
                        if( mcClusterSetup.LoadFromSource(cSource) != 0)
                        {
                            cSource.SetAddr(nStart + nSize);
                            return -1;
                        }
                    }
                } 
            }
            cSource.SetAddr(nStart + nSize);
            return 0;
        }

        /// <summary>
        /// Stores the object to a memory block
        /// </summary>
        /// <param name="cTarget">The memory structure used</param>
        public void SaveToTarget(ISaveTarget cTarget)
        {
            // The segment brackets the data so LoadFromSource can find the end; the write order
            // below must match the read order there.
            SaveSegment32 cSegment = new SaveSegment32(cTarget);
            cSegment.Open();

            short i_Int16 = 0;
            cTarget.PutInt16(i_Int16);
            short i_Version = 1;
            cTarget.PutInt16(i_Version);
            cTarget.PutDouble(mfGridAngle);
            // Fills the int32 slot that the loader reads after the grid angle; the real mode code
            // is written after the elements.
            int i_cfgType = (int)GenSystem.EType.LineArray;
            cTarget.PutInt32(i_cfgType);
            cTarget.PutString(msInternalFrameKey);
            cTarget.PutString( msInternalClusterKey );
            mcElements.SaveToTarget(cTarget);

            int nTypeRaw = 0;
            switch (meCfgType)
            {
            // This 0/1/2 mapping must match the switch in LoadFromSource.
            case GenSystem.EType.LineArray: nTypeRaw=0; break;
            case GenSystem.EType.Cluster: nTypeRaw=1; break;
            case GenSystem.EType.Loudspeaker: nTypeRaw=2; break;
            }
            cTarget.PutInt32(nTypeRaw);
            // A library cluster is saved by key alone; only a user-defined setup is written in
            // full.
            if ((meCfgType == GenSystem.EType.Cluster) && (IsClusterSetupUserDefined))
                mcClusterSetup.SaveToTarget(cTarget);
            
            cSegment.Close();
        }

        #endregion

        #region ICopyDeepProvider Members

        object ICopyDeepProvider.CopyDeep()
        {
            // Exposes the typed deep copy through the untyped interface.
            return CopyDeep();
        }

        #endregion
    }
}
