/*
 * Exposes a script-callable web service that answers list-of-values lookups. BindLov reads a JSON
 * header and pulls out the lookup id, search text, filter column, filter value, query replacement,
 * company id and display options. It passes them together as one LovParameters object to
 * clsLOVCommon.GetLov and returns the rows that call produces.
 */
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System;
using System.Collections.Generic;
using Calleria.Tools.Common;
using System.Web.Script.Serialization;
using Calleria.Sales;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;

namespace Calleria
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Script.Services.ScriptService]
    public class LOVCommonService : System.Web.Services.WebService
    {
        #region LOV
        [WebMethod]
        public List<LovReturnValues> BindLov(string headerdata)
        {
            List<LovReturnValues> returnlist = new List<LovReturnValues>();
            try
            {
                // Removing every bracket turns a one-element array into a bare object that JObject
                // can parse; brackets inside values are removed as well.
                string headerjson = headerdata.Replace("[", "").Replace("]", "");
                string lhid = JObject.Parse(headerjson)["lhid"].ToString();
                string searchtext = JObject.Parse(headerjson)["searchparam"].ToString();
                string paramfiltercolumn = JObject.Parse(headerjson)["paramfiltercolumn"].ToString();
                // bool.Parse accepts only true or false, in any case. Any other multicheckbox
                // value throws, is logged, and the caller gets an empty list.
                bool multicheckbox = bool.Parse(JObject.Parse(headerjson)["multicheckbox"].ToString());
                string headervisible = JObject.Parse(headerjson)["headervisible"].ToString();
                string lovfilter = JObject.Parse(headerjson)["filtervalue"].ToString();
                string lovqueryreplace = JObject.Parse(headerjson)["queryreplace"].ToString();
                string cmpid = JObject.Parse(headerjson)["cmpid"].ToString();
                returnlist = clsLOVCommon.GetLov(new LovParameters() { filtertext = searchtext, cmpid = cmpid, lhid = lhid, lovfilter = lovfilter, lovqueryreplace = lovqueryreplace, multicheckbox = multicheckbox, paramfiltercolumn = paramfiltercolumn, headervisible = headervisible });

            }
            catch (Exception ex)
            {
                WebLog.writeLog(ex, null, null);
            }
            return returnlist;
        }
        #endregion LOV
    }
}
