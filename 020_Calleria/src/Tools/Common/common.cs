/*
 * Gathers form and data helpers that build on systemCommon: random codes, disk-space figures for
 * two database files, install-path lookup, financial-year strings, e-mail and mobile-number list
 * checks, key filtering for text boxes and byte-array file I/O. Most list helpers take one
 * comma-separated string and hand back comma-joined results through out parameters. The disk
 * methods ask the inherited getFileSizeCalculation and getTotalDriveFreeSpaceSize for the same
 * unit flag, so their figures can be added and compared. The only instance state is the last text
 * written by the mail-id TextChanged handler, which lets that handler ignore the change it caused.
 * Many methods rethrow failures as a new Exception whose message is the old stack trace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Calleria.Tools.Common;

namespace Calleria.Tools.Common
{
    public class common : systemCommon
    {

        #region "Methods"
        /// <summary>
        /// Builds length characters, each picked at random from value with spaces removed, then
        /// upper-cased. An empty value or a negative length throws inside the try, so the result is
        /// an empty string.
        /// </summary>
        public string getRandomString(int length, string value)
        {
            string random = "";

            try
            {
                value = value.Replace(" ", "");
                Random _random = new Random();
                random = new string(Enumerable.Repeat(value, length).Select(s => s[_random.Next(s.Length)]).ToArray());
            }
            catch { }

            return random.ToUpper();
        }
        /// <summary>
        /// Returns free space on the application's drive minus the sizes of those of the two
        /// database files that sit on other drives; each entry's Item2 must be a file path. A null
        /// list or one with fewer than two entries throws, shows the message box and returns 0.
        /// </summary>
        public double checkDiskFreeSpaceSize(string ApplicationPath, List<Tuple<string, string>> lstSQLPhyPath)
        {
            double freeSpaceSize = 0;
            try
            {
                string appdriveName = Path.GetPathRoot(ApplicationPath);
                string SQLfirstdriveName = "";
                string SQLLastdriveName = "";

                double firstSQLFileSize = 0;
                double lastSQLFileSize = 0;

                if (lstSQLPhyPath != null)
                {
                    if (lstSQLPhyPath.Count.Equals(2))
                    {
                        SQLfirstdriveName = Path.GetPathRoot(lstSQLPhyPath[0].Item2);
                        SQLLastdriveName = Path.GetPathRoot(lstSQLPhyPath[1].Item2);
                    }
                }

                // Drive roots become bare letters, "C:\" giving "C", so the tests below compare
                // only the drive. The comparison is case-sensitive.
                string appDrive = appdriveName.Replace(@"\", "").Replace(":", "");
                string SQLfirstDrive = SQLfirstdriveName.Replace(@"\", "").Replace(":", "");
                string SQLLastDrive = SQLLastdriveName.Replace(@"\", "").Replace(":", "");

                if (!SQLfirstDrive.Equals(appDrive))
                {
                    firstSQLFileSize = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[0].Item2).Length);
                }
                if (!SQLLastDrive.Equals(appDrive))
                {
                    lastSQLFileSize = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[1].Item2).Length);
                }

                double appFreeSpaceSize = getTotalDriveFreeSpaceSize(sizeRetrunType.isGB, appdriveName.ToString());

                // Example: 50 free, one file of 3 on another drive and one on the application
                // drive gives 50 - (3 + 0) = 47.
                freeSpaceSize = appFreeSpaceSize - (firstSQLFileSize + lastSQLFileSize);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return freeSpaceSize;

        }
        /// <summary>
        /// Measures both database files and returns, in this order: their combined size, four times
        /// that size as the figure to compare against, the application drive's free space and any
        /// exception caught. On failure the tuple carries whatever values were set before the
        /// throw, with zeros for the rest.
        /// </summary>
        public Tuple<double, double, double, Exception> DiskSpaceCompareDatabaseSizeWithDiskFreeSpaceSize(string ApplicationPath, List<Tuple<string, string>> lstSQLPhyPath)
        {
            Exception exp = null;
            double dbtotalSizeInGB = 0;
            double appDriveSpace = 0;
            double DiskFreeSpace = 0;
            try
            {


                string appdriveName = Path.GetPathRoot(ApplicationPath);
                string SQLfirstdriveName = "";
                string SQLLastdriveName = "";

                double SQLFirsFileSize = 0;
                double SQLLastFileSize = 0;



                if (lstSQLPhyPath != null)
                {
                    if (lstSQLPhyPath.Count.Equals(2))
                    {
                        SQLfirstdriveName = Path.GetPathRoot(lstSQLPhyPath[0].Item2);
                        SQLLastdriveName = Path.GetPathRoot(lstSQLPhyPath[1].Item2);
                    }
                }

                // Unlike checkDiskFreeSpaceSize, this measures both files whatever drive they are
                // on. A null or short list throws here and ends in the catch.
                SQLFirsFileSize = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[0].Item2).Length);
                SQLLastFileSize = getFileSizeCalculation(sizeRetrunType.isGB, new FileInfo(lstSQLPhyPath[1].Item2).Length);


                dbtotalSizeInGB = SQLFirsFileSize + SQLLastFileSize;

                appDriveSpace = getTotalDriveFreeSpaceSize(sizeRetrunType.isGB, appdriveName.ToString());

                // Files of 1.5 and 0.5 give a total of 2 and a figure of 8 to set against
                // appDriveSpace.
                DiskFreeSpace = dbtotalSizeInGB * 4;




                return new Tuple<double, double, double, Exception>(dbtotalSizeInGB, DiskFreeSpace, appDriveSpace, exp);
            }
            catch (Exception ex)
            {
                exp = ex;
                return new Tuple<double, double, double, Exception>(dbtotalSizeInGB, DiskFreeSpace, appDriveSpace, exp);
            }
        }
        /// <summary>
        /// Freezing a band keeps it in place while the grid scrolls.
        /// </summary>
        public void dgv_RowFreezeBand(DataGridViewBand band)
        {
            band.Frozen = true;
        }
        /// <summary>
        /// Chooses the install path from two tests. With ApplicationPath empty it returns
        /// GlobalVariables.installpath, or the registry's InstallPath value for the RTMD20071275F
        /// sub-application. With ApplicationPath set it returns installpath, or ApplicationPath
        /// itself for that sub-application.
        /// </summary>
        public string getInstallPath()
        {


            if (ProjectGlobalVariable.ApplicationPath.Equals(""))
            {
                if (!GarreDor.Common.GlobalVariables.SubApplicationName.Equals(GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.RTMD20071275F))
                {
                    return GarreDor.Common.GlobalVariables.installpath;
                }
                else
                {
                    GarreDor.Utilities.RegistryClass objRegistryClass = new GarreDor.Utilities.RegistryClass();
                    return objRegistryClass.Read("InstallPath");
                }
            }
            else
            {
                if (!GarreDor.Common.GlobalVariables.SubApplicationName.Equals(GarreDor.Common.GlobalVariables.SubApplicationPropertiesName.RTMD20071275F))
                {
                    return GarreDor.Common.GlobalVariables.installpath;
                }
                else
                {
                    return ProjectGlobalVariable.ApplicationPath;
                }
            }
        }
        /// <summary>
        /// Makes the same choice as getInstallPath without the sub-application test: an empty
        /// ApplicationPath falls back to the registry's InstallPath value.
        /// </summary>
        public string getInstallPathInRegistry()
        {
            if (ProjectGlobalVariable.ApplicationPath.Equals(""))
            {
                GarreDor.Utilities.RegistryClass objRegistryClass = new GarreDor.Utilities.RegistryClass();
                return objRegistryClass.Read("InstallPath");
            }
            else
            {
                return ProjectGlobalVariable.ApplicationPath;
            }

        }
        /// <summary>
        /// Wraps value in double quotes; quotes already inside it are left as they are, and null
        /// yields two quotes.
        /// </summary>
        public string convertStringWithDoubleCote(string value)
        {
            return "\"" + value + "\"";
        }
        /// <summary>
        /// Returns the English name of the first weekday whose name appears in the lower-cased
        /// path, or an empty string if none does.
        /// </summary>
        public string getDayOfWeekName(string backupPath)
        {
            try
            {
                string dayOfWeek = backupPath.ToLower().Trim();


                string weekDay = "";
                for (int weekIndex = 0; weekIndex < 7; weekIndex++)
                {
                    // (weekIndex + 1) % 7 visits Monday (1) through Saturday (6) and ends on
                    // Sunday (0). So "d:\backup\tuesday" returns "Tuesday", and a path naming two
                    // days returns whichever comes first in that order.
                    DayOfWeek dayOfWeekValue = (DayOfWeek)((weekIndex + 1) % 7);
                    if (dayOfWeek.Contains(dayOfWeekValue.ToString().ToLower().Trim()))
                    {
                        weekDay = dayOfWeekValue.ToString();
                        break;
                    }
                }
                return weekDay;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Moves the grid's current cell to the given row and column, selects it and opens it for
        /// editing with its text selected. An index out of range throws.
        /// </summary>
        public void dataGridView_CellRowSelect(DataGridView dgv, int rowIndex, int columnIndex)
        {
            dgv.CurrentCell = dgv.Rows[rowIndex].Cells[columnIndex];
            dgv.CurrentCell.Selected = true;
            dgv.BeginEdit(true);
        }
        /// <summary>
        /// Reverses by UTF-16 code unit, so a surrogate pair or combining sequence is split apart.
        /// </summary>
        public string ReverseString(string value)
        {
            char[] charArray = value.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
       
        /// <summary>
        /// A string counts as valid only if MailAddress accepts it and the regex finds a match in
        /// it; any exception yields false.
        /// </summary>
        public bool IsValidEmail(string eMail)
        {
            try
            {
                System.Net.Mail.MailAddress m = new System.Net.Mail.MailAddress(eMail);

                try
                {
                    Regex rEMail = new Regex(@"\w+@[0-9a-zA-Z_]+?\.[a-zA-Z]{2,3}");
                    if (rEMail.IsMatch(eMail))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (System.Exception)
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Lower-cases the list, splits it on commas, drops repeats and sorts each entry into valid
        /// or invalid with the single-address check. It returns true only when no entry is invalid.
        /// An empty entry, as from a trailing comma, counts as invalid yet joins to an empty
        /// outInvalideMail.
        /// </summary>
        public bool IsValidEmail(string eMail, out string outInvalideMail, out string outValideMail)
        {
            try
            {
                List<string> lstMailId = new List<string>();

                lstMailId.AddRange(eMail.ToLower().Split(','));
                var splitMailIds = lstMailId.Distinct().ToList();


                List<string> validMailIds = new List<string>();
                List<string> invalidMailIds = new List<string>();
                outValideMail = "";
                outInvalideMail = "";
                foreach (string item in splitMailIds)
                {
                    if (IsValidEmail(item))
                    {
                        validMailIds.Add(item);
                    }
                    else
                    {
                        invalidMailIds.Add(item);
                    }
                }
                outValideMail = string.Join(",", validMailIds.ToArray());
                outInvalideMail = string.Join(",", invalidMailIds.ToArray());

                if (invalidMailIds.Count.Equals(0))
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

        /// <summary>
        /// Builds the April-to-March year span. From April on, year Y gives "Y-(Y+1)"; in January
        /// to March it gives "(Y-1)-Y".
        /// </summary>
        public string GetCurrentFinancialYear()
        {
            try
            {
                int CurrentYear = DateTime.Today.Year;
                int PreviousYear = DateTime.Today.Year - 1;
                int NextYear = DateTime.Today.Year + 1;
                string PreYear = PreviousYear.ToString();
                string NexYear = NextYear.ToString();
                string CurYear = CurrentYear.ToString();
                string financialYear = null;
                if (DateTime.Today.Month > 3)
                    financialYear = CurYear + "-" + NexYear;
                else
                    financialYear = PreYear + "-" + CurYear;

                return financialYear.Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns the first year of the span GetCurrentFinancialYear builds, with the same April
        /// cut-over.
        /// </summary>
        public string GetCurrentFinancialFromYear()
        {
            try
            {
                int CurrentYear = DateTime.Today.Year;
                int PreviousYear = DateTime.Today.Year - 1;

                string PreYear = PreviousYear.ToString();
                string CurYear = CurrentYear.ToString();
                string financialYear = null;
                if (DateTime.Today.Month > 3)
                    financialYear = CurYear;
                else
                    financialYear = PreYear;

                return financialYear.Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns the second year of that same span.
        /// </summary>
        public string GetCurrentFinancialToYear()
        {
            try
            {
                int CurrentYear = DateTime.Today.Year;
                int nextYear = DateTime.Today.Year + 1;

                string nexYear = nextYear.ToString();
                string CurYear = CurrentYear.ToString();
                string financialYear = null;
                if (DateTime.Today.Month > 3)
                    financialYear = nexYear;
                else
                    financialYear = CurYear;

                return financialYear.Trim();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// True only for text that int.TryParse accepts: a sign and surrounding spaces pass, but
        /// decimals, values beyond the int range and empty or null text give false.
        /// </summary>
        public bool isNumeric(string numericValue)
        {
            int outIntValue;
            return int.TryParse(numericValue, out outIntValue);

        }
        /// <summary>
        /// Splits on commas and keeps the first copy of each entry in input order; every later copy
        /// goes to the duplicate list, so "1,2,1,1" gives "1,2" and "1,1". Entries are compared
        /// exactly, with no trimming, and empty ones are kept.
        /// </summary>
        public void removeDuplicateMobileNumber(string mobileNumber, out string outCorrectMobileNumber, out string outDuplicateMobileNumber)
        {
            outCorrectMobileNumber = "";
            outDuplicateMobileNumber = "";

            string[] retainCorrectValue = mobileNumber.Split(',');
            var correctNumbers = new System.Collections.ArrayList();
            var duplicateNumbers = new System.Collections.ArrayList();
            foreach (string number in retainCorrectValue)
            {
                if (correctNumbers.Contains(number))
                {
                    duplicateNumbers.Add(number);
                }
                else
                {
                    correctNumbers.Add(number);
                }
            }

            outCorrectMobileNumber = string.Join(",", correctNumbers.ToArray().Select(o => o.ToString()).ToArray());
            outDuplicateMobileNumber = string.Join(",", duplicateNumbers.ToArray().Select(o => o.ToString()).ToArray());


        }
        /// <summary>
        /// Cleans each comma-separated entry down to its first run of digits, drops repeats and
        /// sorts the rest by the length rule. Blank input returns with both outputs empty.
        /// </summary>
        public void isValidMobileNumber(string mobileNumber, int validMobileLength, out string outInvalidMobileNumber, out string outValidMobileNumber)
        {
            try
            {
                outValidMobileNumber = "";
                outInvalidMobileNumber = "";
                if (mobileNumber.Trim().Length.Equals(0))
                {
                    return;
                }
                mobileNumber = mobileNumber.Replace(" ", "");

                List<string> PhoneNumberList = new List<string>();
                PhoneNumberList.AddRange(mobileNumber.ToLower().Split(','));

                for (int PhoneNumber = 0; PhoneNumber < PhoneNumberList.Count; PhoneNumber++)
                {

                    // Spaces are already gone, so this strips the listed punctuation and then
                    // keeps only the first digit run. "(987)654-3210" becomes "9876543210", while
                    // "a12b34" keeps only "12".
                    string phone = Regex.Replace(PhoneNumberList[PhoneNumber], @"(\s+|@|&|'|\(|\)|<|>|#|-)", "");
                    phone = Regex.Match(phone, @"\d+").Value;

                    PhoneNumberList[PhoneNumber] = phone;
                }

                // Valid means exactly validMobileLength digits, the first being 0, 6, 7, 8 or 9.
                // With length 10, "9876543210" passes, but "5876543210" and any nine-digit number
                // fail.
                Regex rPhone = new Regex(@"^[06789]\d{" + (validMobileLength - 1).ToString() + @"}$");

                // Repeats are dropped after cleanup, so "98765-43210" and "9876543210" count once.
                // An entry with no digits becomes empty and lands in the invalid list.
                var splitPhoneNumbers = PhoneNumberList.Distinct().ToList();
                List<string> validPhoneNumbers = new List<string>();
                List<string> invalidPhoneNumbers = new List<string>();
                foreach (string item in splitPhoneNumbers)
                {
                    if (rPhone.IsMatch(item))
                    {
                        validPhoneNumbers.Add(item);
                    }
                    else
                    {
                        invalidPhoneNumbers.Add(item);
                    }
                }
                outValidMobileNumber = string.Join(",", validPhoneNumbers.ToArray());
                outInvalidMobileNumber = string.Join(",", invalidPhoneNumbers.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Sets eHandled to true when the key should be rejected. That covers anything other than
        /// control characters, digits, "." and ","; the Enter key; a "." when decimals are off or
        /// one is already present; and a "," when commas are off or the trimmed text already ends
        /// with one.
        /// </summary>
        public void textboxNumericOnly(TextBox sender, KeyPressEventArgs e, bool allowComma, bool allowDecimal, int decimalLength, out bool eHandled)
        {
            try
            {
                eHandled = false;
                if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && !e.KeyChar.Equals('.') && !e.KeyChar.Equals(','))
                {
                    eHandled = true;
                    return;
                }


                // Enter passes the first test as a control character, so it is rejected here
                // separately.
                if (Convert.ToInt32(e.KeyChar) == (int)Keys.Enter)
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
                    // The check covers the whole text, not the caret position or any selection.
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
                        return;
                    }
                    else if (sender.Text.Trim().EndsWith(","))
                    {
                        eHandled = true;
                        return;

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Sizes the array from the file length and fills it with one Read call. A file longer than
        /// int.MaxValue bytes makes Convert.ToInt32 throw, and errors go to the caller.
        /// </summary>
        public byte[] fileToByteArray(string filePath)
        {
            FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] byteArray = new byte[fs.Length];
            fs.Read(byteArray, 0, Convert.ToInt32(fs.Length));
            fs.Close();

            return byteArray;
        }
        /// <summary>
        /// Creates or overwrites the target file with all the bytes. Any failure, including a null
        /// array or a missing folder, returns false instead of throwing.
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
        /// <summary>
        /// Looks the form up by its Name among the open forms. When found, it can show an
        /// information box naming the form's caption, and it returns true either way.
        /// </summary>
        public bool checkFormAlreadyOpen(string formName, bool showMessageWindow)
        {
            Form frm = Application.OpenForms[formName];
            if (frm != null)
            {
                if (showMessageWindow)
                {
                    MessageBox.Show("Screen " + frm.Text + " already open.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// Last text the handler wrote back into a text box; the TextChanged that this write raises
        /// arrives with the same text and returns at once. One value is shared by every text box
        /// this instance handles.
        /// </summary>
        private string mailId_TextBox_TextChanged_value = "";
        /// <summary>
        /// Validates and tidies a comma-separated mail-id box when its text changes. It acts only
        /// on non-empty text and, unless checkMailId is true, only once the text holds a comma.
        /// Invalid ids are reported in a message box and the box takes focus.
        /// </summary>
        public void mailId_TextBox_TextChanged(object sender, bool checkMailId)
        {
            try
            {
                TextBox txt = sender as TextBox;
                if (mailId_TextBox_TextChanged_value.Equals(txt.Text))
                {
                    return;
                }

                if (txt.TextLength > 0)
                {
                    if (!(txt.Text.Trim().Split(',').Length <= 1 && !checkMailId))
                    {
                        string validMailIds = "";
                        string invalidMailIds = "";

                        IsValidEmail(txt.Text, out invalidMailIds, out validMailIds);

                        if (invalidMailIds.Length > 0)
                        {
                            MessageBox.Show("Invalid mail id " + invalidMailIds, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            txt.Focus();
                        }

                        string text = txt.Text;

                        // Replace works left to right without overlap, so ",,," becomes ",," on
                        // this pass.
                        if (text.Contains(",,"))
                        {
                            text = text.Replace(",,", ",");
                        }


                        if (text.Trim().Equals(","))
                        {
                            text = "";
                        }

                        // When every id is valid, a trailing comma is left in place.
                        if (invalidMailIds.Length > 0 && text.Length > 0)
                        {
                            if (text.Substring(text.Length - 1, 1).Equals(","))
                            {
                                text = text.Substring(0, text.Length - 1);
                            }
                        }

                        // The text is stored before it is assigned, so the TextChanged raised by
                        // the assignment hits the early return above.
                        if (!text.Equals(txt.Text))
                        {
                            mailId_TextBox_TextChanged_value = text;
                            txt.Text = text;

                        }

                        // Puts the caret at the end, including after the text was rewritten.
                        txt.SelectionStart = txt.TextLength;


                    }
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }
        /// <summary>
        /// Reads all bytes through a BinaryReader sized by the stream length. An open or read
        /// failure propagates to the caller.
        /// </summary>
        public byte[] ReadBinaryFile(String sPath)
        {
            System.IO.FileStream fStream = new System.IO.FileStream(@sPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.BinaryReader binReader = new System.IO.BinaryReader(fStream);
            var bytes = binReader.ReadBytes((int)fStream.Length);
            binReader.Close();
            fStream.Close();
            return bytes;
        }


        #endregion
        #region "Enum"
        public enum popupType
        {
            _information = 0,
            _error = 1
        }
        #endregion

    }

    /// <summary>
    /// Pairs a display string with any data object. ToString returns the string, which list
    /// controls such as ComboBox show for the item.
    /// </summary>
    public class comboBoxItemData
    {
        public string comboItem;
        public object comboItemData;
        public comboBoxItemData(string item, object data)
        {
            comboItem = item;
            comboItemData = data;
        }
        public override string ToString()
        {
            return comboItem;
        }
    }


}
