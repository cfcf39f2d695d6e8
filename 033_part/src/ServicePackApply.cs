/*
 * Reports a version, an error flag and an error message; DataMember Name fixes each wire name.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

[DataContract]
public class ServicePackApply
{
    [DataMember(Name = "Version")]
    public string Version { get; set; }

    [DataMember(Name = "Error")]
    public bool Error { get; set; }

    [DataMember(Name = "ErrorMessage")]
    public string ErrorMessage { get; set; }
}
