using ALSAZO.Base.Interfaces;
using ALSAZO.Base.MemoryStream;
namespace EASE.Base.GLL{
    public class BandPowerDefinition:ISaveable,ILoadable{ //configuration class
        const int OrderLimit=30; //order upper limit
        bool lateralCorrelations; //include lateral correlations
        bool positiveWeights; //all positive order weightings
        /// <summary>
        /// All three tables have exactly OrderLimit entries; LoadFromSource rejects any other count.
        /// </summary>
        double[] polyharmonicWeights=new double[OrderLimit]; //polyharmonic order weights
        double[] polynomialWeights=new double[OrderLimit]; //polynomial order weights
        double[] cutOffTimes=new double[OrderLimit]; //polynomial order cut-off times in milliseconds
        string note=""; //a note about this configuration
        public BandPowerDefinition(){
            for(int index=0;index<OrderLimit;index++){
                // Defaults: 40 for polyharmonic weights, 80 for polynomial weights and 160 ms for
                // cut-off times at every order.
                polyharmonicWeights[index]=40.0;
                polynomialWeights[index]=80.0;
                cutOffTimes[index]=160.0;
            }
            positiveWeights=false;
            lateralCorrelations=false;
        }
        public bool Enabled{ //include lateral correlations
            get{return lateralCorrelations;}
            set{lateralCorrelations=value;}
        }
        public double[] PolyharmonicWeights{ //polyharmonic order weights
            get{return polyharmonicWeights;}
        }
        public double[] PolynomialWeights{ //polynomial order weights
            get{return polynomialWeights;}
        }
        public double[] UpperLimits{ //polynomial order cut-off times in milliseconds
            get{return cutOffTimes;}
        }
        public bool Locked{ //all positive order weightings
            get{return positiveWeights;}
            set{positiveWeights=value;}
        }
        public string Comment{ //comment
            get{return note;}
            set{note=value;}
        }
        public void SaveToTarget(ISaveTarget writer){ //save to buffer
            SaveSegment32 block=new SaveSegment32(writer);
            block.Open();
            short version=0;
            writer.PutInt16(version);
            short revision=0;
            writer.PutInt16(revision);
            // Written as -1 and ignored when read, but the slot has to stay so the layout matches
            // LoadFromSource.
            int reserved=-1;
            writer.PutInt32(reserved);
            int flags=0;
            flags|=lateralCorrelations?1:0;
            // Bit 0 is lateralCorrelations and bit 1 is positiveWeights, matching the masks in
            // LoadFromSource.
            flags|=positiveWeights?2:0;
            writer.PutInt32(flags);
            writer.PutInt32(polyharmonicWeights.Length);
            for(int index=0;index<polyharmonicWeights.Length;index++){
                writer.PutDouble(polyharmonicWeights[index]);
            }
            writer.PutInt32(polynomialWeights.Length);
            for(int index=0;index<polynomialWeights.Length;index++){
                writer.PutDouble(polynomialWeights[index]);
            }
            writer.PutInt32(cutOffTimes.Length);
            for(int index=0;index<cutOffTimes.Length;index++){
                writer.PutDouble(cutOffTimes[index]);
            }
            writer.PutString(note);
            block.Close();
        }
        public int LoadFromSource(ILoadSource reader){ //restore from buffer
            long start=reader.GetAddr();
            int length=reader.GetInt32();
            if(length<=0){
                return -1;
            }
            short version=reader.GetInt16();
            // Only version 0 is accepted; any other version skips the whole block.
            if(version<0||version>0){ 
                reader.SetAddr(start+length);
                return -1;
            }
            short revision=reader.GetInt16();
            if(revision>=0){
                int reserved=reader.GetInt32();
                int flags=reader.GetInt32();
                lateralCorrelations=(flags&1)!=0;
                positiveWeights=(flags&2)!=0;
                int count=0;
                count=reader.GetInt32();
                // On a count mismatch it returns without seeking to the block end, so the reader
                // stays mid-block; fields already read keep their new values.
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<polyharmonicWeights.Length;index++){
                    polyharmonicWeights[index]=reader.GetDouble();
                }
                count=reader.GetInt32();
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<polynomialWeights.Length;index++){
                    polynomialWeights[index]=reader.GetDouble();
                }
                count=reader.GetInt32();
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<cutOffTimes.Length;index++){
                    cutOffTimes[index]=reader.GetDouble();
                }
                note=reader.GetString();
            }
            // Seeks to the block end so data added by later revisions is skipped.
            reader.SetAddr(start+length);
            return 0;
        }
    }
}
