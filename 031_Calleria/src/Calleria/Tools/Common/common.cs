/*
 * Extends systemCommon with helpers for a Windows Forms front end: random strings, free-space
 * checks against a pair of database file paths, install path lookup, financial-year strings, and
 * validation of comma-separated email and mobile-number lists. The disk checks convert sizes with
 * getFileSizeCalculation and getTotalDriveFreeSpaceSize, which come from systemCommon. The list
 * helpers follow one pattern. They split on commas, drop duplicates, sort the entries into valid
 * and invalid lists, and join each list back with commas into out parameters. The email text-box
 * method builds on the list form of IsValidEmail. Many methods catch an exception and throw a new
 * one whose message is the original stack trace.
 */
#pragma warning disable 168
#pragma warning disable 219
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net.Mail;
using System.Windows.Forms;
using CalleriaSoft.Common;
using System.Text.RegularExpressions;
using CalleriaSoft.Utilities;

namespace Calleria.Tools.Common
{
    public class common : systemCommon
    {
        #region getRandomString
        /// <summary>
        /// Builds a string of length characters, each drawn from value after its spaces are
        /// removed. Each draw uses four fresh bytes from the cryptographic generator, taken modulo
        /// the pool size, and the result is upper-cased. A null value, a pool that is empty once
        /// spaces are removed (a modulo by zero), or a negative length all yield an empty string.
        /// Example: length 4 with "a b c" draws from "abc" and could return "CABA".
        /// </summary>
        public string getRandomString(int length, string value)
        {
            string randomPasswd = "";
            try
            {
                value = value.Replace(" ", "");
                using (System.Security.Cryptography.RandomNumberGenerator rng = System.Security.Cryptography.RandomNumberGenerator.Create())
                {
                    byte[] buffer = new byte[4];
                    randomPasswd = new string(Enumerable.Repeat(value, length)
                    .Select(s =>
                    {
                        // Repeat supplies the pool string length times, so the buffer is refilled
                        // once per output character.
                        rng.GetBytes(buffer);
                        return s[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)s.Length)];
                    }).ToArray());
                }
            }
            catch { } return randomPasswd.ToUpper();
        }
        #endregion

        #region checkDiskFreeSpaceSize
        /// <summary>
        /// Returns the free space on the application's drive in GB, minus the size of each database
        /// file that lies on a different drive. The list holds the data file first and the log
        /// second, with full paths in Item2. Example: the application is on C with 50 GB free, a 3
        /// GB data file is on D and a 1 GB log is on C, giving 50 - 3 = 47. Any exception is shown
        /// in a message box and 0 is returned.
        /// </summary>
        public double checkDiskFreeSpaceSize(string ApplicationPath, List<Tuple<string, string>> lstSQLPhyPath)
        {
            double isDBSizeAcceptable = 0;
            try
            {
                string ApplicationDrive = Path.GetPathRoot(ApplicationPath);
                string MDFDrive = "";
                string LDFDrive = "";

                double mdfSizeGB = 0;
                double ldfSizeGB = 0;

                // With a null list, or a count other than 2, both drive strings stay empty and
                // never equal the application drive, so both sizes are still read by index. A null
                // or short list then lands in the catch.
                if (lstSQLPhyPath != null)
                {
                    if (lstSQLPhyPath.Count.Equals(2))
                    {
                        MDFDrive = Path.GetPathRoot(lstSQLPhyPath[0].Item2);
                        LDFDrive = Path.GetPathRoot(lstSQLPhyPath[1].Item2);
                    }
                }

                // A root such as "C:\" reduces to "C", so drives are compared by letter alone.
                string ApplicationDriveNumber = ApplicationDrive.Replace("\\", "").Replace(":", "");
                string MDFDriveNumber = MDFDrive.Replace("\\", "").Replace(":", "");
                string LDFDriveNumber = LDFDrive.Replace("\\", "").Replace(":", "");

                if (!MDFDriveNumber.Equals(ApplicationDriveNumber))
                {
                    mdfSizeGB = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[0].Item2).Length);
                }
                if (!LDFDriveNumber.Equals(ApplicationDriveNumber))
                {
                    ldfSizeGB = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[1].Item2).Length);
                }

                // The root keeps its backslash, for example "C:\", because
                // getTotalDriveFreeSpaceSize matches it against DriveInfo.Name.
                double applicationDriveSizeGB = getTotalDriveFreeSpaceSize(sizeRetrunType.isGB, ApplicationDrive.ToString());

                isDBSizeAcceptable = applicationDriveSizeGB - (mdfSizeGB + ldfSizeGB);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return isDBSizeAcceptable;
        }
        #endregion

        #region DiskSpaceCompareDatabaseSizeWithDiskFreeSpaceSize
        /// <summary>
        /// Returns four values: the combined data and log size, four times that size, and the
        /// application drive's free space (all in GB), plus the caught exception or null. Both
        /// files count whatever drive they are on. Example: a 1.5 GB data file and a 0.5 GB log
        /// with 40 GB free give (2, 8, 40, null). The values are only complete when Item4 is null,
        /// since values assigned before a failing step are kept.
        /// </summary>
        public Tuple<double, double, double, Exception> DiskSpaceCompareDatabaseSizeWithDiskFreeSpaceSize(string ApplicationPath, List<Tuple<string, string>> lstSQLPhyPath)
        {
            Exception objException = null;
            double dbSize = 0;
            double backupSize = 0;
            double currentDriveFreeSize = 0;
            try
            {
                string ApplicationDrive = Path.GetPathRoot(ApplicationPath);
                string MDFDrive = "";
                string LDFDrive = "";

                double mdfSizeGB = 0;
                double ldfSizeGB = 0;

                if (lstSQLPhyPath != null)
                {
                    if (lstSQLPhyPath.Count.Equals(2))
                    {
                        MDFDrive = Path.GetPathRoot(lstSQLPhyPath[0].Item2);
                        LDFDrive = Path.GetPathRoot(lstSQLPhyPath[1].Item2);
                    }
                }

                // Both entries are read by index, so the list needs at least two entries. A null
                // list throws into the catch.
                mdfSizeGB = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[0].Item2).Length);
                ldfSizeGB = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[1].Item2).Length);

                dbSize = mdfSizeGB + ldfSizeGB;
                double applicationDriveSizeGB = getTotalDriveFreeSpaceSize(sizeRetrunType.isGB, ApplicationDrive.ToString());

                backupSize = dbSize * 4;
                currentDriveFreeSize = applicationDriveSizeGB;
            }
            catch (Exception ex)
            {
                objException = ex;
            }
            Tuple<double, double, double, Exception> ret = new Tuple<double, double, double, Exception>(dbSize, backupSize, currentDriveFreeSize, objException);
            return ret;
        }
        #endregion

        #region dgv_RowFreezeBand
        public void dgv_RowFreezeBand(DataGridViewBand band)
        {
            band.Frozen = true;
        }
        #endregion

        #region getInstallPath
        /// <summary>
        /// A set sub-application always gives GlobalVariables.installpath. Otherwise the result is
        /// ProjectGlobalVariable.ApplicationPath when that is non-empty, or else the InstallPath
        /// registry value. A null ApplicationPath throws from Equals.
        /// </summary>
        public string getInstallPath()
        {
            if (ProjectGlobalVariable.ApplicationPath.Equals(""))
            {
                if (GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.None)
                {
                    return GlobalVariables.installpath;
                }
                else 
                {
                    RegistryClass rc = new RegistryClass();
                    return rc.Read("InstallPath");
                }
            }
            else
            {
                if (GlobalVariables.SubApplicationName != GlobalVariables.SubApplicationPropertiesName.None)
                {
                    return GlobalVariables.installpath;
                }
                else
                {
                    return ProjectGlobalVariable.ApplicationPath;
                }
            }
        }
        #endregion

        #region getInstallPathInRegistry
        /// <summary>
        /// Makes the same choice as getInstallPath but without the sub-application branch.
        /// </summary>
        public string getInstallPathInRegistry()
        {
            if (ProjectGlobalVariable.ApplicationPath.Equals(""))
            {
                RegistryClass rc = new RegistryClass();
                return rc.Read("InstallPath");
            }
            else
            {
                return ProjectGlobalVariable.ApplicationPath;
            }
        }
        #endregion

        #region convertStringWithDoubleCote
        /// <summary>
        /// Wraps the value in double quotes, so C:\My Files becomes "C:\My Files" and stays one
        /// command-line argument. Quotes already inside the value are left unchanged.
        /// </summary>
        public string convertStringWithDoubleCote(string value)
        {
            return "\"" + value + "\"";
        }
        #endregion

        #region getDayOfWeekName
        /// <summary>
        /// Returns the English name of the first weekday found anywhere in the lower-cased, trimmed
        /// path, or an empty string when none appears. Mapping i to (i + 1) % 7 tries Monday
        /// through Saturday first and Sunday last. For "D:\Backup\Tuesday\db.bak" the result is
        /// "Tuesday".
        /// </summary>
        public string getDayOfWeekName(string backupPath)
        {
            try
            {
                string sended_path = backupPath.ToLower().Trim();
                string sendedFolderName = "";
                for (int i = 0; i < 7; i++)
                {
                    var day = (DayOfWeek)((i + 1) % 7);
                    if (sended_path.Contains(day.ToString().ToLower().Trim()))
                    {
                        sendedFolderName = day.ToString();
                        break;
                    }
                }
                return sendedFolderName;
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region dataGridView_CellRowSelect
        /// <summary>
        /// Makes the given cell current, selects it and starts editing with its text selected.
        /// Indexes outside the grid throw ArgumentOutOfRangeException.
        /// </summary>
        public void dataGridView_CellRowSelect(System.Windows.Forms.DataGridView dgv, int rowIndex, int columnIndex)
        {
            dgv.CurrentCell = dgv.Rows[rowIndex].Cells[columnIndex];
            dgv.CurrentCell.Selected = true;
            dgv.BeginEdit(true);
        }
        #endregion

        #region ReverseString
        public string ReverseString(string value)
        {
            char[] charArray = value.ToCharArray();
            System.Array.Reverse(charArray);
            return new string(charArray);
        }
        #endregion

        #region IsValidEmail
        public bool IsValidEmail(string eMail)
        {
            try
            {
                MailAddress addr = new System.Net.Mail.MailAddress(eMail);
                try
                {
                    Regex regex = new Regex("\\w+@[0-9a-zA-Z_]+?\\.[a-zA-Z]{2,3}");
                    if (regex.IsMatch(eMail))
                        return true;
                    return false;
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region IsValidEmail
        public bool IsValidEmail(string eMail, out string outInvalideMail, out string outValideMail)
        {
            try
            {
                List<string> lstMails = new List<string>(eMail.ToLower().Split(','));
                List<string> lstUniMails = lstMails.Distinct().ToList();
                List<string> lstValidMail = new List<string>();
                List<string> lstInvalidMail = new List<string>();
                outValideMail = "";
                outInvalideMail = "";
                foreach (string item in lstUniMails)
                {
                    if (IsValidEmail(item))
                    {
                        lstValidMail.Add(item);
                    }
                    else
                    {
                        lstInvalidMail.Add(item);
                    }
                }
                outValideMail = string.Join(",", lstValidMail.ToArray());
                outInvalideMail = string.Join(",", lstInvalidMail.ToArray());
                if (lstInvalidMail.Count.Equals(0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        #endregion

        #region GetCurrentFinancialYear
        /// <summary>
        /// Treats April as the first month of the financial year. From April to December of year Y
        /// the result is "Y-(Y+1)", and from January to March it is "(Y-1)-Y", both written as full
        /// years.
        /// </summary>
        public string GetCurrentFinancialYear()
        {
            int currentYear, PreviousYear, NextYear;
            string PreviousYearShort, NextYearShort, currentYearShort;
            string sCurrentFinancialYear;
            try
            {
                currentYear = DateTime.Today.Year;
                PreviousYear = DateTime.Today.Year - 1;
                NextYear = DateTime.Today.Year + 1;
                PreviousYearShort = PreviousYear.ToString();
                NextYearShort = NextYear.ToString();
                currentYearShort = currentYear.ToString();

                sCurrentFinancialYear = null;
                if (DateTime.Today.Month > 3)
                {
                    sCurrentFinancialYear = currentYearShort + "-" + NextYearShort;
                }
                else
                {
                    sCurrentFinancialYear = PreviousYearShort + "-" + currentYearShort;
                }
                sCurrentFinancialYear = sCurrentFinancialYear.Trim();
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
            return sCurrentFinancialYear;
        }
        #endregion

        #region GetCurrentFinancialFromYear
        /// <summary>
        /// Returns the starting year alone: Y from April onwards, and Y-1 from January to March.
        /// </summary>
        public string GetCurrentFinancialFromYear()
        {
            int currentYear, PreviousYear;
            string PreviousYearShort, currentYearShort;
            string sCurrentFinancialYear;
            try
            {
                currentYear = DateTime.Today.Year;
                PreviousYear = DateTime.Today.Year - 1;
                PreviousYearShort = PreviousYear.ToString();
                currentYearShort = currentYear.ToString();

                sCurrentFinancialYear = null;
                if (DateTime.Today.Month > 3)
                {
                    sCurrentFinancialYear = currentYearShort;
                }
                else
                {
                    sCurrentFinancialYear = PreviousYearShort;
                }
                sCurrentFinancialYear = sCurrentFinancialYear.Trim();
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
            return sCurrentFinancialYear;
        }
        #endregion

        #region GetCurrentFinancialToYear
        /// <summary>
        /// Returns the ending year alone: Y+1 from April onwards, and Y from January to March.
        /// </summary>
        public string GetCurrentFinancialToYear()
        {
            int currentYear, NextYear;
            string NextYearShort, currentYearShort;
            string sCurrentFinancialYear;
            try
            {
                currentYear = DateTime.Today.Year;
                NextYear = currentYear + 1;
                NextYearShort = NextYear.ToString();
                currentYearShort = currentYear.ToString();

                sCurrentFinancialYear = null;
                if (DateTime.Today.Month > 3)
                {
                    sCurrentFinancialYear = NextYearShort;
                }
                else
                {
                    sCurrentFinancialYear = currentYearShort;
                }
                sCurrentFinancialYear = sCurrentFinancialYear.Trim();
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
            return sCurrentFinancialYear;
        }
        #endregion

        #region isNumeric
        /// <summary>
        /// True only for text that parses as a 32-bit integer with leading or trailing spaces and a
        /// sign allowed. "-7" and " 42 " pass, while "12.5", "1,000" and "3000000000" fail.
        /// </summary>
        public bool isNumeric(string numericValue)
        {
            int returnNumericValue;
            return Int32.TryParse(numericValue, out returnNumericValue);
        }
        #endregion

        #region removeDuplicateMobileNumber
        /// <summary>
        /// Keeps the first occurrence of each entry in order and sends every later repeat to the
        /// duplicate list. For example, "111,222,111,111" gives "111,222" and "111,111". Entries
        /// are compared exactly, so "111" and " 111" differ.
        /// </summary>
        public void removeDuplicateMobileNumber(string mobileNumber, out string outCorrectMobileNumber, out string outDuplicateMobileNumber)
        {
            outCorrectMobileNumber = "";
            outDuplicateMobileNumber = "";
            string[] splitMobileNumber = mobileNumber.Split(',');
            System.Collections.ArrayList arrValidMobNumber = new System.Collections.ArrayList();
            System.Collections.ArrayList arrDupMobNumber = new System.Collections.ArrayList();


            foreach (string sMob in splitMobileNumber)
            {
                if (arrValidMobNumber.Contains(sMob))
                    arrDupMobNumber.Add(sMob);
                else
                    arrValidMobNumber.Add(sMob);
            }
            outCorrectMobileNumber = string.Join(",", arrValidMobNumber.ToArray().Select(o => o.ToString()).ToArray());
            outDuplicateMobileNumber = string.Join(",", arrDupMobNumber.ToArray().Select(o => o.ToString()).ToArray());
        }
        #endregion

        #region isValidMobileNumber
        /// <summary>
        /// Cleans each comma-separated entry, removes duplicates, and validates each result as
        /// exactly validMobileLength digits starting with 0, 6, 7, 8 or 9. Blank input leaves both
        /// outputs empty. With length 10, "(987) 654-3210" becomes "9876543210", which is valid.
        /// </summary>
        public void isValidMobileNumber(string mobileNumber, int validMobileLength, out string outInvalidMobileNumber, out string outValidMobileNumber)
        {
            try
            {
                outValidMobileNumber = "";
                outInvalidMobileNumber = "";
                if (mobileNumber.Trim().Length.Equals(0))
                    return;
                mobileNumber = mobileNumber.Replace(" ", "");
                List<string> lstMobile = new List<string>(mobileNumber.ToLower().Split(','));
                for (int i = 0; i < lstMobile.Count; i++)
                {
                    // The listed punctuation is stripped first, then only the first run of digits
                    // is kept. So "98765/43210" keeps "98765", and an entry with no digits becomes
                    // empty and fails.
                    string sMobNum = System.Text.RegularExpressions.Regex.Replace(lstMobile[i], @"(\s+|@|&|'|\(|\)|<|>|#|-)", "");
                    sMobNum = System.Text.RegularExpressions.Regex.Match(sMobNum, @"\d+").Value;
                    lstMobile[i] = sMobNum;
                }
                // The pattern is anchored at both ends, so any extra digits fail.
                Regex regX = new Regex("^[06789]\\d{" + (validMobileLength - 1).ToString() + "}$");
                List<string> lstUniMob = lstMobile.Distinct().ToList();
                List<string> lstValidMob = new List<string>();
                List<string> lstInvalidMob = new List<string>();
                foreach (string mob in lstUniMob)
                {
                    if (regX.IsMatch(mob))
                        lstValidMob.Add(mob);
                    else
                        lstInvalidMob.Add(mob);
                }
                outValidMobileNumber = string.Join(",", lstValidMob.ToArray());
                outInvalidMobileNumber = string.Join(",", lstInvalidMob.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        #endregion

        #region textboxNumericOnly
        /// <summary>
        /// Decides whether a key press should be suppressed and reports the decision only through
        /// eHandled; the caller must copy it into e.Handled. Digits and control keys pass, and
        /// character code 13 is always suppressed. A dot passes only with allowDecimal set and no
        /// dot already in the text. A comma passes only with allowComma set and trimmed text that
        /// does not already end in one.
        /// </summary>
        public void textboxNumericOnly(TextBox sender, KeyPressEventArgs e, bool allowComma, bool allowDecimal, int decimalLength, out bool eHandled)
        {
            try
            {
                eHandled = false;
                // A character outside these groups is marked here. The later checks can only add
                // suppression, never lift it.
                if ((!Char.IsControl(e.KeyChar))
                    && (!Char.IsDigit(e.KeyChar))
                    && !e.KeyChar.Equals('.')
                    && !e.KeyChar.Equals(',')
                    ) // digits
                {
                    eHandled = true;
                }
                if (Convert.ToInt32(e.KeyChar).Equals(13))
                {
                    eHandled = true;
                    return;
                }
                if (e.KeyChar.Equals('.'))
                {
                    if (!allowDecimal)
                    {
                        eHandled = true;
                        return;
                    }
                    if (sender.Text.IndexOf('.') > -1)
                    {
                        eHandled = true;
                        return;
                    }
                }
                if (e.KeyChar.Equals(','))
                {
                    if (!allowComma)
                    {
                        eHandled = true;
                    }
                    else if (sender.Text.Trim().EndsWith(","))
                    {
                        eHandled = true;
                    }
                }
            }
            catch (System.Exception e1)
            {
                throw new Exception(e1.StackTrace);
            }
        }
        #endregion

        #region fileToByteArray
        /// <summary>
        /// Reads the whole file into one array sized from the stream length. Convert.ToInt32 throws
        /// OverflowException above Int32.MaxValue bytes, and errors reach the caller.
        /// </summary>
        public byte[] fileToByteArray(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] byteArray = new byte[fs.Length];
            fs.Read(byteArray, 0, Convert.ToInt32(fs.Length));
            fs.Close();
            return byteArray;
        }
        #endregion

        #region ByteArrayToFile
        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one. Any exception, including
        /// a null array, returns false.
        /// </summary>
        public bool ByteArrayToFile(byte[] byteValue, string fileNameWithLocation)
        {
            try
            {
                FileStream fs = new FileStream(fileNameWithLocation, FileMode.Create, FileAccess.Write);
                fs.Write(byteValue, 0, byteValue.Length);
                fs.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region checkFormAlreadyOpen
        /// <summary>
        /// OpenForms is looked up by the form's Name, while the message shows its Text. Returns
        /// true for an open form whether or not the message is shown.
        /// </summary>
        public bool checkFormAlreadyOpen(string formName, bool showMessageWindow)
        {
            System.Windows.Forms.Form formAlreadyOpen = System.Windows.Forms.Application.OpenForms[formName];
            if (formAlreadyOpen != null)
            {
                if (showMessageWindow)
                {
                    System.Windows.Forms.MessageBox.Show("Screen " + formAlreadyOpen.Text + " already open.", "Calleria Soft", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return true;
            }
            return false;
        }
        #endregion

        #region mailId_TextBox_TextChanged
        /// <summary>
        /// Holds the last text this method wrote back into a box, so a call that finds the same
        /// text returns at once. One field is shared by every box passed in.
        /// </summary>
        private string mailId_TextBox_TextChanged_value = "";
        /// <summary>
        /// Reports invalid ids in a message box and focuses the box, then writes back tidied text
        /// with the caret at the end. If a TextChanged handler calls this method, the write-back
        /// raises the event again; the stored value then matches and that nested call ends
        /// immediately.
        /// </summary>
        public void mailId_TextBox_TextChanged(object sender, bool checkMailId)
        {
            try
            {
                TextBox tempTextBox = (TextBox)sender;
                if (mailId_TextBox_TextChanged_value.Equals(tempTextBox.Text))
                    return;

                if (tempTextBox.TextLength > 0)
                {
                    // Validates a list of several ids always, and a single id only when
                    // checkMailId is set.
                    if (tempTextBox.Text.Trim().Split(',').Length > 1 || checkMailId)
                    {
                        string outValideMail = "";
                        string outInvalideMail = "";
                        IsValidEmail(tempTextBox.Text, out outInvalideMail, out outValideMail);

                        if (outInvalideMail.Length > 0)
                        {
                            MessageBox.Show("Invalid mail id " + outInvalideMail, "Calleria Soft", System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Information);
                            tempTextBox.Focus();
                        }

                        string tbMailValueAfterRemoveInvalidMails = tempTextBox.Text;


                        if (tbMailValueAfterRemoveInvalidMails.Contains(",,"))
                            tbMailValueAfterRemoveInvalidMails = tbMailValueAfterRemoveInvalidMails.Replace(",,", ",");
                        if (tbMailValueAfterRemoveInvalidMails.Trim().Equals(","))
                            tbMailValueAfterRemoveInvalidMails = "";


                        if (outInvalideMail.Length > 0)
                        {
                            if (tbMailValueAfterRemoveInvalidMails.Length > 0)
                            {
                                if (tbMailValueAfterRemoveInvalidMails.Substring(tbMailValueAfterRemoveInvalidMails.Length - 1, 1).Equals(","))
                                    tbMailValueAfterRemoveInvalidMails = tbMailValueAfterRemoveInvalidMails.Substring(0, tbMailValueAfterRemoveInvalidMails.Length - 1);
                            }
                        }
                        if (!tbMailValueAfterRemoveInvalidMails.Equals(tempTextBox.Text))
                        {
                            mailId_TextBox_TextChanged_value = tbMailValueAfterRemoveInvalidMails;
                            tempTextBox.Text = tbMailValueAfterRemoveInvalidMails;
                        }

                        tempTextBox.SelectionStart = tempTextBox.TextLength;
                    }
                }
            }
            catch (System.Exception e)
            {
                throw new Exception(e.StackTrace);
            }
        }
        #endregion

        #region ReadBinaryFile
        /// <summary>
        /// Returns all the file's bytes in file order. The stream length is cast to Int32 for the
        /// read, and exceptions reach the caller.
        /// </summary>
        public byte[] ReadBinaryFile(string sPath)
        {
            FileStream objfilestream = new FileStream(sPath, FileMode.Open, FileAccess.Read);
            BinaryReader objbinaryreader = new BinaryReader(objfilestream);
            byte[] abyteReversed = objbinaryreader.ReadBytes((Int32)objfilestream.Length);
            objbinaryreader.Close();
            objfilestream.Close();
            return abyteReversed;
        }
        #endregion

        public enum popupType { _information, _error }
    }
}
