using App;

namespace Fensatix.Interact.Phone
{
    public class PCMAudioFile : AudioFileImpl
    {
        public PCMAudioFile(string path, string userName) : base(path, userName) { }

        /// <summary>
        /// Creates the PCM volume scale table
        /// </summary>
        protected override void CreateLookupTable()
        {
            for (int i = ConstantTable.GetInt32(36453); i < ConstantTable.GetInt32(36473); i += ConstantTable.GetInt32(36469))
            {
                //Store the volume-scaled value in the lookup table
                AudioLookup[i] = (byte)((ConstantTable.GetInt32(36457) + AudioUlaw2Linear((byte)i) * AudioFileImpl.Volume / ConstantTable.GetInt32(36461)) / ConstantTable.GetInt32(36465));
            }
        }

        protected override void WriteHeaderType()
        {
            FStream.WriteByte((byte)WavFormat.GMS8K);
        }
    }//End of class
}//End of namespace
