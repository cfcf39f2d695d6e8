using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GarreDor.Common;

namespace ReportControl
{
    /// <summary>
    /// Mail window of a report: to-address, subject and body (the &lt;&lt;key&gt;&gt; marks of an
    /// auto mail replaced by the summary values), the report files attached; Send mails them.
    /// </summary>
    public class MailComposer : Window
    {
        readonly TextBox txtTo = new TextBox();
        readonly TextBox txtSubject = new TextBox();
        readonly TextBox txtBody = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Height = 180 };
        readonly List<KeyValues> files;
        readonly int reportId;

        public MailComposer(string toAddress, List<KeyValues> files, int reportId, List<KeyValues> summaryValue)
        {
            this.files = files;
            this.reportId = reportId;
            Title = "Send Mail";
            Width = 520;
            Height = 420;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            txtTo.Text = toAddress.TrimEnd(',');
            txtSubject.Text = "Report ID :" + reportId;
            if (summaryValue != null)
            {
                string body = "";
                foreach (KeyValues value in summaryValue)
                {
                    body += value.Key.Trim('<', '>') + " : " + value.Value + Environment.NewLine;
                }
                txtBody.Text = body;
            }
            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            panel.Children.Add(new TextBlock { Text = "To" });
            panel.Children.Add(txtTo);
            panel.Children.Add(new TextBlock { Text = "Subject" });
            panel.Children.Add(txtSubject);
            panel.Children.Add(new TextBlock { Text = "Message" });
            panel.Children.Add(txtBody);
            foreach (KeyValues file in files)
            {
                panel.Children.Add(new TextBlock { Text = "Attached: " + file.Key });
            }
            Button send = new Button { Content = "Send", Width = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };
            send.Click += Send_Click;
            panel.Children.Add(send);
            Content = panel;
        }

        void Send_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MailUtil.SendMail(0, txtTo.Text, txtSubject.Text, txtBody.Text.Replace(Environment.NewLine, "<br/>"), files, "Report ID :" + reportId, GlobalVariables.companyCode);
                AppMessages.DisplayMessage("Success", "Success", "Mail Sent");
                Close();
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayMessage("Error", "Error", ex.Message);
            }
        }
    }
}
