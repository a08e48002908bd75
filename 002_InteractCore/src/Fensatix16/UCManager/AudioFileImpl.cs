using App;


namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Wave file that stores its audio as G711 u-law.  The samples are converted
    /// through a lookup table that is scaled by the current volume setting.
    /// </summary>
    public class G711AudioFile : AudioFileImpl
    {
        public G711AudioFile(string path, string userName) : base(path, userName) {}

        /// <summary>
        /// Creates the G711 conversion lookup table
        /// </summary>
        protected override void CreateLookupTable()
        {
            for (int i = ConstantTable.GetInt32(36433); i < ConstantTable.GetInt32(36445); i += ConstantTable.GetInt32(36441))
            {
                //Store the volume-scaled value in the lookup table
                AudioLookup[i] = AudioLinear2ULaw(AudioUlaw2Linear((byte)i) * AudioFileImpl.Volume / ConstantTable.GetInt32(36437));
            }
        }

        protected override void WriteHeaderType()
        {
            FStream.WriteByte((byte)WavFormat.G711AULaw);
        }
    }//End of class
}//End of namespace
