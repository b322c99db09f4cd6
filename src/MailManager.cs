using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using UnityEngine;

/// <summary>
/// Sends a mail with files attached through an SMTP server, off the main thread. A port of 0 means
/// the client's default port. The callback gets whether it was sent and a message.
/// </summary>
public class MailManager
{
    public static void SendEmailWithAttachments(string smtpHost, int port, string subject, string body, string from, string to, string password,
        List<string> attachments, Action<bool, string> callback)
    {
        U3D.Threading.Tasks.Task.Run(() =>
        {
            bool success = false;
            string msg;
            try
            {
                using (var mail = new MailMessage(from, to, subject, body))
                using (var client = port > 0 ? new SmtpClient(smtpHost, port) : new SmtpClient(smtpHost))
                {
                    foreach (var file in attachments)
                    {
                        mail.Attachments.Add(new Attachment(file));
                    }
                    client.Credentials = new NetworkCredential(from, password);
                    client.Send(mail);
                }
                success = true;
                msg = "OK";
            }
            catch (Exception e)
            {
                msg = e.Message;
                Debug.LogException(e);
            }
            if (callback != null)
            {
                callback(success, msg);
            }
        });
    }
}
