/*
 * Reads a weighing scale over a serial port. Open loads port and weight settings from
 * DeviceSetting\WeighingScale.ini, configures the shared DeviceProcessCommon.ComPort and attaches
 * SerialPort_DataReceived. The handler turns each burst of text from the scale into a weight in
 * kilograms and stores it in static fields that callers read through getValue and
 * getActuleWeightValue. Open must run before readings arrive, and Close releases the shared port.
 * Each event also rebuilds getPortResponceDataLog as a step-by-step trace of the parsing.
 */
using System;
using System.Data;
using Calleria.Activation;
using GarreDor.Common;
using System.IO.Ports;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;

namespace Calleria.Tools.Common
{
    public static class WeighingScale
    {
        /// <summary>
        /// Holds the last accepted weight in kilograms, after unit conversion and clamping. It
        /// keeps its previous value when a reading is zero, negative or unparsable.
        /// </summary>
        private static double _getValue = 0;
        /// <summary>
        /// Unit of the scale output: "KG" is used as it is and "Grams" is divided by 1000. Any
        /// other value leaves _getValue unchanged.
        /// </summary>
        private static string _WeightType = "KG";
        /// <summary>
        /// Upper limit in kilograms used for clamping. Open replaces this default with the ini
        /// value, or with 5 when that value is blank or zero.
        /// </summary>
        private static double _MaximumWeight = 3;
        private static string _PrefixCharacter = "";
        private static string _MaximumOutputLength = "";
        /// <summary>
        /// Parsed reading before clamping, in the scale's own unit; for "Grams" it is truncated to
        /// a whole number.
        /// </summary>
        private static double _ActuleWeightValue = 0;
        
        /// <summary>
        /// weighing scale value
        /// </summary>
        public static double getValue
        {
            get
            {
                return _getValue;
            }
            set
            {
                _getValue = value;
            }
        }
        /// <summary>
        /// weighing scale live acture value
        /// </summary>
        public static double getActuleWeightValue
        {
            get
            {
                return _ActuleWeightValue;
            }
            set
            {
                _ActuleWeightValue = value;
            }
        }

        private static string _PortResponceData = "";
        private static string _PortResponceDataLog = "";

        /// <summary>
        /// weighing scale port responce data
        /// </summary>
        public static string getPortResponceData
        {
            get
            {
                return _PortResponceData;
            }
            set
            {
                _PortResponceData = value;
            }
        }

        /// <summary>
        /// weighing scale port responce log data
        /// </summary>
        public static string getPortResponceDataLog
        {
            get
            {
                return _PortResponceDataLog;
            }
            set
            {
                _PortResponceDataLog = value;
            }
        }
        /// <summary>
        /// weighing scale seril port instance
        /// </summary>
        private static SerialPort _ObjSerialPort;
        /// <summary>
        /// Object Serial Port
        /// </summary>
        public static SerialPort ObjSerialPort
        {
            set
            {
                _ObjSerialPort = value;
            }
            get
            {
                return _ObjSerialPort;
            }
        }

        /// <summary>
        /// This function show weighing scale port properties file path 
        /// </summary>
        public static string getDeviceSettingINIFile
        {
            // Each access rereads the global settings and creates the DeviceSetting folder under
            // the install path if it is missing, so even reading the path has that side effect.
            get
            {
                GlobalVariables.ReadINI();
                string deviceSettingLog = GlobalVariables.installpath + "\\DeviceSetting";
                if (!System.IO.Directory.Exists(deviceSettingLog))
                {
                    System.IO.Directory.CreateDirectory(deviceSettingLog);
                }
                return deviceSettingLog + "\\" + "WeighingScale.ini";
            }
        }
        /// <summary>
        /// This function open weighing scale port.
        /// </summary>
        public static void Open()
        {
            try
            {
                // A missing ini file raises an exception that the catch logs and rethrows, and the
                // port is left untouched.
                if (!System.IO.File.Exists(getDeviceSettingINIFile))
                {
                    throw (new Exception("WeighingScale.ini file not found in " + getDeviceSettingINIFile));
                }
                IniFile myIni = new IniFile(getDeviceSettingINIFile);
                if (DeviceProcessCommon.ComPort == null)
                {
                    DeviceProcessCommon.ComPort = new SerialPort();
                }

                // Removing the handler before adding it keeps exactly one subscription when Open
                // is called more than once on the same port.
                DeviceProcessCommon.ComPort.DataReceived -= new System.IO.Ports.SerialDataReceivedEventHandler(SerialPort_DataReceived);
                DeviceProcessCommon.ComPort.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(SerialPort_DataReceived);
                // SerialPort rejects a PortName change while the port is open, so an open port is
                // closed before the settings below are applied.
                if (DeviceProcessCommon.ComPort.IsOpen)
                {
                    DeviceProcessCommon.ComPort.Close();
                }

                DeviceProcessCommon.ComPort.PortName = Convert.ToString(myIni.Read("PortName", "Setting"));
                DeviceProcessCommon.ComPort.BaudRate = Convert.ToInt32(myIni.Read("BaudRate", "Setting"));
                DeviceProcessCommon.ComPort.DataBits = Convert.ToInt16(myIni.Read("DataBits", "Setting"));
                // Enum.Parse accepts the member name as written in the ini, such as "One" or
                // "None", or its numeric value. Anything else throws and is logged by the catch.
                DeviceProcessCommon.ComPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), myIni.Read("StopBits", "Setting"));
                DeviceProcessCommon.ComPort.Handshake = (Handshake)Enum.Parse(typeof(Handshake), myIni.Read("HandShaking", "Setting"));
                DeviceProcessCommon.ComPort.Parity = (Parity)Enum.Parse(typeof(Parity), myIni.Read("Parity", "Setting"));
                // The weight settings are read only after the port opens, so a failed open leaves
                // the previous weight settings in place.
                DeviceProcessCommon.ComPort.Open();
                _WeightType = myIni.Read("WeightType", "Setting");
                if (_WeightType.Equals(""))
                {
                    _WeightType = "KG";
                }
                string st_r = myIni.Read("MaximumWeight", "Setting");
                if (st_r.Equals(""))
                {
                    st_r = "0";
                }
                _MaximumWeight = Convert.ToDouble(st_r);
                // Example: a blank MaximumWeight becomes "0", parses to 0 and is replaced by 5.
                if (_MaximumWeight.Equals(0))
                {
                    _MaximumWeight = 5;
                }
                _PrefixCharacter = myIni.Read("PrefixCharacter", "Setting");
                if (_PrefixCharacter == null)
                {
                    _PrefixCharacter = "";
                }
                _MaximumOutputLength = myIni.Read("MaximumOutputLength", "Setting");
                if (_MaximumOutputLength == null)
                {
                    _MaximumOutputLength = "";
                }

                if (_MaximumOutputLength.Equals("0"))
                {
                    _MaximumOutputLength = "";
                }


            }
            catch (Exception excep)
            {
                Exception e = excep;
                new Log().WriteDeviceProcessLog(Log.deviceProcessType.Error, e);
                throw e;
            }
        }
        /// <summary>
        /// This function close weighing scale port.
        /// </summary>
        public static void Close()
        {
            try
            {
                // When Open never ran, ComPort is null and the resulting exception is swallowed. A
                // port that is already closed is neither disposed nor cleared.
                if (DeviceProcessCommon.ComPort.IsOpen)
                {
                    DeviceProcessCommon.ComPort.Close();
                    DeviceProcessCommon.ComPort.Dispose();
                    DeviceProcessCommon.ComPort = null;
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Runs on the thread SerialPort uses for its events, not on the UI thread. The one-second
        /// pause gives the scale time to send the rest of its output before BytesToRead is sampled,
        /// so each reading comes from one burst where possible.
        /// </summary>
        private static void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                _ObjSerialPort = (SerialPort)sender;
                System.Threading.Thread.Sleep(1000);
                // The trace is restarted on each event, so it only describes the latest burst.
                _PortResponceDataLog = "Port Status Is Open " + (ObjSerialPort == null ? "Null" : ObjSerialPort.IsOpen.ToString()) + Environment.NewLine;
                if (_ObjSerialPort.IsOpen)
                {
                    Int32 dataLength = _ObjSerialPort.BytesToRead;
                    _PortResponceDataLog = _PortResponceDataLog + "dataLength Variable Value : " + dataLength.ToString() + Environment.NewLine;
                    byte[] data = new byte[dataLength];
                    int nbrDataRead = _ObjSerialPort.Read(data, 0, dataLength);
                    _PortResponceDataLog = _PortResponceDataLog + "nbrDataRead Variable Value : " + nbrDataRead + Environment.NewLine;
                    // An empty read ends the event without touching either weight value.
                    if (nbrDataRead == 0)
                    {
                        _PortResponceDataLog = _PortResponceDataLog + "nbrDataRead Variable Value Is Zero Retrun Function: "  + Environment.NewLine;
                        return;
                    }
                    string str = System.Text.Encoding.UTF8.GetString(data);
                    _PortResponceDataLog = _PortResponceDataLog + "str Variable Value : " + str.ToString() + Environment.NewLine;
                    _PortResponceData = str.ToString();
                    if (_PortResponceData != string.Empty)
                    {
                        string value = "";
                        // Separators are tried in array order at each position, so "\r\nK" wins
                        // over "\r\n" and a 'K' directly after a line break is dropped along with
                        // it.
                        string[] valueNone = _PortResponceData.Split(new string[] { "\r\nK", "\r\n", "\n", "\r" }, StringSplitOptions.None);
                        _PortResponceDataLog = _PortResponceDataLog + "valueNone[] Using [StringSplitOptions.None In Split] Variable Value : " + string.Join(",", valueNone) + Environment.NewLine;
                        // Except removes the empty entries and, being a set operation, also merges
                        // repeated lines. For example, "1.25\r\n1.25\r\n" leaves one segment and
                        // goes to the single-segment branch.
                        valueNone = valueNone.Except(new List<string> { string.Empty }).ToArray();
                        _PortResponceDataLog = _PortResponceDataLog + "valueNone[]  Variable Remove Empty Value : " + string.Join(",", valueNone) + Environment.NewLine;
                        if (valueNone.Length.Equals(0))
                        {
                            _PortResponceDataLog = _PortResponceDataLog + "valueNone[]  Variable Length Is Zero Return Function." + Environment.NewLine;
                            return;
                        }
                        else if (valueNone.Length.Equals(1))
                        {
                            // Every character except digits, '.' and '-' is removed. For example,
                            // "ST,+001.250kg" becomes "001.250", which parses to 1.25.
                            value = System.Text.RegularExpressions.Regex.Replace(valueNone[0].ToString(), @"[^0-9\.\-]+", string.Empty);
                            _PortResponceDataLog = _PortResponceDataLog + "FinalValue Variable Value : " + value.ToString() + Environment.NewLine;
                        }
                        else
                        {
                            // With several different lines only the first non-empty one is used;
                            // for example, "12.5\r\n12.6\r\n" yields "12.5".
                            valueNone = _PortResponceData.Split(new string[] { "\r\nK", "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);
                            _PortResponceDataLog = _PortResponceDataLog + "value[] Using [StringSplitOptions.RemoveEmptyEntries In Split] Variable Value : " + string.Join(",", valueNone) + Environment.NewLine;
                            valueNone = valueNone.Except(new List<string> { string.Empty }).ToArray();
                            _PortResponceDataLog = _PortResponceDataLog + "value[]  Variable Remove Empty Value : " + string.Join(",", valueNone) + Environment.NewLine;
                            value = System.Text.RegularExpressions.Regex.Replace(valueNone[0].ToString(), @"[^0-9\.\-]+", string.Empty);
                            _PortResponceDataLog = _PortResponceDataLog + "FinalValue Variable Value : " + value.ToString() + Environment.NewLine;
                        }
                        double actuleWeightValue = 0.00;
                        // Only digits, '.' and '-' remain, so text such as "1.2-3" does not parse.
                        // TryParse then leaves 0, which skips the conversion below.
                        double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out actuleWeightValue);
                        // A zero or negative reading keeps the previous _getValue but still
                        // overwrites _ActuleWeightValue below.
                        if (actuleWeightValue > 0)
                        {
                            if (_WeightType.Equals("KG"))
                            {
                                // The '.' search uses double.ToString in the invariant
                                // culture. Whole numbers such as 2 contain no '.', so the point
                                // is taken to sit after the last digit.
                                string weightText = actuleWeightValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                int decimalPointLocation = weightText.IndexOf('.');
                                if (decimalPointLocation < 0)
                                {
                                    decimalPointLocation = weightText.Length;
                                }
                                // A positive number's text starts with a digit, so the point
                                // location here is at least 1.
                                if (decimalPointLocation > 0)
                                {
                                    // Example with a maximum of 5: a reading of 7.2 stores 5, and
                                    // a reading of 1.25 is stored as 1.25.
                                    if (_MaximumWeight < actuleWeightValue)
                                    {
                                        // Readings above the maximum are clamped to the maximum, as for Grams.
                                        _getValue = _MaximumWeight;
                                    }
                                    else if (actuleWeightValue <= _MaximumWeight)
                                    {
                                        _getValue = actuleWeightValue;
                                    }
                                    else if (actuleWeightValue < 1000)
                                    {
                                        _getValue = actuleWeightValue / 1000;
                                    }
                                }
                            }
                            else if (_WeightType.Equals("Grams"))
                            {
                                // Grams are truncated before the comparison. With a maximum of 5,
                                // a reading of 1250.7 becomes 1250 and is stored as 1.25, while
                                // 6000 exceeds 5000 and stores 5.
                                actuleWeightValue = (int)actuleWeightValue;
                                if (actuleWeightValue <= (_MaximumWeight * 1000))
                                {
                                    _getValue = actuleWeightValue / 1000;
                                }
                                else
                                {
                                    _getValue = _MaximumWeight;
                                }
                            }
                        }
                        _PortResponceDataLog = _PortResponceDataLog + "_WeightType Variable Value : " + _WeightType.ToString() + Environment.NewLine;
                        _PortResponceDataLog = _PortResponceDataLog + "actuleWeightValue Variable Value : " + actuleWeightValue.ToString() + Environment.NewLine;
                        _PortResponceDataLog = _PortResponceDataLog + "_getValue Variable Value : " + _getValue.ToString() + Environment.NewLine;
                        // The raw reading is saved even when it was rejected, so
                        // getActuleWeightValue can differ from getValue.
                        _ActuleWeightValue = actuleWeightValue;
                    }
                }


            }
            catch (TimeoutException excep)
            {
                // Here and in the general catch below, both values are set to the same fixed
                // negative number, which callers can compare against to detect a failed event. The
                // exception message is added to the trace.
                _getValue = -919.8877;
                _ActuleWeightValue = -919.8877;
                _PortResponceDataLog = _PortResponceDataLog + "Exception In SerialPort_DataReceived : " + excep.Message + Environment.NewLine;
            }
            catch (Exception excep)
            {
                _getValue = -919.8877;
                _ActuleWeightValue = -919.8877;
                _PortResponceDataLog = _PortResponceDataLog + "**************************************************" + excep.Message + Environment.NewLine;
            }
        }
    }
}
