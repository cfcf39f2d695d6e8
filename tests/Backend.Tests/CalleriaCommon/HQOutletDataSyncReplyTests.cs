using System;
using System.Collections.Generic;
using System.Data;
using Calleria.DataSync;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.CalleriaCommon
{
    public class HQOutletDataSyncReplyTests
    {
        // The HQ server answers a GET of the HQ-outlet sync with one object {"data": "<rows as JSON text>",
        // "exception": ""}; HQOutletDataSyncProcess reads it as a one-row table, then counts (or saves) the rows of
        // "data" (the manual "Get count" of the sync list).
        [Fact]
        public void HQReplyObjectGivesDataAndExceptionThenRowsOfData()
        {
            string reply = "{\"data\":\"[{\\\"pm_id\\\":1,\\\"pm_name\\\":\\\"Tea\\\"},{\\\"pm_id\\\":2,\\\"pm_name\\\":\\\"Rice\\\"}]\",\"exception\":\"\"}";

            DataTable dts = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(reply);

            Assert.Equal(1, dts.Rows.Count);
            Assert.Equal("", dts.Rows[0]["exception"].ToString());
            List<DataTable> rows = new DynamicJsonArray().ToDatatable(dts.Rows[0]["data"].ToString());
            Assert.Equal(2, rows[0].Rows.Count);
            Assert.Equal("Rice", rows[0].Rows[1]["pm_name"].ToString());
        }

        // The spaces the reader takes out between JSON items stay inside a value ("12, Main Road").
        [Fact]
        public void ValueWithCommaAndSpaceKeepsItsText()
        {
            DataTable dts = Convertion.nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject("[ {\"pm_id\": 1, \"pm_address\": \"12, Main Road\" } ]");

            Assert.Equal("12, Main Road", dts.Rows[0]["pm_address"].ToString());
        }

        // A child table that cannot be built (here its numeric key column cannot take the header's empty key) reaches
        // the caller as an error, not as a child table that is silently missing.
        [Fact]
        public void ChildArrayThatFailsToBuildThrows()
        {
            string json = "[{\"orderid\":null,\"items\":[{\"orderid\":7,\"qty\":1}]}]";

            Assert.ThrowsAny<Exception>(() => new CalleriaJson().JsonToDataTable(json, "orderid"));
        }

        // The rewrite of empty arrays ("[ ]" -> "[{}]") leaves a value that holds brackets as it is.
        [Fact]
        public void ValueWithBracketsKeepsItsText()
        {
            List<listJsonDataTable> tables = new CalleriaJson().JsonToDataTable("[{\"weborderno\":\"TP-1\",\"remarks\":\"[ urgent ] []\"}]", "weborderno");

            Assert.Equal("[ urgent ] []", tables[tables.Count - 1].jsonData.Rows[0]["remarks"].ToString());
        }
    }
}
