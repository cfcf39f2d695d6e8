/*
 * Defines data contracts for a company's rack list and a device registration record. Each class is
 * a plain property bag with no logic, and only members marked DataMember are serialized, under the
 * key given in Name. No Order is set, so members are written in alphabetical order of those names.
 */
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

namespace ObsaRen
{
    [DataContract]
    public class objCompanyRackList
    {
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }

        [DataMember(Name = "cmp_id")]
        public int cmp_id { get; set; }

        [DataMember(Name = "cmp_name")]
        public string cmp_name { get; set; }

        /// <summary>
        /// The serializer does not run constructors, so this list is null, not empty, when the
        /// input omits it, and readers should check it before iterating.
        /// </summary>
        [DataMember(Name = "RackList")]
        public List<objRackList> RackList { get; set; }
    }

    [DataContract]
    public class objRackList
    {
        [DataMember(Name = "rack_id")]
        public int rack_id { get; set; }
        
        [DataMember(Name = "rack_name")]
        public string rack_name { get; set; }

        [DataMember(Name = "rack_parentrackid")]
        public int rack_parentrackid { get; set; }

        [DataMember(Name = "device_mapped")]
        public bool device_mapped { get; set; }
    }

    [DataContract]
    public class objRegisterDevice
    {
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }
        
        [DataMember(Name = "DeviceName")]
        public string DeviceName { get; set; }

        [DataMember(Name = "CompanyID")]
        public int CompanyID { get; set; }

        [DataMember(Name = "CompanyName")]
        public string CompanyName { get; set; }

        /// <summary>
        /// Rack ids travel as one string rather than a list, so their separator and format are
        /// fixed only by the code that writes and reads this member.
        /// </summary>
        [DataMember(Name = "RackIds")]
        public string RackIds { get; set; }

        [DataMember(Name = "ShowLogin")]
        public bool ShowLogin { get; set; }
        
        [DataMember(Name = "URL")]
        public string URL { get; set; }

        [DataMember(Name = "BrowserAccessURL")]
        public string BrowserAccessURL { get; set; }
                
        [DataMember(Name = "LoginURL")]
        public string LoginURL { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }

        [DataMember(Name = "Error")]
        public bool Error { get; set; }        

        [DataMember(Name = "Registered")]
        public bool Registered { get; set; }

        [DataMember(Name = "Modifieddata")]
        public bool Modifieddata { get; set; }
    }

}
