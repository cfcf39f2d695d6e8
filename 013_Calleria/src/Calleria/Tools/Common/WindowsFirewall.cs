using NetFwTypeLib;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using System.Windows.Forms;
using System.Data;
using System.Net;

using System.Diagnostics;

namespace Calleria.Tools.Common
{
   /// <summary>
   /// Wraps the Windows Firewall COM interfaces and netsh to inspect and open the product's service
   /// ports; every firewall call needs rights to change firewall policy.
   /// </summary>
   public class WindowsFirewall
    {
       public enum RuleType
       {
          inBound = 0,
          outBound = 1,
       }

       public enum RuleProtocol
       {
           TCP = 6,
           UDP = 17,
       }

       /// <summary>
       /// Builds one row per product service, probes whether its assigned port is listening, and
       /// creates any missing inbound/outbound TCP and UDP allow rules. Per-step failures go into
       /// the row's ErrorLog column instead of stopping the loop, so one bad port does not hide the
       /// rest.
       /// </summary>
       public DataTable PortDetail()
       {
           DataTable tbl = new DataTable();
           try
           {
               DataColumn dcol = new DataColumn();
               dcol.ColumnName = "Service Name";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Default Port";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Assign Port";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Port Listener";
               dcol.DataType = typeof(Boolean);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Port Forwarding";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Rule Name TCP";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Rule Name UDP";
               dcol.DataType = typeof(string);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Inbound TCP";
               dcol.DataType = typeof(Boolean);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Inbound UDP";
               dcol.DataType = typeof(Boolean);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Outbound TCP";
               dcol.DataType = typeof(Boolean);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "Firewall Outbound UDP";
               dcol.DataType = typeof(Boolean);
               tbl.Columns.Add(dcol);

               dcol = new DataColumn();
               dcol.ColumnName = "ErrorLog";
               dcol.DataType = typeof(String);
               tbl.Columns.Add(dcol);

               // Column order in each object array must match the order the columns were added
               // above; the two SQL rows use fixed ports and are not read from the ini file.
               tbl.Rows.Add(new object[] { "SQL VSTPL", "1433", "1433", false, "Check", "DORREZO_DFASQLTCP", "DORREZO_DFASQLUDP", false, false, false, false, "" });
               tbl.Rows.Add(new object[] { "SQL VSTPL", "6263", "6263", false, "Check", "DORREZO_SQLTCP", "DORREZO_SQLUDP", false, false, false, false, "" });
               // A blank ini value is replaced by the default and written back, so later runs and
               // other readers of InstallSettings see the same port the rules were created for.
               string webreportport = SetupConfigIni.read("ServerWebReport", "InstallSettings");
               if (webreportport.Trim().Equals(""))
               {
                   webreportport = "7273";
                   SetupConfigIni.write("ServerWebReport", webreportport,"InstallSettings");
               }
               tbl.Rows.Add(new object[] { "Web Report", "7273",webreportport, false, "Check", "DORREZO_WRTCP", "DORREZO_WRUDP", false, false, false, false, "" });
               webreportport = SetupConfigIni.read("WebAppPort", "InstallSettings");
               if (webreportport.Trim().Equals(""))
               {
                   webreportport = "8283";
                   SetupConfigIni.write("WebAppPort", webreportport, "InstallSettings");
               }
               tbl.Rows.Add(new object[] { "Web Order", "8283", webreportport, false, "Check", "DORREZO_WOTCP", "DORREZO_WOUDP", false, false, false, false, "" });
               webreportport = SetupConfigIni.read("ServerIISPort", "InstallSettings");
               if (webreportport.Trim().Equals(""))
               {
                   webreportport = "9293";
                   SetupConfigIni.write("ServerIISPort", webreportport, "InstallSettings");
               }
               tbl.Rows.Add(new object[] { "Server IIS", "9293", webreportport, false, "Check", "DORREZO_IISTCP", "DORREZO_IISUDP", false, false, false, false, "" });
               webreportport = SetupConfigIni.read("BiznsNowPort", "InstallSettings");
               if (webreportport.Trim().Equals(""))
               {
                   webreportport = "9294";
                   SetupConfigIni.write("BiznsNowPort", webreportport, "InstallSettings");
               }
               tbl.Rows.Add(new object[] { "BiznsNow", "9294", webreportport, false, "Check", "DORREZO_BIZNSNOWTCP", "DORREZO_BIZNSNOWUDP", false, false, false, false, "" });
               webreportport = SetupConfigIni.read("VSTHQSPort", "InstallSettings");
               if (webreportport.Trim().Equals(""))
               {
                   webreportport = "7274";
                   SetupConfigIni.write("VSTHQSPort", webreportport, "InstallSettings");
               }
               tbl.Rows.Add(new object[] { "HQ Server", "7274", webreportport, false, "Check", "DORREZO_HQSTCP", "DORREZO_HQSUDP", false, false, false, false, "" });
               string errorLog;

               string portStr,ruleNameTCP,ruleNameUDP;
               Boolean ruleResult;
               foreach (DataRow dr in tbl.Rows)
               {
                   // Assign Port is the value used for the rules, so a port changed in the ini
                   // file gets a separate check against the stored LocalPorts.
                   errorLog = ""; portStr = dr["Assign Port"].ToString(); 
                   ruleNameTCP = dr["Firewall Rule Name TCP"].ToString();
                   ruleNameUDP = dr["Firewall Rule Name UDP"].ToString();
                   // Reset per row; otherwise a true from the previous row would survive a failed
                   // check and skip rule creation.
                   ruleResult = false;

                   // Convert.ToInt32 throws on a non-numeric ini value; that is logged and Port
                   // Listener stays false.
                   try { dr["Port Listener"] = CheckPortListener(Convert.ToInt32(portStr)); }
                   catch(Exception ex) { errorLog += "Port listener error is " + ex.Message + Environment.NewLine; }
                   

                   //Inbound TCP
                   try { ruleResult = CheckRuleName(ruleNameTCP, portStr, RuleType.inBound, RuleProtocol.TCP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound TCP Rule Name Check " + ruleNameTCP + " error is " + ex.Message + Environment.NewLine; }
                   // If the check above threw, ruleResult is still false and a create is
                   // attempted, which can add a duplicate rule with the same name.
                   try { if (!ruleResult) { PortCreate(ruleNameTCP, portStr, RuleType.inBound, RuleProtocol.TCP); } }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound TCP Rule Name " + ruleNameTCP + " create error is " + ex.Message + Environment.NewLine; }
                   // Re-checked after the create so the column reports what actually exists, not
                   // that the create call returned.
                   try { ruleResult = CheckRuleName(ruleNameTCP, portStr, RuleType.inBound, RuleProtocol.TCP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound TCP Rule Name " + ruleNameTCP + " Check error is " + ex.Message + Environment.NewLine; }
                   // The same TCP rule name is used for both directions; CheckRuleName tells them
                   // apart by Direction.
                   dr["Firewall Inbound TCP"] = ruleResult;
                   //Inbound UDP
                   try { ruleResult = CheckRuleName(ruleNameUDP, portStr, RuleType.inBound, RuleProtocol.UDP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound UDP Rule Name Check " + ruleNameUDP + " error is " + ex.Message + Environment.NewLine; }
                   try { if (!ruleResult) { PortCreate(ruleNameUDP, portStr, RuleType.inBound, RuleProtocol.UDP); } }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound UDP Rule Name " + ruleNameUDP + " create error is " + ex.Message + Environment.NewLine; }
                   try { ruleResult = CheckRuleName(ruleNameUDP, portStr, RuleType.inBound, RuleProtocol.UDP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Inbound UDP Rule Name Check " + ruleNameUDP + " error is " + ex.Message + Environment.NewLine; }
                   dr["Firewall Inbound UDP"] = ruleResult;

                   //Outbound TCP
                   try { ruleResult = CheckRuleName(ruleNameTCP, portStr, RuleType.outBound, RuleProtocol.TCP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound TCP Rule Name Check " + ruleNameTCP + " error is " + ex.Message + Environment.NewLine; }
                   try { if (!ruleResult) { PortCreate(ruleNameTCP, portStr, RuleType.outBound, RuleProtocol.TCP); } }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound TCP Rule Name " + ruleNameTCP + " create error is " + ex.Message + Environment.NewLine; }
                   try { ruleResult = CheckRuleName(ruleNameTCP, portStr, RuleType.outBound, RuleProtocol.TCP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound TCP Rule Name Check " + ruleNameTCP + " error is " + ex.Message + Environment.NewLine; }
                               
                   dr["Firewall Outbound TCP"] = ruleResult;

                   //Outbound UDP
                   try { ruleResult = CheckRuleName(ruleNameUDP, portStr, RuleType.outBound, RuleProtocol.UDP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound UDP Rule Name Check " + ruleNameUDP + " error is " + ex.Message + Environment.NewLine; }
                   try { if (!ruleResult) { PortCreate(ruleNameUDP, portStr, RuleType.outBound, RuleProtocol.UDP); } }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound UDP Rule Name " + ruleNameUDP + " create error is " + ex.Message + Environment.NewLine; }
                   try { ruleResult = CheckRuleName(ruleNameUDP, portStr, RuleType.outBound, RuleProtocol.UDP); }
                   catch (Exception ex) { errorLog += "Windows Firewall Outbound UDP Rule Name Check " + ruleNameUDP + " error is " + ex.Message + Environment.NewLine; }
                   
                   dr["Firewall Outbound UDP"] = ruleResult;
                   dr["ErrorLog"] = errorLog;
               }
               // Marks the filled-in values as unchanged so callers binding the table see no
               // pending edits.
               tbl.AcceptChanges();
           }
           catch (Exception ex)
           {
               throw ex;
           }
           return tbl;
       }

       /// <summary>
       /// Only TCP listeners are examined, on any local address; a UDP-only service always reports
       /// false.
       /// </summary>
       public Boolean CheckPortListener(int port)
       {
          
               Boolean isExist = false;
               try
               { 
                    IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
                    IPEndPoint[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpListeners();

                    foreach (IPEndPoint ep in tcpConnInfoArray)
                    {

                        if (ep.Port.Equals(port))
                        {
                            isExist = true;break;
                        }
                    }

               }
               catch (Exception ex)
               {
                   throw ex;
               }
           return isExist;
       }
      
       /// <summary>
       /// Creates the legacy firewall manager object by its COM class id; the rule methods below
       /// use the newer FwPolicy2 ProgID instead.
       /// </summary>
       private INetFwMgr GetFwMgr()
       {
          
           try
           { 
                Type objectType = FirewallComType.GetTypeFromCLSID(Guid.Parse("{304CE942-6E39-40D8-943A-B913C40C9CD4}"));
                 INetFwMgr fwMgr = null;
                 fwMgr = (NetFwTypeLib.INetFwMgr)Activator.CreateInstance(objectType);
                 return fwMgr;
           }
           catch (Exception ex)
           {
               throw ex;
           
           }
           
       }

       /// <summary>
       /// Returns only the currently active profile, so enabling or disabling affects that profile
       /// alone, unlike FirewallTurnOnOff which applies to all profiles.
       /// </summary>
       private INetFwProfile GetLocalProfile()
       {
           
            try
            { 
                INetFwMgr fwMgr = GetFwMgr();
                INetFwPolicy FwPolicy = fwMgr.LocalPolicy;
                return FwPolicy.CurrentProfile;
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
       }

       public void ActivateFirewall(Boolean active)
       {
          
            try
            { 
               INetFwProfile fwProfile = GetLocalProfile();
               fwProfile.FirewallEnabled = active;
            }
            catch(Exception ex)
            {
               throw ex;
            }
          
       }

       public Boolean FirewallStatus()
       {
           INetFwProfile fwProfile = GetLocalProfile();
           return fwProfile.FirewallEnabled;
       }

       /// <summary>
       /// Adds an enabled allow rule for every profile on one local port. rPort is passed straight
       /// to LocalPorts, so it must be a form the firewall accepts such as "7273". The firewall
       /// does not reject a second rule with the same name, so callers check first.
       /// </summary>
       public void PortCreate(string rName, string rPort,RuleType rType, RuleProtocol rProtocol)
       {
           try
           {
               Type tPolicy = FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2");

               INetFwPolicy2 pPolicy = (INetFwPolicy2)Activator.CreateInstance(tPolicy);
               Type tRule = FirewallComType.GetTypeFromProgID("HNetCfg.FWRule");
               INetFwRule2 pRule = (INetFwRule2)Activator.CreateInstance(tRule);
               pRule.Enabled = true;
               pRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
               pRule.Profiles = (int)NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_ALL;
               pRule.Protocol = (int)rProtocol;
               pRule.LocalPorts = rPort;
               pRule.Name = rName;

               // Any other RuleType value leaves Direction at the COM object's default.
               if (rType == RuleType.inBound)
               {
                   pRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
               }
               else if (rType == RuleType.outBound)
               {
                   pRule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT;
               }

               INetFwPolicy2 pPolicy2 = (INetFwPolicy2)Activator.CreateInstance(FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2"));

               pPolicy2.Rules.Add(pRule);
           }
           catch(Exception ex)
           {
               throw ex;
           } 
       }

       /// <summary>
       /// Matches on exact name and exact LocalPorts string plus direction; rProtocol is only
       /// required to be TCP or UDP and the rule's own protocol is not compared. A rule whose port
       /// string differs, for example "7273" versus "7273,7274", counts as missing.
       /// </summary>
       public Boolean CheckRuleName(string rName, string rPort,RuleType rType, RuleProtocol rProtocol)
       {

           Boolean isExist = false;
               try
               { 
                   Type tPolicy = FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2");
                   INetFwPolicy2 pPolicy2 = (INetFwPolicy2)Activator.CreateInstance(tPolicy);
                   foreach (INetFwRule rule in pPolicy2.Rules)
                   {
                       if ((rule.Name.Equals(rName)) && (rule.LocalPorts.Equals(rPort)))
                       {
                           if (rType == RuleType.inBound && rule.Direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN && (rProtocol == RuleProtocol.TCP || rProtocol == RuleProtocol.UDP))
                           {
                               isExist = true; break;
                           }
                           else if (rType == RuleType.outBound && rule.Direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT && (rProtocol == RuleProtocol.TCP || rProtocol == RuleProtocol.UDP))
                           {
                               isExist = true; break;
                           }
                          
                       }
                       
                   }
          }
          catch (Exception ex)
          {
              throw ex;
          } 
          return isExist; 
       }

       /// <summary>
       /// Removes rules with this name, stopping once one inbound and one outbound removal have
       /// happened.
       /// </summary>
       public void DeleteFirewallRules(string RuleName)
       {
           Boolean deleteInbound = false, deleteOutbound = false;
           try
           {
               Type tPolicy = FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2");
               INetFwPolicy2 pPolicy2 = (INetFwPolicy2)Activator.CreateInstance(tPolicy);
               foreach (INetFwRule rule in pPolicy2.Rules)
               {
                   if (rule.Name.Equals(RuleName))
                   {
                       if (rule.Direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN)
                       {
                           INetFwPolicy2 pPolicy21 = (INetFwPolicy2)Activator.CreateInstance(FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                           // Remove goes by name, so it may drop whichever rule carries that name;
                           // removing while enumerating is done through a separate policy
                           // instance.
                           pPolicy21.Rules.Remove(rule.Name);
                           deleteInbound = true;
                       }
                       else if (rule.Direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_OUT)
                       {
                           INetFwPolicy2 pPolicy22 = (INetFwPolicy2)Activator.CreateInstance(FirewallComType.GetTypeFromProgID("HNetCfg.FwPolicy2"));
                           pPolicy22.Rules.Remove(rule.Name);
                           deleteOutbound = true;
                       }

                   }
                   if (deleteInbound)
                   {
                       if(deleteOutbound)
                            break;
                   }
               }
         }
         catch (Exception ex)
         {
             throw ex;
         } 
        
       }

      
       /// <summary>
       /// Sets the state of all profiles through netsh. With UseShellExecute false the runas verb
       /// has no effect, so the caller's process must already be elevated.
       /// </summary>
       public void FirewallTurnOnOff(Boolean isOn)
       {
           try
           {
               Process systemChecking = new Process();
               systemChecking.StartInfo.FileName = "netsh.exe";
               systemChecking.StartInfo.Arguments = "Advfirewall set allprofiles state " + (isOn ? "on" : "off");
               systemChecking.StartInfo.UseShellExecute = false;
               systemChecking.StartInfo.RedirectStandardOutput = true;
               systemChecking.StartInfo.CreateNoWindow = true;
               systemChecking.StartInfo.Verb = "runas";
               systemChecking.Start();
               // StandardError is not redirected, so reading it throws and is swallowed; stdout is
               // drained before WaitForExit so a full pipe cannot block the child.
               try { systemChecking.StandardOutput.ReadToEnd(); }
               catch (Exception) { } try { systemChecking.StandardError.ReadToEnd(); }
               catch (Exception) { }
               systemChecking.WaitForExit();

           }
           catch (Exception ex)
           {
               throw ex;
           }
       }
      
    }
}
