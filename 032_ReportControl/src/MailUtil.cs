using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// Sends a report mail with its files over SMTP. The server, port, sender and password are the
    /// company options SMTPServer, SMTPPort, SMTPMailId and SMTPPassword.
    /// </summary>
    public static class MailUtil
    {
        /// <param name="mailVia">MailSetting.MAS_FromMailId of the report (which mail account sends).</param>
        /// <param name="files">Key = file name shown, Value = the file's path.</param>
        public static void SendMail(int mailVia, string toAddress, string subject, string body, List<KeyValues> files, string footer, int companyCode)
        {
            MailMessage mail = new MailMessage();
            foreach (string address in toAddress.Split(new[] { ',', ';' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                mail.To.Add(address.Trim());
            }
            string from = GlobalVariables.GetConfiguration("SMTPMailId");
            mail.From = new MailAddress(from);
            mail.Subject = subject;
            mail.IsBodyHtml = true;
            mail.Body = body + "<br/>" + footer;
            foreach (KeyValues file in files)
            {
                if (File.Exists(file.Value))
                {
                    mail.Attachments.Add(new Attachment(file.Value) { Name = file.Key });
                }
            }
            SmtpClient smtp = new SmtpClient(GlobalVariables.GetConfiguration("SMTPServer"), CommonUtil.ConvertToInt(GlobalVariables.GetConfiguration("SMTPPort")));
            smtp.Credentials = new NetworkCredential(from, GlobalVariables.GetConfiguration("SMTPPassword"));
            smtp.Send(mail);
        }
    }
}
