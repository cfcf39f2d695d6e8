/*
 * The constructor writes to the console the DataMember Name of each public property of the given
 * type. Properties without that attribute print nothing, and the object keeps no state.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.Runtime.Serialization;
using Calleria.Activation;
namespace RenlaTro
{
    public class getMemberCollection
    {
        public getMemberCollection(Type objName)
        {
            PropertyInfo[] properties = objName.GetProperties();
            foreach (PropertyInfo property in properties)
            {
                object[] attributes = property.GetCustomAttributes(typeof(DataMemberAttribute), true);
                foreach (DataMemberAttribute dataMember in attributes)
                {
                    Console.WriteLine(dataMember.Name);
                }
            }
        }
    }
}
