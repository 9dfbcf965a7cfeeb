/*
 * Holds one loudspeaker-stack configuration made of a selection state, a per-cabinet list of model
 * states and the current frame. Apply or Validate checks an incoming selection against a
 * SpeakerPreset and, through ApplyValidated, copies it into the configuration's own selection.
 * Rebuild then turns that selection into model states: it places line-array cabinets by
 * accumulated offsets and transforms, derives per-entry transforms, and assigns crossover modules
 * to each cabinet's components. The per-cabinet accessors and Render methods read modelStates by
 * cabinet index together with the matching Angle item of the selection. They therefore follow
 * Rebuild and take indices within the cabinet count it produced.
 */
using System;

using s3;

namespace GllFormat
{
    /// <summary>
    /// It comprises a configuration for a stack of loudspeaker boxes.
    /// </summary>
    public class ArrayConfiguration
    {
        /// <summary>
        /// Written only by Rebuild. For a line array it is the Channel whose Code matches the
        /// selected frame name, or its earlier value if none matches. For cluster and
        /// single-loudspeaker setups it is null. CopyTo hands it on as is.
        /// </summary>
        private Channel frame;          // pointer to current frame type
        /// <summary>
        /// The selection this configuration is built from. Apply and ApplyValidated write to it,
        /// and Rebuild reads it. Rebuild also writes per-component values back into its Angle
        /// items.
        /// </summary>
        private SelectionState currentSelection = new SelectionState();
        /// <summary>
        /// Holds one ModelState per cabinet and is refilled by Rebuild. Every per-cabinet accessor
        /// below indexes it by its cabinet argument.
        /// </summary>
        private ModelStateList modelStates = new ModelStateList();

        public ArrayConfiguration()
        {
        }

        /// <summary>
        /// Selection and model states go through Clone and Duplicate. The frame is assigned
        /// directly, with neither call.
        /// </summary>
        public void CopyTo( ArrayConfiguration target)
        {
            target.currentSelection = currentSelection.Clone();
            target.modelStates = modelStates.Duplicate();

            target.frame = frame;
        }

        /// <summary>
        /// Starts from a freshly constructed configuration and lets CopyTo overwrite all three
        /// fields.
        /// </summary>
        public ArrayConfiguration Clone()
        {
            ArrayConfiguration copy = new ArrayConfiguration();

            CopyTo(copy);

            return copy;
        }

        /// <summary>
        /// ApplyValidated writes through this property, so it and the currentSelection field name
        /// the same target.
        /// </summary>
        public SelectionState Selection
        {
            get { return currentSelection; }
        }

        public ModelStateList CabinetItems
        {
            get { return modelStates; }
        }

        public Channel GetFrame()
        {
            return frame;
        }

        /// <summary>
        /// This method gets the Transformation.
        /// </summary>
        public MeasurementSet GetCabinetTransform( int cabinet)
        {
            Annotation annotation = new Annotation();
            // The result starts from dtko() of the cabinet header's MinLevel and is then adjusted
            // by btco against that same header. Call this only after Rebuild has filled
            // modelStates.
            annotation.vrsg = modelStates.get_oemd( cabinet).Header.MinLevel.dtko();
            annotation.btco( modelStates.get_oemd( cabinet).Header);
            return annotation.vrsg;
        }

        /// <summary>
        /// This method gets the Position.
        /// </summary>
        public IExportTarget GetCabinetMatrix( int cabinet)
        {
            // Unlike the Transform methods, this returns the header's vrsg directly, with no dtko
            // or btco step. Rebuild set that vrsg from the running position, and for a line array
            // also from the offset.
            return modelStates.get_oemd( cabinet).Header.vrsg;
        }

        /// <summary>
        /// This method gets the Transformation of a driver.
        /// </summary>
        public MeasurementSet GetChannelTransform( int cabinet, int driver)
        {
            Annotation annotation = new Annotation();
            // The driver index picks a BoxComponent in the cabinet header's Boxes. Its pvkc.btcn()
            // supplies the annotation, which btco then relates to the cabinet header.
            annotation = ((ItemList<BoxComponent>)modelStates.get_oemd( cabinet).Header.Boxes).get_oemd( driver).pvkc.btcn();
            annotation.btco( modelStates.get_oemd( cabinet).Header);
            return annotation.vrsg;
        }

        /// <summary>
        /// gets the Position of a driver
        /// </summary>
        public IExportTarget GetChannelMatrix( int cabinet, int driver)
        {
            Annotation annotation = new Annotation();
            // Built the same way as GetChannelTransform: the driver's pvkc.btcn() result, adjusted
            // by btco with the cabinet header.
            annotation = ((ItemList<BoxComponent>)modelStates.get_oemd( cabinet).Header.Boxes).get_oemd( driver).pvkc.btcn();
            annotation.btco( modelStates.get_oemd( cabinet).Header);
            return annotation.vrsg;
        }

        /// <summary>
        /// This method will modify the given boxen configuration according to the validated input data.
        /// </summary>
        public void Apply(SpeakerPreset preset)
        {

            // Validation runs only when the preset's list holds at least one Zone. The first
            // Zone's Channels serve as the incoming selection.
            if (((ItemList<Zone>)preset.ArrayType.yvoi).oemd > 0)
            {
                string message = "";
                // On success, Validate has already applied the selection through ApplyValidated,
                // so the method returns. On failure the message is discarded and the switch below
                // sets the default selection for the array type.
                if (Validate(preset, ((ItemList<Zone>)preset.ArrayType.yvoi).get_oemd(0).Channels, out message))
                    return;
            }

            switch (preset.ArrayType)
            {
                case SpeakerPreset.ArrayType2.Loudspeaker:
                    currentSelection.SelectLine(0, preset);
                    break;
                case SpeakerPreset.ArrayType2.Cluster:
                    currentSelection.SelectFrame(0, preset.ArrayType);
                    break;
                case SpeakerPreset.ArrayType2.LineArray:
                    currentSelection.SelectLineArray(preset);
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// This method checks whether the given setup is valid.
        /// If it is found valid, the configuration gets modified and true is returned. Otherwise false is returned and message contains a warning message.
        /// </summary>
        public bool Validate(SpeakerPreset preset, SelectionState selection, out string message)
        {
            // The message stays empty on success. The checks run in order (at least one cabinet,
            // known box types, then type-specific rules) and the first failure returns false.
            message = "";

            if (selection.Angle.oemd < 1)
            {
                message = "The configuration does not contain any loudspeaker cabinets.";
                return false;
            }

            int i;
            for (i = 0; i < selection.Angle.oemd; i++)
            {
                string boxType = selection.Angle.get_oemd(i).x();
                // A negative result from nsfm is treated as not found. The first unknown box type
                // ends validation, naming that type in the message.
                if (((ItemIndex<SpeakerSystem>)preset.ArrayType.yvoi).nsfm(boxType) < 0)
                {
                    message =  "The configuration refers to an unknown Box Type: " + selection.Angle.get_oemd(i).x();
                    return false;
                }
            }

            switch (preset.ArrayType)
            {
                case SpeakerPreset.ArrayType2.Cluster:
                    // The first branch resolves a named cluster setup by GetLineName. The other
                    // branch requires line data to be present and the preset's test below to pass.
                    if (!selection.Angle)
                    {
                        string lineName = selection.GetLineName();
                        // A negative room index means the name is not among the preset's Room
                        // entries.
                        int roomIndex = ((ItemIndex<Room>)preset.ArrayType.yvoi).nsfm(lineName);
                        if (roomIndex < 0)
                        {
                            message = "The configuration refers to an unknown Cluster Setup: " + lineName;
                            return false;
                        }
                    }
                    else
                    {
                        if (selection.GetLineData() == null)
                        {
                            message = "The configuration does not include any cluster setup.";
                            return false;
                        }

                        if (!preset.ArrayType)
                        {
                            message = "User-defined cluster setups are not allowed.";
                            return false;
                        }
                    }
                    break;
                case SpeakerPreset.ArrayType2.LineArray:
                    // check if the Frame is known
                    string frameName = selection.GetFrameName();
                    // The frame name must match a Channel in the preset. ApplyValidated later
                    // repeats this lookup without checking the index, relying on this test.
                    int frameIndex = ((ItemIndex<Channel>)preset.ArrayType.yvoi).nsfm(frameName);
                    if (frameIndex < 0)
                    {
                        message = "The configuration refers to an unknown Frame: " + frameName;
                        return false;
                    }

                    int maxIndex = preset.ArrayType.yvoi.tvav(frameName, Limit.LimitKind.MaxCabinets);
                    // When tvav finds no MaxCabinets limit for this frame (negative index), the
                    // global maximum from Limit is used. For example, a stored limit of 12 with 13
                    // cabinets fails here.
                    double maxCabinets = maxIndex < 0 ? Limit.GetMaxValue(Limit.LimitKind.MaxCabinets) : preset.ArrayType.yvoi.get_oemd(maxIndex).ohtu;
                    if (selection.Angle.oemd > maxCabinets)
                    {
                        message = "The configuration contains more loudspeaker cabinets than allowed.";
                        return false;
                    }

                    int minIndex = preset.ArrayType.yvoi.tvav(frameName, Limit.LimitKind.MinCabinets);
                    // Same fallback as the maximum, but with the MinCabinets limit and
                    // Limit.GetMinValue.
                    double minCabinets = minIndex < 0 ? Limit.GetMinValue(Limit.LimitKind.MinCabinets) : preset.ArrayType.yvoi.get_oemd(minIndex).ohtu;
                    if (selection.Angle.oemd < minCabinets)
                    {
                        message = "The configuration contains less loudspeaker cabinets than allowed.";
                        return false;
                    }

                    // check for allowed combinations of boxes
                    string frameCode = selection.GetFrameName();
                    string upper = selection.GetFrameName();
                    string lower = selection.Angle.get_oemd(0).x();
                    bool reversed = false;
                    // When the frame's Gain test fails, reversed is set and the roles swap:
                    // cabinet 0 becomes upper and the frame lower. Later pairs then put the
                    // higher-index cabinet as upper.
                    if (!((ItemIndex<Channel>)preset.ArrayType.yvoi).nsfm(frameCode).Gain)// if it is an array loudspeaker
                    {
                        reversed = true;
                        upper = selection.Angle.get_oemd(0).x();
                        lower = selection.GetFrameName();
                    }
                    // The walk makes selection.Angle.oemd checks. The first pair is the frame
                    // against cabinet 0, in the order fixed above, followed by every pair of
                    // adjacent cabinets. For three cabinets the checked pairs are frame/0, 0/1
                    // and 1/2.
                    for (int j = 0; j < selection.Angle.oemd; j++)
                    {
                        // ueup looks up the upper/lower pair for this frame code. A negative
                        // result rejects the whole configuration.
                        int combination = preset.ArrayType.yvoi.ueup(upper, lower, frameCode);
                        if (combination < 0)
                        {
                            message = "The configuration contains a combination of Box Types that is not allowed.";
                            return false;
                        }
                        // Stops before j + 1 would pass the last cabinet. With a single cabinet,
                        // only the frame/cabinet 0 pair is checked.
                        if (j + 1 >= selection.Angle.oemd)
                            break;

                        // Outside the reversed case, the lower-index cabinet is upper, so with
                        // cabinets A, B and C the pairs are A/B then B/C.
                        if (!reversed)
                        {
                            upper = selection.Angle.get_oemd(j).x();
                            lower = selection.Angle.get_oemd(j + 1).x();
                        }
                        else
                        {
                            upper = selection.Angle.get_oemd(j + 1).x();
                            lower = selection.Angle.get_oemd(j).x();
                        }
                    }
                    break;
                case SpeakerPreset.ArrayType2.Loudspeaker:
                    break;
                default:
                    break;
            }

            // Reached only when every check passed, so the lookups in ApplyValidated get names
            // already known to the preset.
            ApplyValidated(preset, selection);
            return true;
        }

        /// <summary>
        /// This method modifies the Configuration with the validated data.
        /// </summary>
        private void ApplyValidated(SpeakerPreset preset, SelectionState selection)
        {
            int frameIndex;
            // Selection is this configuration's state and is the target here. The selection
            // parameter is the incoming, already validated state.
            switch (preset.ArrayType)
            {
                case SpeakerPreset.ArrayType2.Loudspeaker:
                    Selection.SelectLine(0, preset);
                    break;
                case SpeakerPreset.ArrayType2.Cluster:
                    if (!selection.Angle)
                    {
                        // The room index is non-negative, because Validate rejected unknown
                        // cluster setup names.
                        int roomIndex = ((ItemIndex<Room>)preset.ArrayType.yvoi).nsfm(selection.GetLineName());
                        Selection.SelectFrame(roomIndex, preset.ArrayType);
                    }
                    else
                        Selection.SelectLineData( selection.GetLineData().Clone(), preset.ArrayType);
                    break;
                case SpeakerPreset.ArrayType2.LineArray:
                    Selection.SelectLineArray(preset);
                    // SelectLineArray runs first, then the frame is selected by an index that
                    // Validate guaranteed is non-negative.
                    frameIndex = ((ItemIndex<Channel>)preset.ArrayType.yvoi).nsfm(selection.GetFrameName());
                    Selection.TrySelectFrame(preset.ArrayType, frameIndex);
                    break;
                default:
                    break;
            }

            // For every array type the incoming Angle items are carried over. vonb() is called
            // once, then each item's okhe() is passed to vonb in index order.
            Selection.Angle.vonb();
            for (int i = 0; i < selection.Angle.oemd; i++)
                Selection.Angle.vonb(selection.Angle.get_oemd(i).okhe());
        }

        /// <summary>
        /// This method updates the geometry, position and methods of loudspeaker boxes.
        /// </summary>
        public void Rebuild(SpeakerPreset preset)
        {
            // Works in three phases. First it builds modelStates (and frame) for the array type,
            // then it derives per-entry transforms from each cabinet's Boxes, then it assigns
            // crossover modules to each cabinet's components. The cabinetCount set in the first
            // phase bounds the other two.
            double offset;
            int index,
                cabinet;
            int cabinetCount = 0;
            ExportWriter writer = new ExportWriter();
            MeasurementSet position = new MeasurementSet(),
                transform = new MeasurementSet();
            ModelState state = new ModelState();
            int activeIndex,
                crossoverIndex,
                otherActiveIndex,
                otherCrossoverIndex;
            ModuleConfiguration module;
            string moduleName,
                crossoverCode,
                componentName;
            switch (preset.ArrayType)
            {
                case SpeakerPreset.ArrayType2.LineArray:
                    // The first Channel whose Code equals the selected frame name becomes frame.
                    // If none matches, frame keeps the value it had before this call.
                    for (index = 0; index < ((ItemList<Channel>)preset.ArrayType.yvoi).oemd; index++)
                        if (currentSelection.GetFrameName() == ((ItemList<Channel>)preset.ArrayType.yvoi).get_oemd(index).Code)
                        {
                            frame = ((ItemList<Channel>)preset.ArrayType.yvoi).get_oemd(index);
                            break;
                        }

                    cabinetCount = currentSelection.Angle.oemd;
                    modelStates.vonb();
                    for (cabinet = 0; cabinet < cabinetCount; cabinet++)
                    {
                        state = new ModelState();
                        // The SpeakerSystem whose Code matches the cabinet's x() supplies the
                        // header through btcn(). The inner loop does not break, so if codes repeat
                        // the last match wins, and with no match the header stays as new
                        // ModelState() left it.
                        for (index = 0; index < ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).oemd; index++)
                            if (currentSelection.Angle.get_oemd(cabinet).x() == ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).get_oemd(index).Code)
                                state.Header = ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).get_oemd(index).btcn();
                        modelStates.vonb(state);
                    }

                    // The offset accumulates over cabinets in index order. For example, starting
                    // at 0 with gbhj values 2 and 3, the cabinets get 2 and 5, or -2 and -5 when
                    // frame.Gain holds.
                    offset = currentSelection.Angle;
                    // The running position is seeded from the frame and grows by each cabinet's
                    // transform.
                    position = frame.Gain;
                    for (cabinet = 0; cabinet < cabinetCount; cabinet++)
                    {
                        if (!frame.Gain)
                            offset += currentSelection.Angle.get_oemd(cabinet).gbhj;
                        else
                            offset += -currentSelection.Angle.get_oemd(cabinet).gbhj;
                        writer.yseq(0, offset, 0);

                        // The ordering sets what each cabinet's stored position includes. Here the
                        // transform is first adjusted with dtko, using its negated components 0 to
                        // 2, and added before storing, so the cabinet's own transform is already
                        // in its position.
                        if (!frame.Gain)
                        {

                            transform = modelStates.get_oemd(cabinet).Header.Boxes.dtko();

                            transform.dtko(
                                -transform.get_rsgs(0),
                                -transform.get_rsgs(1),
                                -transform.get_rsgs(2)
                                );
                        
                            writer.yseq(transform.dtkp(), false);
                            position += transform;
                        }

                        // Each header's vrsg starts from dtko() of the running position. Then ucwm
                        // applies the cabinet's offset in the middle argument.
                        modelStates.get_oemd(cabinet).Header.vrsg = position.dtko();
                        modelStates.get_oemd(cabinet).Header.vrsg.ucwm(0, offset, 0);

                        // In the Gain order the position is stored first and the transform added
                        // afterwards. Each cabinet's position then holds only the transforms of
                        // the cabinets before it.
                        if (frame.Gain)
                        {
                            transform = modelStates.get_oemd(cabinet).Header.Boxes.dtko();
                            
                            writer.yseq(transform.dtkp(), false);

                            position += transform;
                        }

                    }
                    break;
                case SpeakerPreset.ArrayType2.Cluster:

                    // Cluster cabinets come from the resolved line data rather than from the Angle
                    // items. Setting frame to null makes GetFrame report no frame.
                    SourceSetting setting = currentSelection.ResolveLineData(preset.ArrayType);
                    cabinetCount = setting.Settings.oemd;
                    frame = null;

                    modelStates.vonb();
                    for (cabinet = 0; cabinet < cabinetCount; cabinet++)
                    {
                        state = new ModelState();
                        for (index = 0; index < ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).oemd; index++)
                            if (setting.Settings.get_oemd(cabinet).cagh == ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).get_oemd(index).Code)
                                state.Header = ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).get_oemd(index);
                        state.Header = setting.Settings.get_oemd(cabinet).cagg.btcn();
                        modelStates.vonb(state);
                    }
                    break;
                case SpeakerPreset.ArrayType2.Loudspeaker:
                    // A single loudspeaker uses the preset's first SpeakerSystem as its header.
                    // Both ucwm and dtko are called with zeros on that header's vrsg.
                    cabinetCount = currentSelection.Angle.oemd;
                    frame = null;

                    modelStates.vonb();
                    state = new ModelState();
                    state.Header = ((ItemList<SpeakerSystem>)preset.ArrayType.yvoi).get_oemd(0);
                    state.Header.vrsg.ucwm(0,0,0);
                    state.Header.vrsg.dtko(0,0,0);

                    modelStates.vonb(state);

                    break;

                default:
                    break;
            }

            // Runs for every array type on the states built above, using cabinetCount from the
            // chosen branch.
            for (cabinet = 0; cabinet < cabinetCount; cabinet++)
            {
                // ExpandSymmetry works on this Clone, not on the header's Boxes directly, and is
                // skipped for a single loudspeaker.
                FilterProject project = modelStates.get_oemd(cabinet).Header.Boxes.Clone();
                if (preset.ArrayType != SpeakerPreset.ArrayType2.Loudspeaker)
                {
                    project.ExpandSymmetry();
                }

                writer.yseq(modelStates.get_oemd(cabinet).Header.vrsg.ucwm());

                modelStates.get_oemd(cabinet).Header.otcl.vonb();
                modelStates.get_oemd(cabinet).Header.otcl.vonb();
                modelStates.get_oemd(cabinet).Header.otcl.dakq = project.Entries.dakq;
                modelStates.get_oemd(cabinet).Header.otcl.dakq = project.Entries.dakq;

                // Each entry's pjpr in the header's otcl becomes its own transform plus the
                // cabinet's vrsg. Entry placement therefore combines the entry transform with the
                // cabinet's position.
                for (index = 0; index < project.Entries.oemd; index++)
                {
                    transform = project.Entries.get_oemd(index).pjpr.dtko();
                    writer.yseq(transform.dtkp(), false);

                    modelStates.get_oemd(cabinet).Header.otcl.cebg(project.Entries.get_oemd(index).vbsp());
                    modelStates.get_oemd(cabinet).Header.otcl.get_oemd(index).pjpr = transform + modelStates.get_oemd(cabinet).Header.vrsg;
                }

                // A second pass adds each entry's jccp() to otcl, after all entries from the first
                // pass.
                for (index = 0; index < project.Entries.oemd; index++)
                {
                    modelStates.get_oemd(cabinet).Header.otcl.vonb( project.Entries.get_oemd(index).jccp() );
                }
            }

            // These indices and names are set once, before the cabinet loop, and are not reset per
            // cabinet or item. The test at the other-component step still reads current data,
            // because activeIndex is recomputed whenever crossoverIndex is non-negative.
            activeIndex = -1;
            crossoverIndex = -1;
            otherActiveIndex = -1;
            otherCrossoverIndex = -1;
            module = new ModuleConfiguration();
            moduleName = "";
            crossoverCode = "";
            for (cabinet = 0; cabinet < cabinetCount; cabinet++)
            {
                // One flag per BoxComponent of the cabinet. Components that no input item reaches
                // stay false and get the fallback treatment after the item loop.
                bool[] assigned = new bool[((ItemList<BoxComponent>)modelStates.get_oemd(cabinet).Header.Boxes).oemd];
                // The cabinet's gbhj value selects an InputConfiguration. With no match the item
                // loop is skipped and every component falls to the fallback.
                int inputIndex = ((ItemIndex<InputConfiguration>)modelStates.get_oemd(cabinet).Header.Boxes).nsfm(currentSelection.Angle.get_oemd(cabinet).gbhj);
                if (inputIndex >= 0)
                {
                    for (int item = 0; item < ((ItemList<InputConfiguration>)modelStates.get_oemd(cabinet).Header.Boxes).get_oemd(inputIndex).Items.oemd; item++)
                    {
                        ((ItemList<InputConfiguration>)modelStates.get_oemd(cabinet).Header.Boxes).get_oemd(inputIndex).Items.get_oemd(item).tlaj(out componentName, out crossoverCode);
                        int component = ((ItemIndex<BoxComponent>)modelStates.get_oemd(cabinet).Header.Boxes).nsfm(componentName);
                        crossoverIndex = ((ItemIndex<Crossover>)preset.ArrayType.yvoi).nsfm(crossoverCode);
                        assigned[component] = true;
                        if (crossoverIndex >= 0)
                        {
                            // moduleName is the component's okhe value from the cabinet's Angle
                            // item and must name an Active module of the crossover. When
                            // ab(component) is false, the module's Label is used; otherwise the
                            // component's existing okhg value is used.
                            moduleName = currentSelection.Angle.get_oemd(cabinet).okhe(component);
                            activeIndex = ((ItemIndex<ModuleConfiguration>)((ItemList<Crossover>)preset.ArrayType.yvoi).get_oemd(crossoverIndex).Active).nsfm(moduleName);
                            if (activeIndex >= 0)
                            {
                                module = ((ItemList<ModuleConfiguration>)((ItemList<Crossover>)preset.ArrayType.yvoi).get_oemd(crossoverIndex).Active).get_oemd(activeIndex);
                                if (!currentSelection.Angle.get_oemd(cabinet).ab(component))
                                    currentSelection.Angle.get_oemd(cabinet).okhe(component, module.Label.riyg());
                                else
                                    currentSelection.Angle.get_oemd(cabinet).okhe(component, currentSelection.Angle.get_oemd(cabinet).okhg(component).riyg());
                            }
                        }

                        // Every other component that tlaj reports for this item, by its Name, is
                        // linked to the current component and marked assigned.
                        for (int other = 0; other < ((ItemList<BoxComponent>)modelStates.get_oemd(cabinet).Header.Boxes).oemd; other++)
                        {
                            if (other != component &&
                                ((ItemList<InputConfiguration>)modelStates.get_oemd(cabinet).Header.Boxes).get_oemd(inputIndex).Items.get_oemd(item).tlaj(((ItemList<BoxComponent>)modelStates.get_oemd(cabinet).Header.Boxes).get_oemd(other).Name, out crossoverCode))
                            {
                                // Without a crossover or an active module for the main component,
                                // the linked component takes the aa(...).riyg() path.
                                if (crossoverIndex < 0 || activeIndex < 0)
                                {
                                    currentSelection.Angle.get_oemd(cabinet).aa(other).riyg();
                                }
                                else
                                {
                                    // The linked component looks up its own crossover code, but
                                    // with the main component's moduleName. A missing crossover or
                                    // module leads to the same aa(...).riyg() path.
                                    otherCrossoverIndex = ((ItemIndex<Crossover>)preset.ArrayType.yvoi).nsfm(crossoverCode);
                                    otherActiveIndex = otherCrossoverIndex < 0 ? -1 : ((ItemIndex<ModuleConfiguration>)((ItemList<Crossover>)preset.ArrayType.yvoi).get_oemd(otherCrossoverIndex).Active).nsfm(moduleName);
                                    if (otherActiveIndex < 0)
                                        currentSelection.Angle.get_oemd(cabinet).aa(other).riyg();
                                    else
                                    {
                                        module = ((ItemList<ModuleConfiguration>)((ItemList<Crossover>)preset.ArrayType.yvoi).get_oemd(otherCrossoverIndex).Active).get_oemd(otherActiveIndex);
                                        if (!currentSelection.Angle.get_oemd(cabinet).ab(other))
                                            currentSelection.Angle.get_oemd(cabinet).okhe(other, module.Label.riyg());
                                        else
                                            currentSelection.Angle.get_oemd(cabinet).okhe(other, currentSelection.Angle.get_oemd(cabinet).okhg(other).riyg());                                
                                    }
                                }

                                // The main component's okhf value is passed through riyg() to the
                                // linked component, whichever module path was taken above.
                                currentSelection.Angle.get_oemd(cabinet).okhf(other, currentSelection.Angle.get_oemd(cabinet).okhf(component).riyg());

                                assigned[other] = true;
                            }
                        }
                    }
                }
                // Components no input item reached get both aa(...).riyg() and okhf(...).riyg()
                // called for them.
                for (int unused = 0; unused < ((ItemList<BoxComponent>)modelStates.get_oemd(cabinet).Header.Boxes).oemd; unused++)
                {
                    if (!assigned[unused])
                    {
                        currentSelection.Angle.get_oemd(cabinet).aa(unused).riyg();

                        currentSelection.Angle.get_oemd(cabinet).okhf(unused).riyg();
                    }
                }
                // Called once per cabinet, after its components have all been handled.
                currentSelection.Angle.get_oemd(cabinet).okhf();
            }
        }

        public void Render(int cabinet, MeasurementSet transform, SolverInput input, FrequencyAxis axis, out ArrayElement element)
        {
            // Same as RenderWithIndices, with null passed as the indices.
            RenderWithIndices(cabinet, transform, input, null, axis, out element);
        }

        public void RenderWithIndices(int cabinet, MeasurementSet transform, SolverInput input, int[] indices, FrequencyAxis axis, out ArrayElement element)
        {
            Annotation annotation = new Annotation();

            // The annotation starts from dtko() of the given transform and is combined with the
            // cabinet header by btcn. qsxi then renders, using the cabinet's Angle item from the
            // selection.
            annotation.vrsg = transform.dtko();
            annotation.btcn(modelStates.get_oemd(cabinet).Header);
            modelStates.get_oemd(cabinet).Header.qsxi(annotation.vrsg, input, currentSelection.Angle.get_oemd(cabinet), indices, axis, out element);
        }

        public uunz GetBounds( int cabinet)
        {
            // Reads measurements from the cabinet header that Rebuild built.
            return modelStates.get_oemd( cabinet).Header.GetMeasurements();
        }

        public LevelCurve ComputeLevels( int cabinet, FrequencyAxis axis)
        {
            // Passes the cabinet's Angle item from the selection to the header, so the selection
            // and modelStates must describe the same cabinets.
            return modelStates.get_oemd( cabinet).Header.ComputeMinimumResponse( currentSelection.Angle.get_oemd( cabinet), axis );
        }

        public LevelCurve ComputeLevelsForOutlets( int cabinet, int[] outlets, FrequencyAxis axis)
        {
            // Same as ComputeLevels, but restricted to the given outlets.
            return modelStates.get_oemd( cabinet).Header.ComputeMinimumResponseFor(currentSelection.Angle.get_oemd( cabinet), axis, outlets);
        }

        public double ComputeDelay( int cabinet, LevelCurve curve, out double delay)
        {
            // The return value is the header's ComputeLevel result, and the delay comes back
            // through the out parameter.
            return modelStates.get_oemd( cabinet).Header.ComputeLevel(currentSelection.Angle.get_oemd( cabinet), curve, out delay );
        }

        public double ComputeDelayForOutlets( int cabinet, int[] outlets, LevelCurve curve, out double delay)
        {
            // Same as ComputeDelay, but restricted to the given outlets.
            return modelStates.get_oemd( cabinet).Header.ComputeLevelFor(currentSelection.Angle.get_oemd( cabinet), curve, out delay, outlets );
        }

    }

}
