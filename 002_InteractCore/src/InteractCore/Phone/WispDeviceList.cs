/*
 * Maps a JSON device list object with the keys devType, selected and devList onto properties for
 * DataContract serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fensatix.Interact.Phone
{
    [DataContract]
    public class WispDeviceList
    {  
        private string _devType;
        private string _selected;
        /// <summary>
        /// There is no initializer, and DataContractJsonSerializer does not run constructors.
        /// DevList is null when the JSON has no devList key, so callers must check before
        /// enumerating it.
        /// </summary>
        private List<string> _devList;

        public WispDeviceList()
        { 
        }

        [DataMember(Name = "devType")]
        public string DevType
        {
            get { return _devType; }  
            set { _devType = value; } 
        }

        [DataMember(Name = "selected")]
        public string Selected
        {
            get { return _selected; }  
            set { _selected = value; } 
        }

        [DataMember(Name = "devList")]
        public List<string> DevList
        {
            get { return _devList; }  
            set { _devList = value; } 
        }
    }
}
