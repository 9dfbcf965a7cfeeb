using System;
using s3;
namespace GllFormat{
    public class AntennaArray : IDescribable,BinaryRecord,IAntennaArray{ //matrix loudspeaker configuration
        AcousticMath.AngleGrid geometry; //matrix configuration
        ArrayElement[] elements; //array of loudspeakers
        FrequencyAxis phaseAxis; //last individual input sphere frequency scale used for phase calculation
        SteeringCache[] steeringCaches; //last calculated output sphere contributions per loudspeaker
        ElementCache[] elementCaches; //last calculated input sphere contributions per loudspeaker
        SineTable sineTable; //sine approximation for phase calculation
        CosineTable cosineTable; //cos x approximation for phase calculation
        double[] phaseFrequencies=new double[0]; //last calculated individual input sphere frequency scale used for phase calculation
        bool cacheInvalid=true; //flag to initialise phase calculations if the loudspeakers have been changed
        bool fitWholeBalloon=true; //option flag stored with the configuration

        public AntennaArray(){ //initialise with the default configuration and frequency scale
            Initialize(new AcousticMath.AngleGrid(),FilterPresets.jnxg(FilterPresets.AxisPreset.Default));
        }
        public AntennaArray(AcousticMath.AngleGrid grid,FrequencyAxis axis){ //initialise the configuration and create the loudspeaker objects
            Initialize(grid,axis);
        }
        private void Initialize(AcousticMath.AngleGrid grid,FrequencyAxis axis){ //initialise the configuration and create the loudspeaker objects
            geometry=grid;
            int count=geometry.ddxr();
            elements=new ArrayElement[count];
            for(int index=0;index<count;index++){
                elements[index]=new ArrayElement(axis);
            }
            // Table step is pi/10000 rad for both approximations.
            sineTable=new SineTable(Math.PI/10000); //sine approximation 
            cosineTable=new CosineTable(Math.PI/10000); //cos x approximation
        }
        public AntennaArray Clone(){
            // The clone gets fresh caches, since it is built by the constructor, and is given the
            // elements returned by unog.
            AntennaArray copy=new AntennaArray(geometry.ddxp(),((IDirectivityData)elements[0]).mukn.nmiq());
            copy.fitWholeBalloon=fitWholeBalloon;
            for(int index=0;index<elements.Length;index++){
                copy.SetElement(index,elements[index].unog());
            }
            return copy;
        }
        public AcousticMath.AngleGrid Geometry{
            get{return geometry;}
        } //the configuration
        public FrequencyAxis Grid{
            get{return ((IDirectivityData)elements[0]).mukn;}
        } //the calculation frequency scaling
        public ArrayElement GetElementAt(int input,int output){ //the loudspeaker at input index and output index
            return GetElement(geometry.ddxp(input,output));
        }
        public ArrayElement GetElement(int index){ //the indexed loudspeaker
            return elements[index];
        }
        public void SetExcitation(int input,int output,FrequencyAxis axis,double[] levels,double[] phases,double delay){ //generate a loudspeaker
            int index=geometry.ddxp(input,output);
            ((IDirectivityData)elements[index]).kmfi(axis,levels,phases,delay);
            cacheInvalid=true;
        }
        public void SetElement(int index,ArrayElement element){ //copy the loudspeaker
            elements[index]=element;
            cacheInvalid=true;
        }
        /// <summary>
        /// Returns false when no entry has positive weight, a valid index and an element; level is
        /// then left at zero.
        /// </summary>
        private bool SumContributions(double frequency,double scale,double[] weights,int[] indices,out double level,out double phase,out double extra){
            bool found=false;
            bool started=false;
            level=0.0;
            phase=0.0;
            extra=0.0;
            double phaseSum=0.0;
            double reference=0.0;
            double current=0.0;
            for(int index=0;index<weights.Length;index++){
                if(weights[index]>0.0&&indices[index]>=0&&elements[indices[index]]!=null){
                    double amplitude,elementPhase;
                    ((IDirectivityData)elements[indices[index]]).kmfq(frequency,out amplitude,out elementPhase); //calculate amplitude and phase at calculation frequency
                    level+= weights[index]*amplitude;
                    current=AngleMath.xlen(elementPhase-2.0*Math.PI*scale*((IDirectivityData)elements[indices[index]]).mukn,Math.PI);
                    if(!started){
                        reference=current;
                        started=true;
                    }
                    else{ //enforce continuous phase
                        // Unwraps each phase to within pi of the first contributing element so the
                        // weighted sum does not jump by a full turn.
                        if(reference-current>Math.PI){
                            current+=2.0*Math.PI;
                        }
                        if(reference-current<-Math.PI){
                            current-=2.0*Math.PI;
                        }
                    }
                    phaseSum+=weights[index]*current; //sum in phase
                    found=true;
                }
            }
            phase=phaseSum;
            return found;
        }
        /// <summary>
        /// Returns -1 with level -200 when the direction is off the grid or nothing contributes, 0
        /// otherwise.
        /// </summary>
        private int ComputeLevelAt(double frequency,double altitude,double azimuth,out double level,out double phase){ //calculate the pressure level on a balloon sphere for the specified individual input and frequency
            level=-200.0;
            phase=0.0;
            double extra=0.0;
            int[] indices;
            double[] weights;
            if(geometry.ddxp(altitude,azimuth,out indices,out weights)!=0){
                return -1;
            }
            double scale=AxisLabeler.djyv(frequency);
            double sumLevel,sumPhase;
            if(SumContributions(frequency,scale,weights,indices,out sumLevel,out sumPhase,out extra)){
                level=sumLevel;
                phase=sumPhase;
                return 0;
            }
            return -1;
        }
        public void ComputeIntegratedPower(double frequency,double bandwidth,double altitude,double azimuth,out double level,out double phase){
            //calculate the pressure level on a balloon sphere at the specified angle over the frequency band,
            //weight the calculation bands by their share of the band, and return the summed level and the phase at the centre frequency
            FrequencyAxis axis=((IDirectivityData)elements[0]).mukn.nmiq(); 
            double lowerBand=((AxisLabeler)axis).djyw(frequency-0.5*bandwidth); //convert the lower frequency limit to a calculation scale index
            int lowerIndex=(int)Math.Round(lowerBand);
            double upperBand=((AxisLabeler)axis).djyw(frequency+0.5*bandwidth); //convert the upper frequency limit to a calculation scale index
            int upperIndex=(int)Math.Round(upperBand);
            // Span of the whole band on the axis scale; every sub-band weight is its share of it,
            // so a band inside one axis band gets weight 1.
            double span=((AxisLabeler)axis).djyu(upperBand)-((AxisLabeler)axis).djyu(lowerBand);
            double power=0.0;
            double bandLevel=0.0;
            double bandPhase=0.0;
            for(int band=lowerIndex;band<=upperIndex;band++){
                if(band>=0&&band<axis.lwgg){
                    double lower=((AxisLabeler)axis).djyv(band);
                    double upper=((AxisLabeler)axis).djyw(band);
                    // The edge bands are clipped to the requested limits, so partial bands count
                    // only by their covered part.
                    if(band==lowerIndex){
                        lower=((AxisLabeler)axis).djyu(lowerBand);
                    }
                    if(band==upperIndex){
                        upper=((AxisLabeler)axis).djyu(upperBand);
                    }
                    double weight=(upper-lower)/span;
                    double bandFrequency=((AxisLabeler)axis).djyx(band);
                    ComputeLevelAt(bandFrequency,altitude,azimuth,out bandLevel,out bandPhase);
                    // Levels are in dB, so they are turned into power, averaged, and converted
                    // back; e.g. two equal halves at 0 and -10 dB give about -2.6 dB.
                    power+=weight*Math.Pow(10.0,bandLevel/10.0);
                }
            }
            // If no band falls inside the axis, power stays zero and the level becomes negative
            // infinity.
            level=10.0*Math.Log10(power);
            ComputeLevelAt(frequency,altitude,azimuth,out bandLevel,out bandPhase);
            phase=bandPhase;
        }
        private void InitializePhaseScale(FrequencyAxis axis){ //initialse the single-input to output phase calculation frequency scale
            // The phase scale is rebuilt only when the calculation axis differs from the cached
            // one.
            if(phaseAxis!=null&&!phaseAxis.nmiq(axis)){
                phaseAxis=null;
            }
            if(phaseAxis==null){
                phaseFrequencies=axis.nmiq();
                phaseAxis=axis.nmiq();
            }
        }
        public void ComputeBeam(double altitude,double azimuth,FrequencyAxis axis,IElementOutput output){ //generate the individual balloon constituents and add them
            //generate the pure input-output sphere balloons for the matrix configuration.
            //Sum the weighted amplitudes and the weighted, continuous phases.
            double[] levels,phases,weightSums; //auxilliary loudspeaker arrays
            int status;
            int[] indices;
            double[] weights;
            status=geometry.ddxp(altitude,azimuth,out indices,out weights);
            // A nonzero status means the direction falls outside the grid; the output is then
            // filled with -200 levels, the silent marker.
            if(status!=0){
                levels=new double[axis.lwgg];
                phases=new double[axis.lwgg];
                ArrayUtil.ujot(levels,-200.0);
                ((IDirectivityData)output).kmfi(axis,levels,phases,0.0); //clear loudspeaker
                return;
            }
            // First pass only counts the usable entries so the compact arrays below can be sized
            // exactly; both loops must use the same test.
            int count=0;
            for(int index=0;index<weights.Length;index++){
                if(indices[index]>=0&&elements[indices[index]]!=null){
                    count++;
                }
            }
            int used=0;
            int[] activeIndices=new int[count];
            double[] activeWeights=new double[count];
            for(int index=0;index<weights.Length;index++){
                if(indices[index]>=0&&elements[indices[index]]!=null){
                    activeIndices[used]=indices[index];
                    activeWeights[used]=weights[index];
                    used++;
                }
            }
            FrequencyAxis calcAxis=((IDirectivityData)elements[0]).mukn.nmiq();
            int bandCount=calcAxis.lwgg;
            InitializePhaseScale(calcAxis); //initialise per output loudspeaker frequency scale for phase calculation
            levels=new double[phaseFrequencies.Length]; 
            phases=new double[phaseFrequencies.Length]; 
            weightSums=new double[phaseFrequencies.Length];
            // Caches are built lazily per element and are dropped whenever an element changes, so
            // a stale response is never reused after SetExcitation or SetElement.
            if(cacheInvalid){ //clear individual loudspeaker phase objects
                // Indexed by element number, so their length has to match elements.
                steeringCaches=new SteeringCache[elements.Length]; //output sphere individual contributions per loudspeaker
                elementCaches=new ElementCache[elements.Length]; //input spheres per loudspeaker
                cacheInvalid=false;
            }
            double delay=0.0;
            for(int active=0;active<activeIndices.Length;active++){ //check for per configuration+loudspeaker initialisation
                int element=activeIndices[active];
                if(elementCaches[element].responses==null){
                    ElementCache cache;
                    cache.responses=new double[phaseFrequencies.Length]; //amplitude
                    cache.phaseResponse=new double[phaseFrequencies.Length]; //phase
                    cache.delay=0.0; //delay
                    ((IDirectivityData)elements[element]).kmfh(calcAxis,cache.responses,cache.phaseResponse,ref cache.delay); //generate the pure single-input to output amplitude and phase
                    elementCaches[element]=cache;
                }
                // The combined delay is the weight-sum of element delays, so it is only a true
                // average if the weights sum to one.
                delay+=elementCaches[element].delay*activeWeights[active];
                if(steeringCaches[element].phases==null){ //initialise per configuration+loudspeaker output phase scale
                    double[] elementPhases=new double[bandCount];
                    double[] elementCosines=new double[bandCount];
                    double[] elementSines=new double[bandCount];
                    for(int band=0;band<bandCount;band++){
                        // Per-element phase in cycles, minus the element delay times band
                        // frequency, so the stored phase has the delay taken out and the delay is
                        // carried separately.
                        double cycles=elementCaches[element].phaseResponse[band]*(1.0/(2.0*Math.PI))-phaseFrequencies[band]*elementCaches[element].delay;
                        // Keeps only the fractional cycle, wrapping the phase into about -pi..pi;
                        // e.g. 1.3 cycles becomes 0.3 cycles, about 1.885 rad.
                        elementPhases[band]=2.0*Math.PI*(cycles-Math.Round(cycles));
                        elementCosines[band]=cosineTable.urft(elementPhases[band]);
                        elementSines[band]=sineTable.giib(elementPhases[band]);
                    }
                    steeringCaches[element].sines=elementSines;
                    steeringCaches[element].cosines=elementCosines;
                    steeringCaches[element].phases=elementPhases;
                }
            }
            double[] combined=new double[bandCount];
            for(int band=0;band<bandCount;band++){ //for each output scale frequency band,
                double inPhase=0.0;
                double quadrature=0.0;
                for(int active=0;active<activeIndices.Length;active++){ //for each feeding loudspeaker
                    int element=activeIndices[active];
                    inPhase+=activeWeights[active]*steeringCaches[element].cosines[band]; //accumulate in phase amplitude
                    quadrature+=activeWeights[active]*steeringCaches[element].sines[band]; //accumulate in quadrature phase amplitude
                }
                // The weighted vector sum of unit phasors gives a combined phase that does not
                // depend on wrap-around, so it serves as the reference for unwrapping each element
                // below.
                combined[band]=FastMath.Atan2Fast((float)(quadrature),(float)(inPhase)); //calculate the overall phase
            }
            bool any=false;
            for(int active=0;active<activeIndices.Length;active++){ //sum the per input loudspeaker calculation
                int element=activeIndices[active];
                for(int band=0;band<bandCount;band++){ //according to their weightings
                    double overall=combined[band]; //enforce a continuous phase response
                    double elementPhase=steeringCaches[element].phases[band];
                    // Shift each element phase by a full turn so it lies within pi of the combined
                    // phase before averaging; without this, phases near +pi and -pi would average
                    // to about zero.
                    if(overall-elementPhase>Math.PI){
                        elementPhase+=2.0*Math.PI;
                    }
                    if(overall-elementPhase<-Math.PI){
                        elementPhase-=2.0*Math.PI;
                    }
                    double weight=activeWeights[active];
                    // Elements still more than 0.8*pi away from the combined phase are faded
                    // linearly, reaching zero weight at pi; e.g. a gap of 0.9*pi gives half
                    // weight.
                    if(Math.Abs(overall-elementPhase)>Math.PI*0.8){
                        weight*=(Math.PI-Math.Abs(overall-elementPhase))*(1.0/(Math.PI*0.2));
                    }
                    weightSums[band]+=weight;
                    phases[band]+=elementPhase*weight; //sum phase
                    // Amplitudes are summed with the original weights, not the faded ones, so
                    // fading only affects the phase average.
                    levels[band]+=activeWeights[active]*elementCaches[element].responses[band]; //sum amplitude
                }
                any=true;
            }
            for(int band=0;band<bandCount;band++){ //generate input-to-output scale phase from the groupwise phase response
                // Weighted mean phase in cycles with the weighted delay added back; a band whose
                // weight sum is zero divides by zero here.
                double cycles=phases[band]/weightSums[band]*(1.0/(2.0*Math.PI))+phaseFrequencies[band]*delay;
                phases[band]=2.0*Math.PI*(cycles-Math.Round(cycles));
            }
            // With no usable element, levels stay at -200 so the output is silent rather than
            // zero.
            if(!any){
                for(int band=0;band<bandCount;band++){
                    levels[band]=-200.0;
                    phases[band]=0.0;
                }
            }
            ((IDirectivityData)output).kmfi(calcAxis,levels,phases,delay); //set the loudspeaker with the combined delay in seconds
            ((IDirectivityData)output).kmgl(axis); //mask it by its bandwidth
        }
        public ArrayElement CreateElementResponse(double altitude,double azimuth,FrequencyAxis axis){ //generate and return the loudspeaker on given frequency scale
            ArrayElement element=new ArrayElement(axis);
            ComputeBeam(altitude,azimuth,axis,element);
            return element;
        }
        public void FindBeamAngles(double altitude,FrequencyAxis axis,double bandwidth,bool reverse,double threshold,out double[] angles){ //find the angles at which the level crosses the threshold
            angles=new double[axis.lwgg];
            double level=0.0;
            double phase=0.0;
            double[] previous=new double[axis.lwgg];
            ArrayElement response=null;
            double maxAngle=180.0;
            double step=5.0;
            // 37 steps of 5 degrees from 0 to 180 inclusive.
            for(int stepCount=(int)Math.Round(maxAngle/step)+1,stepIndex=0;stepIndex<stepCount;stepIndex++){
                double angle=(reverse?(stepCount-1-stepIndex):stepIndex)*step*Math.PI/180.0;
                response=CreateElementResponse(altitude,angle,axis);
                for(int band=0;band<axis.lwgg;band++){
                    // Every band starts at 180, which also marks it as not yet found; a band keeps
                    // 180 if the threshold is never crossed.
                    if(stepIndex==0){
                        angles[band]=(float)maxAngle;
                    }
                    if(angles[band]==(float)maxAngle){
                        ((IDirectivityData)response).kmgg(((AxisLabeler)axis).djyx(band),bandwidth,out level,out phase);
                        if(reverse){
                            if(level>threshold){
                                if(stepIndex>0){
                                    // The previous sample lies one step further, since the sweep
                                    // runs downwards in reverse mode; pi/(stepCount-1) equals the
                                    // 5-degree step.
                                    double previousAngle=angle+Math.PI/(stepCount-1);
                                    // Linear interpolation between the last two samples for the
                                    // angle where the level equals the threshold.
                                    angles[band]=(float)((angle+(previousAngle-angle)*(threshold-level)/(previous[band]-level))*180.0/Math.PI);
                                }
                                else{
                                    // A crossing already on the first sample gives that angle with
                                    // no interpolation.
                                    angles[band]=(float)((angle*180.0)/Math.PI);
                                }
                            }
                        }
                        else{
                            if(level<threshold){
                                if(stepIndex>0){
                                    double previousAngle=angle-Math.PI/(stepCount-1);
                                    angles[band]=(float)((angle+(previousAngle-angle)*(threshold-level)/(previous[band]-level))*180.0/Math.PI);
                                }
                                else{
                                    angles[band]=(float)((angle*180.0)/Math.PI);
                                }
                            }
                        }
                        previous[band]=level;
                    }
                }
            }
        }
        public void WriteTo(IBinaryWriter writer){
            BlockWriter block=new BlockWriter(writer);
            block.swic();
            short version=1;
            writer.sksi(version);
            short revision=0;
            writer.sksi(revision);
            int flags=0;
            // Bit 0 holds fitWholeBalloon; ReadFrom reads the same bit.
            flags|=fitWholeBalloon?1:0;
            writer.sksj(flags);
            geometry.WriteTo(writer);
            if(elements!=null){
                writer.sksj(elements.Length);
                for(int index=0;index<elements.Length;index++){
                    ((IDirectivityData)elements[index]).WriteTo(writer);
                }
            }
            else{
                writer.sksj(0);
            }
            // Closing the block lets the reader skip to start plus length whatever it has
            // consumed.
            block.swid();
        }
        public int ReadFrom(IBinaryReader reader){
            long start=reader.sksf();
            int length=reader.skst();
            // A length of zero or less means there is no usable block, and nothing is skipped.
            if(length<=0){
                return -1;
            }
            short version=reader.sksr();
            if(version<0||version>1){
                reader.sksg(start+length);
                return -1;
            }
            short revision=reader.sksr();
            if(revision>=0){
                int flags=reader.skst();
                fitWholeBalloon=(flags&1)!=0;
                cacheInvalid=true;
                geometry=new AcousticMath.AngleGrid();
                if(geometry.ReadFrom(reader)!=0){
                    reader.sksg(start+length);
                    return -1;
                }
                int count=reader.skst();
                // The element count has to match the grid size, because elements are addressed by
                // grid index.
                if(count>0&&count!=geometry.ddxr()){
                    reader.sksg(start+length);
                    return -1;
                }
                if(count<=0){
                    elements=null;
                }
                else{
                    elements=new ArrayElement[count];
                    for(int index=0;index<count;index++){
                        // Version 0 stored each element as a grid that is wrapped here; version 1
                        // stores the element itself.
                        if(version==0){
                            SerializedGrid grid=new SerializedGrid(FilterPresets.jnxg(FilterPresets.AxisPreset.Default));
                            if(grid.ReadFrom(reader)!=0){
                                reader.sksg(start+length);
                                return -1;
                            }
                            elements[index]=new ArrayElement(grid);
                        }
                        else{
                            elements[index]=new ArrayElement(FilterPresets.jnxg(FilterPresets.AxisPreset.Default));
                            if(((IDirectivityData)elements[index]).ReadFrom(reader)!=0){
                                reader.sksg(start+length);
                                return -1;
                            }
                        }
                    
                    }
                }
            }
            // Always seeks to the end of the block, so unread trailing data from newer revisions
            // is skipped.
            reader.sksg(start+length);
            return 0;
        }
        internal static class FastMath{ //an inline replacement for System.Math.Atan2
            const float HalfPi=(float)(Math.PI*0.5);
            const float NegativeHalfPi=(float)(-Math.PI*0.5);

            /// <summary>
            /// Below 1e-14 in x the result is taken as plus or minus pi/2, or zero when y is zero
            /// too, rather than dividing by near zero.
            /// </summary>
            public static float Atan2Fast(float y,float x){
                if(Math.Abs(x)<1e-14f){
                    if(y>0.0f){
                        return HalfPi;
                    }
                    if(y<0.0f){
                        return NegativeHalfPi;
                    }
                    return 0.0f;
                }
                float angle=AtanRatio(y,x);
                if(x>=0.0f){
                    return angle;
                }
                // For negative x the result is moved by pi into the left half-plane, keeping the
                // range -pi..pi.
                if(y>=0.0){
                    return (float)(angle+Math.PI);
                }
                return (float)(angle-Math.PI);
            }

            public static float AtanRatio(float y,float x){
                // The polynomial is only fitted for ratios within -1..1, so the larger magnitude
                // is always the divisor and the result is taken from pi/2.
                bool swapped=Math.Abs(x)<Math.Abs(y);
                float ratio;
                if(swapped){
                    ratio=x/y;
                }
                else{
                    ratio=y/x;
                }
                float approximation=ArcTanPoly(ratio);
                float result;
                if(swapped){
                    result=(ratio>=0.0f?HalfPi:NegativeHalfPi)-approximation;
                }
                else{
                    result=approximation;
                }
                return result;
            }
            
            public static float ArcTanPoly(float value){
                // Odd polynomial approximation of atan on -1..1; at 1 it gives about 0.7804, close
                // to pi/4.
                return (0.9723941f + -0.19194795f * value * value) * value;
            }

        }
        struct SteeringCache{ //struct for loudspeaker phase calculation bufffers
            public double[] phases; //output sphere loudspeaker phase per output scale band
            public double[] sines; //output sphere loudspeaker sine of phase per output scale band
            public double[] cosines; //output sphere loudspeaker cosine of phase per output scale band
        }
        struct ElementCache{ //struct for individual loudspeaker calculation bufffers
            public double[] responses; //input sphere loudspeaker amplitude per output scale band
            public double[] phaseResponse; //input sphere loudspeaker phase per output scale band
            public double delay; //input sphere loudspeaker delay
        }
    }
}
