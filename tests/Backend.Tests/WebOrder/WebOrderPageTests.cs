using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Backend.Tests.WebOrder
{
    /// <summary>
    /// The web order site's pages, driven as a browser drives them (GET, then the form posted back by a button).
    /// </summary>
    [Collection("WebOrder site")]
    public class WebOrderPageTests
    {
        private readonly WebOrderSite site;

        public WebOrderPageTests(WebOrderSite site)
        {
            this.site = site;
        }

        [Fact]
        public void Database_setup_stays_behind_the_CRM_login_which_refuses()
        {
            Browser browser = site.NewBrowser();
            browser.Get("ConfigDBSettings.aspx");

            browser.Submit("ConfigDBSettings.aspx", new Dictionary<string, string> { { "txtUserID", "4711" }, { "txtPwd", "secret" }, { "btnLogin", "Login" } });

            Assert.Equal("Enter a Valid Username and Password", browser.Text("lblError"));
            Assert.DoesNotContain("txtServerIP", browser.Page);
        }

        [Fact]
        public void Database_settings_are_not_saved_without_the_CRM_login()
        {
            string ini = File.ReadAllText(Path.Combine(site.SitePath, "..", "WebConfig.ini"));
            Browser browser = site.NewBrowser();
            browser.Get("ConfigDBSettings.aspx");

            browser.Submit("ConfigDBSettings.aspx", new Dictionary<string, string> { { "txtServerIP", "127.0.0.1" }, { "txtInstanceName", "" },
                { "txtPort", Regex.Match(ini, @"Port=(\d+)").Groups[1].Value }, { "txtDatabaseName", "calleria" }, { "txtSQLUserId", "sa" }, { "txtSQLPassword", "sa" }, { "btnLoginWO", "Save" } });

            Assert.Equal("ConfigDBSettings.aspx", browser.Url);
            Assert.Contains("Please log in first.", browser.Page);
        }

        [Fact]
        public void Logout_ends_the_login_and_the_main_page_then_goes_to_the_login()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            browser.Submit("MainPage.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "LinkLogout" } });

            browser.Get("Outstand.aspx?tag=outstanding");
            Assert.DoesNotContain(">B/1<", browser.Page);
            Assert.Equal("login.aspx", browser.Url.ToLower());

            browser.Get("MainPage.aspx");
            Assert.Equal("login.aspx", browser.Url.ToLower());
        }

        [Fact]
        public void Customer_logs_in_to_the_main_page_with_its_menu()
        {
            Browser browser = site.NewBrowser();

            browser.LogIn("0", "cust1", "custpass");

            Assert.Equal("MainPage.aspx", browser.Url);
            Assert.Equal("City Medicals(101)", browser.Text("lblrepname"));
            Assert.Contains("id=\"orderpage\"", browser.Page);
            Assert.DoesNotContain("id=\"orderreport\"", browser.Page);
        }

        [Fact]
        public void Forged_session_cookie_logs_no_one_in()
        {
            // the home page shows the outstanding of whoever the session holds (1200.00 for customer 101)
            List<string> trusting = new List<string>();
            foreach (string page in new[] { "MainPage.aspx", "OrderPage.aspx", "Outstand.aspx?tag=outstanding", "unsaved.aspx", "Stockorder.aspx", "InvoiceBill.aspx",
                "frmusersettings.aspx" })
            {
                Browser browser = site.NewBrowser();
                browser.Cookies.Add(new Cookie("SessionValue", "101~C~1", "/", "127.0.0.1"));
                browser.Get(page);
                browser.Get("Homepage.aspx");
                if (browser.Text("lbloutstand") == "1200.00")
                {
                    trusting.Add(page);
                }
            }

            Assert.True(trusting.Count == 0, string.Join(", ", trusting));
        }

        [Fact]
        public void Login_cookie_restores_the_session_after_the_session_ends()
        {
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");
            Browser later = site.NewBrowser();
            later.Cookies.Add(browser.Cookies.GetCookies(new Uri("http://127.0.0.1:" + site.Port + "/"))["SessionValue"]);

            later.Get("Outstand.aspx?tag=outstanding");

            Assert.Contains(">B/1<", later.Page);
        }

        [Fact]
        public void Wrong_CRM_admin_password_opens_no_admin_panel()
        {
            Browser browser = site.NewBrowser();
            browser.Get("login.aspx");
            browser.Submit("login.aspx", new Dictionary<string, string> { { "hfheading", "CRM" }, { "txtadminpanelusername", "4711" }, { "txtadminpanelpassword", "wrong" }, { "btnadminlogin", "Login" } });

            browser.Get("admindefault.aspx");

            Assert.Equal("login.aspx", browser.Url);
        }

        [Fact]
        public void Wrong_password_gets_the_sites_message()
        {
            Browser browser = site.NewBrowser();

            browser.LogIn("0", "cust1", "wrong");

            Assert.Equal("login.aspx", browser.Url);
            Assert.Equal("Enter a valid username/password", browser.Text("lberromessage"));
        }

        [Fact]
        public void Admin_logs_in_to_the_admin_panel()
        {
            Browser browser = site.NewBrowser();
            browser.Get("login.aspx");

            browser.Submit("login.aspx", new Dictionary<string, string> { { "hfheading", "Admin" }, { "txtadminpanelusername", "admin" }, { "txtadminpanelpassword", "adminpass" }, { "btnadminlogin", "Login" } });

            Assert.Equal("admindefault.aspx", browser.Url);
        }

        [Fact]
        public void Home_page_counts_todays_invoices_and_the_outstanding()
        {
            // an order of today is not one of yesterday's
            site.AddOrderOfToday(960, 0, 101, 101, "C", "TODAY-960", 42m);
            Browser browser = site.NewBrowser();
            browser.LogIn("0", "cust1", "custpass");

            browser.Get("Homepage.aspx");

            Assert.Equal("1", browser.Text("lblInvoice"));
            Assert.Equal("1200.00", browser.Text("lbloutstand"));
            Assert.Equal("0", browser.Text("lblyesterday"));
        }
    }
}
