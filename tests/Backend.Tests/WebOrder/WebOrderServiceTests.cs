using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// OrderService.svc, the REST service of the mobile app (JSON over webHttpBinding).
    /// </summary>
    [Collection("WebOrder site")]
    public class WebOrderServiceTests
    {
        private readonly WebOrderSite site;

        public WebOrderServiceTests(WebOrderSite site)
        {
            this.site = site;
        }

        private const string Order = "{\"ListOrderContract\":[{\"OrderDate\":\"2026-12-13 10:30:00\",\"OrderRemark\":\"from the app\",\"ProductMRP\":55,\"ProductSaleRate\":42,"
            + "\"BillNo\":1,\"CustomerCode\":102,\"OrderCount\":6,\"OrderNo\":0,\"UniqueOrderNo\":\"APP-0001\",\"ProductCode\":1002,\"SyncStatus\":\"0\",\"UserId\":1,"
            + "\"Visittype\":\"VD\",\"prodcompanyid\":1,\"Custcompanyid\":1,\"GeneratedBy\":\"M\",\"longitude\":\"80.2\",\"latitude\":\"13.0\",\"longitude_latitude_Address\":\"Chennai\"}]}";

        [Fact]
        public void Mobile_app_order_is_saved_once()
        {
            Browser app = site.NewBrowser();

            JObject saved = (JObject)JArray.Parse(app.PostJson("OrderService.svc/SavePlaceOrder", Order))[0];
            JObject again = (JObject)JArray.Parse(app.PostJson("OrderService.svc/SavePlaceOrder", Order))[0];

            Assert.Equal("APP-0001", (string)saved["Saved_OrderNumber"]);
            Assert.Equal("APP-0001", (string)again["Duplicate_OrderNumber"]);
            Assert.Equal(1L, System.Convert.ToInt64(site.Scalar("select count(*) from salesorder_header where soh_weborderno = 'APP-0001'")));
        }
    }
}
