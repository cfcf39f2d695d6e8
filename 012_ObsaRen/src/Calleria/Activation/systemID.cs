/*
 * Builds machine fingerprint strings from WMI hardware data and the registry MachineGuid. Private
 * readers query Win32_ComputerSystemProduct, Win32_processor and Win32_BIOS and put "Isnull" in
 * place of missing values. The public getSystemIDVersion methods join their results in fixed
 * formats, and customUUID hashes the product UUID through CRMHash. Most public methods wrap
 * failures in an Exception whose message names the readers used and adds a LicenseExceptionTrace
 * dump. getSystemIdVersionCollection gathers every variant and drops those that throw; no state is
 * kept, so each call queries the system again.
 */
using System;
using System.Management;
using System.Collections.Generic;

namespace Calleria.Activation
{
    public static class systemID
    {
        /// <summary>
        /// Reads the UUID of the first Win32_ComputerSystemProduct instance. It returns "Isnull" if
        /// the class or its instances can't be obtained (those errors are swallowed), if there are
        /// no instances, or if the UUID property is null.
        /// </summary>
        static string UUID()
        {
            string UUID = "Isnull";
            try
            {
                ManagementClass mc = null;
                try
                {
                    mc = new ManagementClass("Win32_ComputerSystemProduct");
                }
                catch
                {
                }
                if (mc != null)
                {
                    ManagementObjectCollection moc = null;
                    try
                    {
                        moc = mc.GetInstances();
                    }
                    catch
                    {
                    }
                    if (moc != null)
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            // Both branches break, so only the first instance is read.
                            UUID = "Isnull";
                            if (mo.Properties["UUID"].Value == null)
                            {
                                break;
                            }
                            UUID = (mo.Properties["UUID"].Value.ToString());
                            break;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return UUID;
        }

        /// <summary>
        /// Joins the ProcessorID of every Win32_processor instance with "~" and uses "Isnull" for a
        /// missing ID. Two CPUs give "ID1~ID2", and no instances give "".
        /// </summary>
        static string getProcessorIDs()
        {
            string processorIDs = "";

            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select ProcessorID From Win32_processor");
                ManagementObjectCollection col = searcher.Get();

                foreach (ManagementObject oReturn in col)
                {
                    string processorID = "Isnull";
                    if (oReturn["ProcessorID"] != null)
                    {
                        processorID = oReturn["ProcessorID"].ToString();
                    }

                    // The separator goes only before the second and later entries, so the result
                    // never starts with "~".
                    if (processorIDs.Length > 0)
                    {
                        processorIDs += "~";
                    }
                    processorIDs += processorID;
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return processorIDs;
        }

        /// <summary>
        /// Returns "{MANUFACTURER-NAME-SERIAL}" from uppercased Win32_BIOS properties, with
        /// "Isnull" for each null property.
        /// </summary>
        static string getWin32BIOS()
        {
            string hmacString = "";

            try
            {
                string Win32_BIOS_Manufacturer = string.Empty;
                string Win32_BIOS_Name = string.Empty;
                string Win32_BIOS_SerialNumber = string.Empty;

                ManagementClass mc = new ManagementClass("Win32_BIOS");
                ManagementObjectCollection instances = mc.GetInstances();

                // Each pass overwrites all three values, so with several instances the last one
                // wins. With no instances they stay empty and the result is "{--}".
                foreach (ManagementObject mInstance in instances)
                {
                    Win32_BIOS_Manufacturer = "Isnull";
                    if (mInstance.Properties["Manufacturer"].Value != null)
                    {
                        Win32_BIOS_Manufacturer = mInstance.Properties["Manufacturer"].Value.ToString().ToUpper();
                    }

                    Win32_BIOS_Name = "Isnull";
                    if (mInstance.Properties["Name"].Value != null)
                    {
                        Win32_BIOS_Name = mInstance.Properties["Name"].Value.ToString().ToUpper();
                    }

                    Win32_BIOS_SerialNumber = "Isnull";
                    if (mInstance.Properties["SerialNumber"].Value != null)
                    {
                        Win32_BIOS_SerialNumber = mInstance.Properties["SerialNumber"].Value.ToString().ToUpper();
                    }
                }
                hmacString = "{" + Win32_BIOS_Manufacturer + "-" + Win32_BIOS_Name + "-" + Win32_BIOS_SerialNumber + "}";
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return hmacString;
        }

        /// <summary>
        /// Describes the first Win32_ComputerSystemProduct instance as
        /// "NAME-VENDOR-{VERSION}-{UUID}-IDENTIFYINGNUMBER", all uppercased, with "Isnull" for
        /// absent properties.
        /// </summary>
        static string systemIdentifyingNumber()
        {
            string hmacString = "";
            string UUID = "Isnull";
            string IdentifyingNumber = "Isnull";
            string Name = "Isnull";
            string Vendor = "Isnull";
            string Version = "Isnull";
            try
            {
                ManagementClass mc = null;
                try
                {
                    mc = new ManagementClass("Win32_ComputerSystemProduct");
                }
                catch (Exception)
                {
                    // If the class can't be created, mc stays null, so this all-"Isnull" string,
                    // "Isnull-Isnull-{Isnull}-{Isnull}-Isnull", is what the method returns.
                    hmacString = (Name + "-" + Vendor + "-{" + Version + "}-{" + UUID + "}-" + IdentifyingNumber);
                }
                if (mc != null)
                {
                    ManagementObjectCollection moc = null;
                    try
                    {
                        moc = mc.GetInstances();
                    }
                    catch (Exception)
                    {
                        // The same fallback applies when the instances can't be enumerated,
                        // because moc then stays null.
                        hmacString = (Name + "-" + Vendor + "-{" + Version + "}-{" + UUID + "}-" + IdentifyingNumber);
                    }
                    if (moc != null)
                    {
                        // An empty collection returns "" rather than the "Isnull" form.
                        if (moc.Count.Equals(0))
                        {
                            return "";
                        }

                        foreach (ManagementObject mo in moc)
                        {
                            if (mo.Properties["UUID"].Value != null)
                                UUID = mo.Properties["UUID"].Value.ToString().ToUpper();
                            if (mo.Properties["IdentifyingNumber"].Value != null)
                                IdentifyingNumber = mo.Properties["IdentifyingNumber"].Value.ToString().ToUpper();
                            if (mo.Properties["Name"].Value != null)
                                Name = mo.Properties["Name"].Value.ToString().ToUpper();
                            if (mo.Properties["Vendor"].Value != null)
                                Vendor = mo.Properties["Vendor"].Value.ToString().ToUpper();
                            // A null Version stays "Isnull" and ends the loop early; either way
                            // only the first instance is read.
                            if (mo.Properties["Version"].Value == null)
                            {
                                break;
                            }
                            Version = mo.Properties["Version"].Value.ToString().ToUpper();
                            break;
                        }

                        // A non-blank version has the vendor text removed and is then trimmed, so
                        // vendor "ABC" and version "ABC 1.0" give "{1.0}", while a blank version
                        // gives "{}". Both values were uppercased first, so their case matches for
                        // the Replace.
                        hmacString = (Name + "-" + Vendor + "-{" + (!Version.Trim().Equals("") ? Version.Replace(Vendor, "").Trim() : "")
                            + "}-{" + UUID + "}-" + IdentifyingNumber);
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return hmacString;
        }

        /// <summary>
        /// Returns the product description on its own and wraps any error with a
        /// "(systemIdentifyingNumber)" prefix and the trace text.
        /// </summary>
        public static string newSystemID()
        {
            try
            {
                return systemIdentifyingNumber();
            }
            catch (Exception exp)
            {
                throw new Exception("(systemIdentifyingNumber) " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Reads MachineGuid under HKLM\SOFTWARE\Microsoft\Cryptography and returns "Null" (not
        /// "Isnull") when the key or the value is absent.
        /// </summary>
        public static string getMachineGUID()
        {
            string path = "SOFTWARE\\Microsoft\\Cryptography";
            string valueName = "MachineGuid";
            string keyValue = "Null";
            try
            {
                // Opening the 64-bit view explicitly makes a 32-bit process read the same key as a
                // 64-bit process, not the redirected WOW6432Node copy.
                Microsoft.Win32.RegistryKey root = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64);
                Microsoft.Win32.RegistryKey subKey = root.OpenSubKey(path);
                if (subKey != null)
                {
                    object result = subKey.GetValue(valueName);
                    if (result != null)
                    {
                        keyValue = result.ToString();
                    }
                }
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return keyValue;
        }

        /// <summary>
        /// Gives "PRODUCT-PROCESSORS", for example "...-IDENTIFYINGNUMBER-ID1~ID2".
        /// </summary>
        public static string getSystemIDVersion1()
        {
            try
            {
                return systemIdentifyingNumber() + "-"
                    + getProcessorIDs();
            }
            catch (Exception exp)
            {
                throw new Exception("(systemIdentifyingNumber & getProcessorIDs) " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Gives "[{PRODUCT}][{PROCESSORS}][{BIOS}]"; the BIOS part already has its own braces, so
        /// it gets only square brackets.
        /// </summary>
        public static string getSystemIDVersion2()
        {
            try
            {
                return ("[{" + systemIdentifyingNumber() + "}]"
                    + "[{" + getProcessorIDs() + "}]"
                    + "[" + getWin32BIOS() + "]"
                    );
            }
            catch (Exception exp)
            {
                throw new Exception("(systemIdentifyingNumber + getProcessorIDs  + getWin32BIOS) " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Gives the version 2 string with "[{MACHINEGUID}]" appended.
        /// </summary>
        public static string getSystemIDVersion3()
        {
            try
            {
                return ("[{" + systemIdentifyingNumber() + "}]"
                    + "[{" + getProcessorIDs() + "}]"
                    + "[" + getWin32BIOS() + "]"
                    + "[{" + getMachineGUID() + "}]"
                    );
            }
            catch (Exception exp)
            {
                throw new Exception("(systemIdentifyingNumber + getProcessorIDs  + getWin32BIOS + getMachineGUID) " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Gives the machine GUID alone inside "[{...}]".
        /// </summary>
        public static string getSystemIDVersion4()
        {
            try
            {
                return ("[{" + getMachineGUID() + "}]");
            }
            catch (Exception exp)
            {
                throw new Exception("getMachineGUID " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Gives the bare machine GUID with no brackets, which is also what NewVersionSystemID
        /// returns.
        /// </summary>
        public static string getSystemIDVersion5()
        {
            try
            {
                return (getMachineGUID());
            }
            catch (Exception exp)
            {
                throw new Exception("getMachineGUID " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Hashes the product UUID between a fixed prefix and suffix. UUID() returns "Isnull"
        /// instead of failing when data is missing, so a call that doesn't throw yields a
        /// 32-character hex digest.
        /// </summary>
        public static string customUUID()
        {
            try
            {
                string UUIDPrefix = UUID();
                return (CRMHash.hashValue("~SALT_PREFIX_PLACEHOLDER~" + UUIDPrefix + "~SALT_SUFFIX_PLACEHOLDER~"));
            }
            catch (Exception exp)
            {
                throw new Exception("(UUID) " + LicenseExceptionTrace.Trace(exp));
            }
        }

        /// <summary>
        /// Collects the ID variants in a fixed order: customUUID, newSystemID, then versions 1 to
        /// 5, for at most seven entries. A variant that throws is skipped and later entries shift
        /// down, so callers can't use positions to tell which variant a string came from.
        /// </summary>
        public static List<string> getSystemIdVersionCollection()
        {
            // Each variant queries WMI again, so systemIdentifyingNumber runs once each for
            // newSystemID and versions 1, 2 and 3.
            List<string> sysIDs = new List<string>();
            try
            {
                sysIDs.Add(customUUID());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(newSystemID());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(getSystemIDVersion1());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(getSystemIDVersion2());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(getSystemIDVersion3());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(getSystemIDVersion4());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            try
            {
                sysIDs.Add(getSystemIDVersion5());
            }
            catch (Exception e)
            {
                string errMSGS = e.Message;
            }

            return sysIDs;
        }

        /// <summary>
        /// Formats an exception as its message, source and stack trace, each followed by a newline.
        /// </summary>
        private static class LicenseExceptionTrace
        {
            /// <summary>
            /// {1} is the line break, reused after every field.
            /// </summary>
            private static readonly string ExceptionFormatString =
                    "Exception message: {0}{1}"
                    + "Exception Source: {2}{1}"
                    + "Exception StackTrace: {3}{1}"
                    ;
            public static string Trace(Exception exp)
            {
                // A null exception yields "", so the calling wrapper's message keeps only its
                // prefix.
                if (exp == null)
                {
                    return "";
                }
                return
                    string.Format(ExceptionFormatString,
                    exp.Message,
                    Environment.NewLine,
                    exp.Source,
                    exp.StackTrace
                );
            }
        }
    }
}
