/*
 * Holds one concrete arrangement of a loudspeaker system: a configuration, the box instances
 * placed from it and, for line arrays, the chosen frame. TrySwitchToNewConfig checks a candidate
 * configuration against the system database and copies it in only if every check passes.
 * UpdateBoxes then rebuilds the box list from the configuration: it places each box, moves its
 * case geometry into outer coordinates and writes per-source filters back into the configuration
 * elements. The box list changes only in UpdateBoxes and CopyDeepTo, so configuration edits have
 * no effect on it until UpdateBoxes runs. The per-element queries use the same index iBox for the
 * box list and for the configuration's element list.
 */
using System;
using ALSAZO.Math;
using ALSAZO.Acoustic.Air;
using ALSAZO.SignalProc;
using ALSAZO.SignalProc.Base;

namespace EASE.Base.GLL
{
    public class GenSystemSetup
    {
        /// <summary>
        /// Set by UpdateBoxes to a database frame for line arrays and to null for clusters and
        /// single loudspeakers; null until UpdateBoxes first runs.
        /// </summary>
        private Frame mrFrame;
        /// <summary>
        /// Element list and type settings; UpdateBoxes reads placement data from it and writes each
        /// element's internal and external filters back into it.
        /// </summary>
        private GenSystemConfig mrSystemConfig = new GenSystemConfig();
        /// <summary>
        /// Rebuilt by UpdateBoxes: one instance per configuration element for line arrays, one per
        /// cluster-setup box for clusters, and a single box for a loudspeaker.
        /// </summary>
        private BoxInstanceBuffer mlBoxes = new BoxInstanceBuffer();
        public GenSystemSetup()
        {
        }

        /// <summary>
        /// Configuration and boxes are deep-copied so edits to the copy do not reach this setup,
        /// while the frame reference is shared and both setups point to the same database frame.
        /// </summary>
        public void CopyDeepTo(GenSystemSetup cCopyTo)
        {
            cCopyTo.mrSystemConfig = mrSystemConfig.CopyDeep();
            cCopyTo.mlBoxes = this.mlBoxes.CopyDeep();
            cCopyTo.mrFrame = this.mrFrame;
        }

        /// <summary>
        /// Builds an empty setup and fills it through CopyDeepTo, so both copy paths share the same
        /// rules.
        /// </summary>
        public GenSystemSetup CopyDeep()
        {
            GenSystemSetup cSystemSetup = 
                new GenSystemSetup();
            this.CopyDeepTo(cSystemSetup);
            return cSystemSetup;
        }

        /// <summary>
        /// Returns the live configuration, so edits through it change this setup directly but are
        /// not reflected in Boxes until UpdateBoxes runs again.
        /// </summary>
        public GenSystemConfig Config
        {
            get { return this.mrSystemConfig; }
        }
        public BoxInstanceBuffer Boxes
        {
            get { return this.mlBoxes; }
        }
        
        /// <summary>
        /// Null before the first UpdateBoxes, after UpdateBoxes for a cluster or single
        /// loudspeaker, or when a line array's frame key was not found on the first update.
        /// </summary>
        public Frame GetFrame()
        {
            return this.mrFrame;
        }

        /// <summary>
        /// The box type's reference point is given in box-local coordinates; a copy is transformed
        /// from the box's system so that the box's rotation and offset are applied without changing
        /// the shared box-type data.
        /// </summary>
        public Vector3D GetElemPosition(int iBox)
        {
            System3D cElemPos = new System3D();
            cElemPos.Position =
                this.mlBoxes[iBox].BoxTypeRef.ReferencePoint.CopyDeep();
            cElemPos.TransformFrom(this.mlBoxes[iBox].System);
            return cElemPos.Position;
        }

        /// <summary>
        /// Returns the box instance's own orientation rather than the box type's; for line arrays
        /// UpdateBoxes sets only the middle angle, so the other two are zero.
        /// </summary>
        public Angles3D GetElemAngles(int iBox)
        {
            return this.mlBoxes[iBox].System.Angles;
        }

        /// <summary>
        /// Get Position of Source Reference Point of the <see cref="Source"/> objects in the current <see cref="BoxInstance"/>.
        /// </summary>
        public Vector3D GetElemSourcePosition(int iBox, int iSource)
        {
            // The source's whole local system is copied before the transform, so the position and
            // orientation stored in the box type keep their local values.
            System3D cElemPos = 
                this.mlBoxes[iBox].BoxTypeRef.Sources[iSource].System.CopyDeep();
            cElemPos.TransformFrom(this.mlBoxes[iBox].System);
            return cElemPos.Position;
        }

        /// <summary>
        /// Get Angles of the <see cref="Source"/> objects in the current <see cref="BoxInstance"/>.
        /// </summary>
        public Angles3D GetElemSourceAngles(int iBox, int iSource)
        {
            // The transform combines the source's local orientation with the box's orientation, so
            // the returned angles are those of the source in outer coordinates.
            System3D cElemPos = 
                this.mlBoxes[iBox].BoxTypeRef.Sources[iSource].System.CopyDeep();
            cElemPos.TransformFrom(this.mlBoxes[iBox].System);
            return cElemPos.Angles;
        }

        /// <summary>
        /// First tries preset 0 through the full validation in TrySwitchToNewConfig; if there are
        /// no presets or that preset fails, it falls back to a type-based default, and the error
        /// text is discarded.
        /// </summary>
        public void SwitchToDefaultConfig(GenSystem cpGenSystem)
        {
            int iNrOfPresets = cpGenSystem.Database.Presets.Count;
            if (iNrOfPresets > 0)
            {
                string sError = "";
                if (this.TrySwitchToNewConfig(
                        cpGenSystem,
                        cpGenSystem.Database.Presets[0].Config,
                        out sError))
                {
                    return;
                }
            }
            // The fallback uses index 0 for the box type or cluster setup and the first valid
            // frame for line arrays; a type value not listed here leaves the configuration
            // unchanged, and boxes are not rebuilt in either path.
            switch (cpGenSystem.Type)
            {
                case GenSystem.EType.Loudspeaker:
                    this.mrSystemConfig.SwitchConfigToBoxType(0, cpGenSystem);
                    return;
                case GenSystem.EType.Cluster:
                    this.mrSystemConfig.SwitchConfigToCluster(0, cpGenSystem.Database);
                    return;
                case GenSystem.EType.LineArray:
                    this.mrSystemConfig.SwitchToLineArrayAndFirstValidFrame(cpGenSystem);
                    return;
            }
        }

        /// <summary>
        /// Runs its checks in a fixed order and returns false with a message at the first one that
        /// fails, leaving this setup untouched; only when every check passes does it copy the
        /// configuration in and return true.
        /// </summary>
        public bool TrySwitchToNewConfig(
            GenSystem cpGenSystem, GenSystemConfig cpNewConfig, out string sErrorText)
        {
            sErrorText = "";
            // Rejecting an empty configuration first lets the later checks read Elements[0]
            // without a range check.
            if (cpNewConfig.Elements.Count < 1)
            {
                sErrorText = "No elements in new configuration!";
                return false;
            }

            // valid box types?
            int iNrOfBoxes = cpNewConfig.Elements.Count;
            // Every element's box type key must exist in the database, whatever the system type; a
            // single unknown key rejects the whole configuration.
            for (int iElem = 0; iElem < iNrOfBoxes; ++iElem)
            {
                string sBoxTypeKey = cpNewConfig.Elements[iElem].GetBoxTypeKey();
                int iIndex = cpGenSystem.Database.BoxTypes.FindByKey(sBoxTypeKey);
                if (iIndex < 0)
                {
                    sErrorText = "Unknown box type ("+ cpNewConfig.Elements[iElem].GetBoxTypeKey();
                    return false;
                }
            }

            // valid wiring setup?
            switch (cpGenSystem.Type)
            {
                // An internal cluster setup must match a database key, while a user-defined one
                // must be present and must be allowed by the system.
                case GenSystem.EType.Cluster:
                    {
                        if (!cpNewConfig.IsClusterSetupUserDefined)
                        {
                            string sClusterSetupKey =
                                cpNewConfig.GetInternalClusterSetupKey();
                            int iIndex =
                                cpGenSystem.Database.ClusterSetups.FindByKey(sClusterSetupKey);
                            if (iIndex < 0)
                            {
                                sErrorText =
                                    "Unknown cluster setup (" + sClusterSetupKey;
                                return false;
                            }
                        }
                        else
                        {
                            ClusterSetup cpUserDefinedClusterSetup =
                                cpNewConfig.GetUserDefinedClusterSetup();
                            if (cpUserDefinedClusterSetup == null)
                            {
                                sErrorText = "The user defined configuration does not contain a valid cluster setup.";
                                return false;
                            }
                            if (!cpGenSystem.AllowUserDefinedClusterSetup)
                            {
                                sErrorText = "This database does not support user defined cluster setups.";
                                return false;
                            }
                        }
                        break;
                    }
                // For line arrays the frame key must exist before its limits and connectors can be
                // looked up.
                case GenSystem.EType.LineArray:
                    {
                        string sFrameKey = cpNewConfig.GetFrameKey();
                        int iIndex = cpGenSystem.Database.Frames.FindByKey(sFrameKey);
                        if (iIndex < 0)
                        {
                            sErrorText =
                                "Unknown frame (" + sFrameKey;
                            return false;
                        }

                        // check element limits
                        int iLimitIdx =
                            cpGenSystem.Database.Limits.FindLimit(sFrameKey, Limit.EType.MaxCount);
                        // The maximum comes from a frame-specific MaxCount limit if the database
                        // has one, else from Limit's general upper bound; for example a frame
                        // limit of 16 rejects a 17-element configuration.
                        double dUpperLimit = 
                            iLimitIdx < 0 ?
                            Limit.GetUpperLimit(Limit.EType.MaxCount) :
                            cpGenSystem.Database.Limits[iLimitIdx].LimitValue;
                        if (cpNewConfig.Elements.Count > dUpperLimit)
                        {
                            sErrorText =
                                "Too many elements in new configuration!";
                            return false;
                        }
                        iLimitIdx =
                            cpGenSystem.Database.Limits.FindLimit(sFrameKey, Limit.EType.MinCount);
                        // The minimum is resolved the same way from MinCount, and a configuration
                        // below it is rejected, so both bounds hold once this point is passed.
                        double dLowerLimit =
                            iLimitIdx < 0 ?
                            Limit.GetLowerLimit(Limit.EType.MinCount) :
                            cpGenSystem.Database.Limits[iLimitIdx].LimitValue;
                        if (cpNewConfig.Elements.Count < dLowerLimit)
                        {
                            sErrorText =
                                "Not enough elements in new configuration!";
                            return false;
                        }

                        // check connector validity
                        string sConnectPhaseFromKey = cpNewConfig.GetFrameKey();
                        // The third lookup key stays the frame key throughout, and the first two
                        // are pairs. For elements A, B, C under a flown frame the pairs are
                        // (frame, A), (A, B), (B, C); under a non-flown frame the order flips to
                        // (A, frame), (B, A), (C, B).
                        string sConnectPhaseToKey = cpNewConfig.GetFrameKey();
                        string sConnectToIndex = cpNewConfig.Elements[0].GetBoxTypeKey();
                        // Chosen once from the frame's TypeFlown flag, it decides the order of
                        // every pair in the connector loop below.
                        bool bFrameGoesFirst = false; //assume frame goes last
                        if (!(cpGenSystem.Database.Frames.GetItemByKey(
                            cpNewConfig.GetFrameKey())).TypeFlown)
                        {
                            // frame goes first
                            bFrameGoesFirst = true;
                            sConnectPhaseToKey = cpNewConfig.Elements[0].GetBoxTypeKey();
                            sConnectToIndex = cpNewConfig.GetFrameKey();
                        }
                        // The loop runs Count times and looks up a connector before advancing
                        // the keys, so the pair of the last two elements is checked as well.
                        for (int i = 0; i < cpNewConfig.Elements.Count; i++)
                        {
                            int iConnector =
                                cpGenSystem.Database.Connectors.FindConnectorForUpperLower(
                                sConnectPhaseToKey, sConnectToIndex, sConnectPhaseFromKey);

                            if (iConnector < 0)
                            {
                                sErrorText =
                                    "Connectors not found in database for elements in new configuration!";
                                return false;
                            }
                            // Stops once the final pair has been checked, so i + 1 never indexes
                            // past the last element.
                            if (i + 1 >= cpNewConfig.Elements.Count)
                            {
                                break;
                            }
                            if (!bFrameGoesFirst)
                            {
                                sConnectPhaseToKey = cpNewConfig.Elements[i].GetBoxTypeKey();
                                sConnectToIndex = cpNewConfig.Elements[i + 1].GetBoxTypeKey();
                            }
                            else
                            {
                                sConnectPhaseToKey = cpNewConfig.Elements[i + 1].GetBoxTypeKey();
                                sConnectToIndex = cpNewConfig.Elements[i].GetBoxTypeKey();
                            }
                        }
                        break;
                    }
            }

            // overwrite the existing configuration
            this.CopyConfigFrom(cpGenSystem, cpNewConfig);

            // On success the new elements are in the configuration, but Boxes still holds the old
            // arrangement until UpdateBoxes is called.
            return true;
        }

        /// <summary>
        /// Resets the type-specific part of the configuration and then replaces the element list
        /// with deep copies. Later edits to cpNewConfig therefore do not reach this setup. It
        /// relies on the caller having validated every key, so the indices it looks up are found.
        /// </summary>
        private void CopyConfigFrom(GenSystem cpGenSystem, GenSystemConfig cpNewConfig)
        {
            switch (cpGenSystem.Type)
            {
                case GenSystem.EType.Loudspeaker:
                    {
                        // A single loudspeaker always uses box type 0, and cpNewConfig supplies
                        // only the elements.
                        this.Config.SwitchConfigToBoxType(0, cpGenSystem);
                        break;
                    }
                case GenSystem.EType.Cluster:
                    {
                        if (!cpNewConfig.IsClusterSetupUserDefined)
                        {
                            int iIndex = cpGenSystem.Database.ClusterSetups.FindByKey(
                                    cpNewConfig.GetInternalClusterSetupKey());
                            this.Config.SwitchConfigToCluster(iIndex, cpGenSystem.Database);
                        }
                        else
                        {
                            // The user-defined setup is deep-copied so this configuration owns its
                            // own instance apart from cpNewConfig.
                            this.Config.SwitchConfigToCluster(
                                cpNewConfig.GetUserDefinedClusterSetup().CopyDeep(), cpGenSystem.Database);
                        }
                        break;
                    }
                case GenSystem.EType.LineArray:
                    {
                        // The line-array switch runs first, and SwitchToFrame then selects the
                        // requested frame by its database index.
                        this.Config.SwitchToLineArrayAndFirstValidFrame(cpGenSystem);
                        int iFrameIdx = cpGenSystem.Database.Frames.FindByKey(cpNewConfig.GetFrameKey());
                        this.Config.SwitchToFrame(cpGenSystem.Database, iFrameIdx);
                        break;
                    }
            }
            // The elements are cleared and refilled after the switch calls, so the final list
            // matches the new configuration element for element, whatever those calls left in it.
            this.Config.Elements.Clear();
            for (int iBox = 0; iBox < cpNewConfig.Elements.Count; ++iBox)
            {
                this.Config.Elements.Add(cpNewConfig.Elements[iBox].CopyDeep());
            }
        }

        /// <summary>
        /// Rebuilds the whole box list from the current configuration in three passes. It places
        /// each box according to the system type, transforms each box's case geometry into outer
        /// coordinates, and then resolves each source's filters. Call it after any change to the
        /// configuration, since the element queries read the boxes it builds.
        /// </summary>
        public void UpdateBoxes(GenSystem cpGenSystem)
        {
            double dAngle;
            int iNrOfBoxInstances = 0;
            int iFrame;
            Matrix3D cRotMat = new Matrix3D();
            Vector3D cPivot = new Vector3D();
            Vector3D cNextPivot = new Vector3D();
            BoxInstance cBox = new BoxInstance();

            switch (cpGenSystem.Type)
            {
                case GenSystem.EType.LineArray:
                {
                    // If no frame has this key, mrFrame keeps whatever value it had before this
                    // call.
                    string sFrameKey = 
                        this.mrSystemConfig.GetFrameKey();

                    //search for frame key
                    for (iFrame = 0; iFrame < cpGenSystem.Database.Frames.Count; iFrame++)
                    {
                        if (cpGenSystem.Database.Frames[iFrame].Key == sFrameKey)
                        {
                            this.mrFrame = cpGenSystem.Database.Frames[iFrame];
                            break;
                        }
                    }
                    // Line arrays get one box instance per configuration element, in element
                    // order.
                    iNrOfBoxInstances = this.mrSystemConfig.Elements.Count;
                    this.mlBoxes.Clear();
                    //for every box
                    for (int iBox = 0; iBox < iNrOfBoxInstances; ++iBox)
                    {
                        cBox = new BoxInstance();
                        //look for box type
                        for (int i = 0; i < cpGenSystem.Database.BoxTypes.Count; i++)
                        {
                            // Box types are matched by key; if several share a key the last one
                            // wins, and with no match BoxTypeRef keeps the value the new instance
                            // set.
                            if (this.mrSystemConfig.Elements[iBox].GetBoxTypeKey() ==
                                cpGenSystem.Database.BoxTypes[i].Key)
                            {
                                cBox.BoxTypeRef =
                                    cpGenSystem.Database.BoxTypes[i];
                            }
                        }
                        this.mlBoxes.Add(cBox);
                    }
                    // The angle accumulates down the array, starting from the grid angle, with
                    // each splay added for a non-flown frame and subtracted for a flown one; for
                    // example a grid angle of 0 with flown splays 2 and 3 gives -2 and then -5.
                    // The pivot starts at the frame's NextPivot.
                    dAngle = this.mrSystemConfig.GridAngle;
                    cPivot = this.mrFrame.NextPivot;
                    for (int iBox = 0; iBox < iNrOfBoxInstances; ++iBox)
                    {
                        if (!this.mrFrame.TypeFlown)
                        {
                            dAngle += this.mrSystemConfig.Elements[iBox].SplayAngle;
                        }
                        else
                        {
                            dAngle -= this.mrSystemConfig.Elements[iBox].SplayAngle;
                        }
                        cRotMat.SetAngles3d(0.0, dAngle, 0.0);
                        // For a non-flown frame, the negated and rotated NextPivot of the box is
                        // added before the box is placed, so the box sits offset from the previous
                        // pivot. For a flown frame the box is placed at the current pivot first,
                        // and the pivot then moves on by its rotated NextPivot.
                        if (!this.mrFrame.TypeFlown)
                        {
                            cNextPivot = this.mlBoxes[iBox].BoxTypeRef.NextPivot.CopyDeep();
                            cNextPivot.Set(-cNextPivot[0], -cNextPivot[1], -cNextPivot[2]);
                            cRotMat.Turn3dv(cNextPivot.GetArrayRef(), false);
                            cPivot += cNextPivot;
                        }
                        // Copying keeps the box's position separate from the running pivot, which
                        // is changed again for the next box.
                        this.mlBoxes[iBox].System.Position = cPivot.CopyDeep();
                        this.mlBoxes[iBox].System.Angles.Set(0.0, dAngle, 0.0);
                        // Example for a flown frame with a zero angle, a frame pivot at the origin
                        // and a box NextPivot of (0, 0, -0.4): the first box sits at the origin
                        // and the second at (0, 0, -0.4).
                        if (this.mrFrame.TypeFlown)
                        {
                            cNextPivot = this.mlBoxes[iBox].BoxTypeRef.NextPivot.CopyDeep();
                            cRotMat.Turn3dv(cNextPivot.GetArrayRef(), false);
                            cPivot += cNextPivot;
                        }
                    }
                    break;
                }
                case GenSystem.EType.Cluster:
                {
                    // Clusters take each box's position and orientation from the cluster setup and
                    // copy them, and they have no frame.
                    ClusterSetup cpCluster =
                        this.mrSystemConfig.GetClusterSetupRef(cpGenSystem.Database);
                    iNrOfBoxInstances = cpCluster.Boxes.Count;
                    this.mrFrame = null;
                    this.mlBoxes.Clear();
                    //for every box
                    for (int iBox = 0; iBox < iNrOfBoxInstances; ++iBox)
                    {
                        cBox = new BoxInstance();
                        //look for box type
                        for (int i = 0; i < cpGenSystem.Database.BoxTypes.Count; i++)
                        {
                            if (cpCluster.Boxes[iBox].BoxTypeKey ==
                                cpGenSystem.Database.BoxTypes[i].Key)
                            {
                                cBox.BoxTypeRef =
                                    cpGenSystem.Database.BoxTypes[i];
                            }
                        }
                        // The copied system keeps later changes to this instance from altering the
                        // cluster setup held in the database or configuration.
                        cBox.System = cpCluster.Boxes[iBox].System.CopyDeep();
                        this.mlBoxes.Add(cBox);
                    }
                    break;
                }
                case GenSystem.EType.Loudspeaker:
                {
                    // A single loudspeaker has exactly one box, so the count is one. The
                    // loops below index boxes up to that count.
                    iNrOfBoxInstances = 1;
                    // A single loudspeaker uses box type 0 at the origin with zero angles,
                    // regardless of the configuration's elements.
                    this.mrFrame = null;
                    this.mlBoxes.Clear();
                    cBox = new BoxInstance();
                    cBox.BoxTypeRef =
                        cpGenSystem.Database.BoxTypes[0];
                    cBox.System.Angles.Set(0.0, 0.0, 0.0);
                    cBox.System.Position.Set(0.0, 0.0, 0.0);
                    this.mlBoxes.Add(cBox);
                    break;
                }
            }
            {
                // Each box's case is rebuilt from a copy of its box type's geometry: each vertex
                // is rotated by the box angles and shifted by the box position, and the edges are
                // copied unchanged.
                EASE.Base.Geometry.Geometry cBoxCase;
                for (int iBox = 0; iBox < iNrOfBoxInstances; ++iBox)
                {
                    cBoxCase = this.mlBoxes[iBox].BoxTypeRef.CaseGeometry.CopyDeep();
                    // Every type except a single loudspeaker has the copied case's symmetry
                    // released before its flag and axis are copied to the instance; a single
                    // loudspeaker keeps the box type's symmetry settings.
                    if (cpGenSystem.Type != GenSystem.EType.Loudspeaker)
                    {
                        cBoxCase.ReleaseSymmetry();
                    }
                    // The matrix left over from placement is reset from this box's own angles.
                    cRotMat.SetAngles3dv(this.mlBoxes[iBox].System.Angles.GetArray());
                    this.mlBoxes[iBox].Case.Vertices.Clear();
                    this.mlBoxes[iBox].Case.Edges.Clear();
                    this.mlBoxes[iBox].Case.Symmetry.IsSymmetric =
                        cBoxCase.Symmetry.IsSymmetric;
                    this.mlBoxes[iBox].Case.Symmetry.SymmetryAxis =
                        cBoxCase.Symmetry.SymmetryAxis;
                    for (int iVert = 0; iVert < cBoxCase.Vertices.Count; iVert++)
                    {
                        // cPivot is reused here as scratch storage for one vertex's coordinates.
                        cPivot = cBoxCase.Vertices[iVert].Coordinates.CopyDeep();
                        cRotMat.Turn3dv(cPivot.GetArrayRef(), false);
                        // The whole vertex is copied so its other data carries over, and only its
                        // coordinates are then replaced with the outer ones.
                        this.mlBoxes[iBox].Case.Vertices.Add(cBoxCase.Vertices[iVert].CopyDeep());
                        this.mlBoxes[iBox].Case.Vertices[iVert].Coordinates =
                            cPivot + this.mlBoxes[iBox].System.Position;
                    }
                    for (int iLine = 0; iLine < cBoxCase.Edges.Count; iLine++)
                    {
                        this.mlBoxes[iBox].Case.Edges.Add(cBoxCase.Edges[iLine].CopyDeep());
                    }
                }
            }
            // Find valid filter curves if there are any  
            int iSelectedFilterGroupIndex = -1;
            int iSelectedFilterDefIndex = -1;
            int iBoxFilGrpIndex = -1;
            int iBoxFilIndex = -1;
            // The group and definition indices declared here keep their values from the previous
            // box and input until each lookup assigns them again.
            FilterDefinition cFilterDef = new FilterDefinition();
            
            // Each box resolves its filters independently, and every source ends with an internal
            // and external filter from one of three routes: a linked database filter, an override,
            // or unity.
            for (int iBox = 0; iBox < iNrOfBoxInstances; ++iBox)
            {
                string sSelectedFilterDefKey = "";
                string sSelectedFilterGroupKey = "";

                // One flag per source of the box type; any source still unflagged after all inputs
                // are processed gets unity internal and external filters.
                bool[] bFoundAssociatedFilter = new bool[this.mlBoxes[iBox].BoxTypeRef.Sources.Count];
                // The element selects the input configuration by key; if the key is not found, no
                // links are followed and every source falls through to unity.
                int iSelInputCfg = this.mlBoxes[iBox].BoxTypeRef.InputConfigs.FindByKey(
                    this.mrSystemConfig.Elements[iBox].InputConfigKey);
                
                if (iSelInputCfg >= 0)
                {
                    for (int iSelInput = 0;
                        iSelInput < this.mlBoxes[iBox].BoxTypeRef.InputConfigs[iSelInputCfg].Inputs.Count; ++iSelInput)
                    {
                        string sSelInputLinkKey;
                        string sSelInputPort;
                        // An input's first link gives the port of the source it drives and the key
                        // of that source's filter group.
                        this.mlBoxes[iBox].BoxTypeRef.InputConfigs[iSelInputCfg].Inputs[iSelInput].GetFirstLink(out sSelInputPort, out sSelInputLinkKey);
                        int iDrvrIdx = this.mlBoxes[iBox].BoxTypeRef.Sources.FindByKey(sSelInputPort);
                        iSelectedFilterGroupIndex = cpGenSystem.Database.FilterGrps.FindByKey(sSelInputLinkKey);
                        bFoundAssociatedFilter[iDrvrIdx] = true;
                        if (iSelectedFilterGroupIndex >= 0)
                        {
                            sSelectedFilterDefKey =
                                this.mrSystemConfig.Elements[iBox].GetFilterDefKey(iDrvrIdx);
                            iSelectedFilterDefIndex =
                                cpGenSystem.Database.FilterGrps[iSelectedFilterGroupIndex].FilterDefs.FindByKey(sSelectedFilterDefKey);
                            if (iSelectedFilterDefIndex >= 0)
                            {
                                cFilterDef =
                                    cpGenSystem.Database.FilterGrps[iSelectedFilterGroupIndex].FilterDefs[iSelectedFilterDefIndex];
                                // When the element overrides this source, its own override filter
                                // is copied in place of the database definition.
                                if (!this.mrSystemConfig.Elements[iBox].GetIsOverrideInternalFilter(iDrvrIdx))
                                {
                                    this.mrSystemConfig.Elements[iBox].SetInternalFilter(
                                        iDrvrIdx, cFilterDef.Filter.CopyDeep());
                                }
                                else
                                {
                                    this.mrSystemConfig.Elements[iBox].SetInternalFilter(
                                       iDrvrIdx, this.mrSystemConfig.Elements[iBox].GetInternalFilterOverride(iDrvrIdx).CopyDeep());
                                }
                            }
                        }
                        // The remaining sources linked from the same input get their filter group
                        // from the link, but they look up the driving source's definition key. For
                        // example, if the driving source uses definition X in group G1 and a
                        // linked source links group G2, the linked source receives G2's definition
                        // X.
                        for (int iOtherInput = 0;
                            iOtherInput < this.mlBoxes[iBox].BoxTypeRef.Sources.Count; ++iOtherInput)
                        {
                            if (iOtherInput != iDrvrIdx)
                            {
                                if (this.mlBoxes[iBox].BoxTypeRef.InputConfigs[iSelInputCfg].Inputs[iSelInput].GetLink(
                                    this.mlBoxes[iBox].BoxTypeRef.Sources[iOtherInput].Key, out sSelectedFilterGroupKey))
                                {
                                    iBoxFilGrpIndex =
                                        cpGenSystem.Database.FilterGrps.FindByKey(sSelectedFilterGroupKey);

                                    iBoxFilIndex = iBoxFilGrpIndex < 0 ? -1 :
                                        cpGenSystem.Database.FilterGrps[iBoxFilGrpIndex].FilterDefs.FindByKey(sSelectedFilterDefKey);
                                    // If the driving source had no filter group or definition, or the linked group has no
                                    // definition with that key, linked sources get unity instead of a database filter.
                                    if (iSelectedFilterGroupIndex < 0 || iSelectedFilterDefIndex < 0 || iBoxFilIndex < 0)
                                    {
                                        this.mrSystemConfig.Elements[iBox].GetInternalFilter(iOtherInput).SetFilterUnity();
                                    }
                                    else
                                    {
                                        cFilterDef =
                                            cpGenSystem.Database.FilterGrps[iBoxFilGrpIndex].FilterDefs[iBoxFilIndex];
                                        if (!this.mrSystemConfig.Elements[iBox].GetIsOverrideInternalFilter(iOtherInput))
                                        {
                                            this.mrSystemConfig.Elements[iBox].SetInternalFilter(
                                                iOtherInput, cFilterDef.Filter.CopyDeep());
                                        }
                                        else
                                        {
                                            this.mrSystemConfig.Elements[iBox].SetInternalFilter(
                                                iOtherInput, this.mrSystemConfig.Elements[iBox].GetInternalFilterOverride(iOtherInput).CopyDeep());
                                        }
                                    }
                                    // The linked source's external filter is always copied from
                                    // the driving source, whichever way its internal filter was
                                    // resolved.
                                    this.mrSystemConfig.Elements[iBox].SetExternalFilter(
                                       iOtherInput, this.mrSystemConfig.Elements[iBox].GetExternalFilter(iDrvrIdx).CopyDeep());
                                    bFoundAssociatedFilter[iOtherInput] = true;
                                }
                            }
                        }
                    }
                }
                // Sources not reached through any input link are reset to unity, so stale filters
                // from an earlier configuration do not remain.
                for (int iInput = 0; iInput < this.mlBoxes[iBox].BoxTypeRef.Sources.Count; ++iInput)
                {
                    if (!bFoundAssociatedFilter[iInput])
                    {
                        this.mrSystemConfig.Elements[iBox].GetInternalFilter(iInput).SetFilterUnity();
                        this.mrSystemConfig.Elements[iBox].GetExternalFilter(iInput).SetFilterUnity();
                    }
                }
                // Filters for this element have just been replaced, so any cached sum filter is
                // dropped.
                this.mrSystemConfig.Elements[iBox].ResetSumFilterCache();
            }
        }


        /// <summary>
        /// Passes a null source selection, leaving it to the box type to decide which sources
        /// contribute.
        /// </summary>
        public void GetElemResponseAt(
			int iBox,
            Vector3D cpReceiver, IAirProperties cpAirProperties,
            LogSpectrumDefinition cLogSpectrumDef,
            out TransferFunctionLsPs cRsp)
        {
            this.GetElemResponseAt(iBox, cpReceiver, cpAirProperties,
                (int[])null, cLogSpectrumDef, out cRsp);
        }

        public void GetElemResponseAt(
            int iBox,
            Vector3D cpReceiver, IAirProperties cpAirProperties, int[] laSourceIndex,
            LogSpectrumDefinition cLogSpectrumDef,
            out TransferFunctionLsPs cRsp)
        {
            // The receiver is moved into box-local coordinates with TransformTo, the reverse of
            // the TransformFrom used for positions. The box type then computes the response with
            // this element's filters and the selected sources.
            System3D cElemPos = new System3D();
            cElemPos.Position = cpReceiver.CopyDeep();
            cElemPos.TransformTo(this.mlBoxes[iBox].System);
            this.mlBoxes[iBox].BoxTypeRef.GetResponseAt(cElemPos.Position, cpAirProperties, this.mrSystemConfig.Elements[iBox], laSourceIndex, cLogSpectrumDef, out cRsp);
        }


        /// <summary>
        /// Get minimum and maximum frequency of the box
        /// </summary>
        /// <returns>Range</returns>
		public MultiSectionRange GetElemFrequencyRange(int iBox)
        {
            // The range comes only from the box type, so the element's filters and settings do not
            // narrow it.
            return this.mlBoxes[iBox].BoxTypeRef.GetFrequencyRange();
        }

		/// <summary>
		/// The limit depends on the element's settings, so it reflects the filters that UpdateBoxes
		/// last wrote into that element.
		/// </summary>
		public SignalSpectrumLs GetElemMaxInputVoltageSpectrum(
			int iBox,
			LogSpectrumDefinition cLogSpectrumDef)
		{
			return this.mlBoxes[iBox].BoxTypeRef.GetMaxInputVoltageSpectrum(
				this.mrSystemConfig.Elements[iBox], cLogSpectrumDef);
		}

		/// <summary>
		/// Same as the overload above, but restricted to the given sources of the box.
		/// </summary>
		public SignalSpectrumLs GetElemMaxInputVoltageSpectrum(
			int iBox,
			int[] sourceIndices,
			LogSpectrumDefinition cLogSpectrumDef)
		{
			return this.mlBoxes[iBox].BoxTypeRef.GetMaxInputVoltageSpectrum(
				this.mrSystemConfig.Elements[iBox], cLogSpectrumDef, sourceIndices);
		}

		/// <summary>
		/// Returns the broadband limit for a normalized input signal and also reports the smallest
		/// per-source maximum through the out parameter.
		/// </summary>
		public double GetElemMaxInputVoltageBroadband(
			int iBox,
			SignalSpectrumLs cNormalizedInputSignal,
			out double dSmallestSourceMaxInputVoltage)
		{
			return this.mlBoxes[iBox].BoxTypeRef.GetMaxInputVoltageBroadband(
				this.mrSystemConfig.Elements[iBox],
				cNormalizedInputSignal,
				out dSmallestSourceMaxInputVoltage);
		}

		/// <summary>
		/// Same as the overload above, but only the given sources are considered.
		/// </summary>
		public double GetElemMaxInputVoltageBroadband(
			int iBox,
			int[] sourceIndices,
			SignalSpectrumLs cNormalizedInputSignal,
			out double dSmallestSourceMaxInputVoltage)
		{
			return this.mlBoxes[iBox].BoxTypeRef.GetMaxInputVoltageBroadband(
				this.mrSystemConfig.Elements[iBox],
				cNormalizedInputSignal,
				out dSmallestSourceMaxInputVoltage,
				sourceIndices);
		}
    }
}
