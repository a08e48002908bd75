/*
 * Holds an audio device's enabled flag, volume and range bounds, all read-only after construction.
 * The parameterless constructor leaves Enabled false and Volume zero, with Min and Max taken from
 * constant-table lookups in the field initializers. The four-argument constructor overwrites all
 * four values.
 */
namespace Fensatix.Interact.Phone
{
    public class AudioDeviceData
    {
        private readonly int _volume;

        private readonly bool _enabled;

        private readonly int _min = App.ConstantTable.GetInt32(43976);

        private readonly int _max = App.ConstantTable.GetInt32(43980);

        public AudioDeviceData()
        {

        }

        public AudioDeviceData(bool enabled, int volume, int min, int max)
        {
            _enabled = enabled;
            _volume = volume;
            _min = min;
            _max = max;
        }

        public int Volume
        {
            get { return _volume; }
        }

        public int Min
        {
            get { return _min; }
        }

        public int Max
        {
            get { return _max; }
        }

        public bool Enabled
        {
            get { return _enabled; }
        }
    }
}
