using s3;
namespace GllFormat{
    public class ArraySettings:IDescribable,BinaryRecord{ //configuration class
        const int OrderLimit=30; //order upper limit
        bool lateralCorrelations; //include lateral correlations
        bool positiveWeights; //all positive order weightings
        /// <summary>
        /// All three tables have exactly OrderLimit entries; ReadFrom rejects any other count.
        /// </summary>
        double[] polyharmonicWeights=new double[OrderLimit]; //polyharmonic order weights
        double[] polynomialWeights=new double[OrderLimit]; //polynomial order weights
        double[] cutOffTimes=new double[OrderLimit]; //polynomial order cut-off times in milliseconds
        string note=""; //a note about this configuration
        public ArraySettings(){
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
        public void WriteTo(IBinaryWriter writer){ //save to buffer
            BlockWriter block=new BlockWriter(writer);
            block.swic();
            short version=0;
            writer.sksi(version);
            short revision=0;
            writer.sksi(revision);
            // Written as -1 and ignored when read, but the slot has to stay so the layout matches
            // ReadFrom.
            int reserved=-1;
            writer.sksj(reserved);
            int flags=0;
            flags|=lateralCorrelations?1:0;
            // Bit 0 is lateralCorrelations and bit 1 is positiveWeights, matching the masks in
            // ReadFrom.
            flags|=positiveWeights?2:0;
            writer.sksj(flags);
            writer.sksj(polyharmonicWeights.Length);
            for(int index=0;index<polyharmonicWeights.Length;index++){
                writer.sksm(polyharmonicWeights[index]);
            }
            writer.sksj(polynomialWeights.Length);
            for(int index=0;index<polynomialWeights.Length;index++){
                writer.sksm(polynomialWeights[index]);
            }
            writer.sksj(cutOffTimes.Length);
            for(int index=0;index<cutOffTimes.Length;index++){
                writer.sksm(cutOffTimes[index]);
            }
            writer.sksn(note);
            block.swid();
        }
        public int ReadFrom(IBinaryReader reader){ //restore from buffer
            long start=reader.sksf();
            int length=reader.skst();
            if(length<=0){
                return -1;
            }
            short version=reader.sksr();
            // Only version 0 is accepted; any other version skips the whole block.
            if(version<0||version>0){ 
                reader.sksg(start+length);
                return -1;
            }
            short revision=reader.sksr();
            if(revision>=0){
                int reserved=reader.skst();
                int flags=reader.skst();
                lateralCorrelations=(flags&1)!=0;
                positiveWeights=(flags&2)!=0;
                int count=0;
                count=reader.skst();
                // On a count mismatch it returns without seeking to the block end, so the reader
                // stays mid-block; fields already read keep their new values.
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<polyharmonicWeights.Length;index++){
                    polyharmonicWeights[index]=reader.sksw();
                }
                count=reader.skst();
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<polynomialWeights.Length;index++){
                    polynomialWeights[index]=reader.sksw();
                }
                count=reader.skst();
                if(count!=OrderLimit){
                    return -1;
                }
                for(int index=0;index<cutOffTimes.Length;index++){
                    cutOffTimes[index]=reader.sksw();
                }
                note=reader.sksx();
            }
            // Seeks to the block end so data added by later revisions is skipped.
            reader.sksg(start+length);
            return 0;
        }
    }
}
