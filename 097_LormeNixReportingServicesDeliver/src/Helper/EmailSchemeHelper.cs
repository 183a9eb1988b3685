using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Runtime.InteropServices;
using CDO;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using TargetType = LormeNix.Reporting.ReportEngine.Constants.TargetType;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    internal static class EmailSchemeHelper
    {
        #region Public Static Methods
        public static void SendEmail(SMTPSettingsViewModel smtpSettings, DeliveryDefinition sendConfig, IEnumerable<string> attachmentFiles)
        {
            if (SystemSettings.Instance.UseCdoSmtpSupport)
            {
                SendEmailCdoSupport(smtpSettings, sendConfig, attachmentFiles);
            }
            else
            {
                SendEmailNetSupport(smtpSettings, sendConfig, attachmentFiles);
            }
        }
        #endregion

        #region Private Static Methods
        private static void SendEmailCdoSupport(SMTPSettingsViewModel smtpSettings, DeliveryDefinition sendConfig, IEnumerable<string> attachmentFiles)
        {
            Message mail = null;

            try
            {
                //http://msdn.microsoft.com/en-us/library/system.type.gettypefromclsid.aspx
                //To get the runtime to use these GUIDs, they must be registered in the registry under the HKEY_CLASSES_ROOT\CLSID hive.
                //Additionally, the application's manifest should include the CLSID for each type under a comClass element.

                //http://msdn.microsoft.com/en-us/library/system.runtime.interopservices.marshal.gettypefromclsid.aspx
                //If a CLSID is associated with a ProgID, you cannot add the type to the assembly manifest with the comClass option in Visual Studio.
                //By the same token, you cannot register the type directly in the registry. If you try, the type will be treated as a ProgID and will fail.
                //Unlike using classes referenced by a ProgID, the GetTypeFromCLSID method has several limitations:
                //  The ProgID used to create the class is not recorded anywhere, so the namespace qualification of a COM object's Type name might vary depending on how you created it.
                //  You cannot import additional type information about a coclass at run time via the GetTypeInfo interface.
                //  You cannot subscribe to events from a CLSID-referenced class.
                mail = (Message)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("CD000001-8B95-11D1-82DB-00C04FB1625D")));
                mail.From = sendConfig.EmailSender;
                //To, CC and BCC addresses can be separated by commas or semicolons.
                mail.To = sendConfig.EmailTo;
                if (string.IsNullOrEmpty(sendConfig.EmailReplyTo))
                {
                    mail.ReplyTo = sendConfig.EmailSender;
                }
                else
                {
                    mail.ReplyTo = sendConfig.EmailReplyTo;
                }

                if (!string.IsNullOrEmpty(sendConfig.EmailCC))
                {
                    mail.CC = sendConfig.EmailCC;
                }

                mail.Subject = sendConfig.EmailSubject;

                if (sendConfig.TargetType == TargetType.EmailBody)
                {
                    mail.HTMLBody = sendConfig.EmailMessageBody;
                    mail.HTMLBodyPart.ContentTransferEncoding = "base64";
                }
                else
                {
                    mail.TextBody = sendConfig.EmailMessageBody;
                }

                //Specifiers can only place attachments at the end of a message. To add more .txt files, an attachments section (with a boundary) must also be added.
                //http://msdn.microsoft.com/en-us/library/system.web.mail.mailmessage.attachments.aspx
                //The attachment file name, specified by Path, must conform to the 8.3 naming convention, where the file name (before any decimal character) contains no more
                //than eight characters and the extension (the substring following the decimal character) is made up of three characters or less.
                //URL-specified locations cannot contain space characters; if the location contains spaces, the sender must escape as %20 any space characters in the URI. 
                if (attachmentFiles != null)
                {
                    HashSet<string> file_list = new HashSet<string>();

                    //Related body parts must be added before file attachments in order for the contents of the related body part to behave properly.
                    //When bodypart C contains bodypart B and bodypart A, the preferred order is C, then B, then A. If you add A, B and then C, the
                    //client application displays the text, but need not display the BLOBs correctly because the client does not know to reevaluate
                    //A and B BLOBs when C HTML gets added.
                    foreach (string file_info in attachmentFiles)
                    {
                        if (file_info.Contains("|"))
                        {
                            string[] resource_info = file_info.Split('|');

                            IBodyPart body_part = mail.AddRelatedBodyPart(resource_info[0], resource_info[1], CdoReferenceType.cdoRefTypeId, null, null);
                            body_part.ContentMediaType = resource_info[2];
                            body_part.ContentTransferEncoding = "base64";
                            body_part.Fields.Update();
                        }
                        else
                        {
                            //The URI or path of the file to attach. To specify a file, this is the location of a file on the local computer.
                            //To specify e-mail, this is the location of a Microsoft® Exchange item on the local server.
                            //To specify a Web page, this is the URL of the Web page.
                            string file_url = new Uri(file_info).ToString();

                            if (!file_list.Contains(file_url))
                            {
                                mail.AddAttachment(file_url, null, null);
                                file_list.Add(file_url);
                            }
                        }
                    }
                }

                SendEmail(smtpSettings, mail);
            }
            finally
            {
                if (mail != null)
                {
                    Marshal.ReleaseComObject(mail);
                    mail = null;
                }
            }
        }

        private static void SendEmail(SMTPSettingsViewModel smtpSettings, Message message)
        {
            ADODB.Fields fields = message.Configuration.Fields;

            //http://msdn.microsoft.com/en-us/library/ms526240(v=EXCHG.10).aspx
            fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"].Value = smtpSettings.ServerAddress;

            //http://msdn.microsoft.com/en-us/library/ms527325(v=EXCHG.10).aspx
            fields["http://schemas.microsoft.com/cdo/configuration/sendusing"].Value = CdoSendUsing.cdoSendUsingPort;

            if (smtpSettings.UseSpecificPort)
            {
                //http://msdn.microsoft.com/en-us/library/ms530344(v=EXCHG.10).aspx
                fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"].Value = smtpSettings.ServerPort;
            }

            if (smtpSettings.UseSSLConnection)
            {
                //http://msdn.microsoft.com/en-us/library/ms533025(v=EXCHG.10).aspx
                fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"].Value = "true";
            }

            //http://msdn.microsoft.com/en-us/library/ms527291(v=EXCHG.10).aspx
            fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"].Value = smtpSettings.UseAuthentication ? CdoProtocolsAuthentication.cdoBasic : CdoProtocolsAuthentication.cdoAnonymous;

            if (smtpSettings.UseAuthentication)
            {
                fields["http://schemas.microsoft.com/cdo/configuration/sendusername"].Value = smtpSettings.UserName;
                fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"].Value = ((smtpSettings.Password ?? string.Empty));
            }

            //After setting Fields in the Configuration object, always call Fields.Update (or CDO.Configuration.Fields) to apply the changes.  
            //Omitting the Update method is the most common cause of errors when using Configuration object fields.
            fields.Update();

            Marshal.ReleaseComObject(fields);

            ((IMessage)message).Send();
        }

        private static void SendEmailNetSupport(SMTPSettingsViewModel smtpSettings, DeliveryDefinition sendConfig, IEnumerable<string> attachmentFiles)
        {
            MailMessage mail = null;

            try
            {
                mail = new MailMessage();
                mail.From = new MailAddress(sendConfig.EmailSender);

                foreach (string mail_address in sendConfig.EmailTo.Split(new[] { ',', ';' }))
                {
                    mail.To.Add(new MailAddress(mail_address));
                }

                if (string.IsNullOrEmpty(sendConfig.EmailReplyTo))
                {
                    mail.ReplyToList.Add(new MailAddress(sendConfig.EmailSender));
                }
                else
                {
                    mail.ReplyToList.Add(new MailAddress(sendConfig.EmailReplyTo));
                }

                if (!string.IsNullOrEmpty(sendConfig.EmailCC))
                {
                    foreach (string mail_address in sendConfig.EmailCC.Split(new[] { ',', ';' }))
                    {
                        mail.CC.Add(new MailAddress(mail_address));
                    }
                }

                mail.Subject = sendConfig.EmailSubject;

                if (sendConfig.TargetType == TargetType.EmailBody)
                {
                    mail.IsBodyHtml = true;
                    mail.Body = sendConfig.EmailMessageBody;
                }
                else
                {
                    mail.IsBodyHtml = false;
                    mail.Body = sendConfig.EmailMessageBody;
                }

                if (attachmentFiles != null)
                {
                    HashSet<string> file_list = new HashSet<string>();

                    //Related body parts must be added before file attachments in order for the contents of the related body part to behave properly.
                    //When bodypart C contains bodypart B and bodypart A, the preferred order is C, then B, then A. If you add A, B and then C, the
                    //client application displays the text, but need not display the BLOBs correctly because the client does not know to reevaluate
                    //A and B BLOBs when C HTML gets added.
                    foreach (string file_info in attachmentFiles)
                    {
                        if (file_info.Contains("|"))
                        {
                            string[] resource_info = file_info.Split('|');

                            string resource_url = new Uri(resource_info[0]).ToString();

                            if (!file_list.Contains(resource_url))
                            {
                                Attachment attachment = new Attachment(resource_info[0]);
                                attachment.ContentDisposition.Inline = true;
                                attachment.ContentDisposition.DispositionType = DispositionTypeNames.Inline;
                                attachment.ContentId = resource_info[1];
                                attachment.ContentType.MediaType = resource_info[2];

                                mail.Attachments.Add(attachment);

                                file_list.Add(resource_url);
                            }
                        }
                    }

                    foreach (string file_info in attachmentFiles)
                    {
                        if (!file_info.Contains("|") && !file_list.Contains(file_info))
                        {
                            FileInfo info = new FileInfo(file_info);

                            Attachment attachment = new Attachment(file_info);
                            attachment.ContentDisposition.DispositionType = DispositionTypeNames.Attachment;
                            attachment.ContentDisposition.CreationDate = info.CreationTime;
                            attachment.ContentDisposition.ModificationDate = info.LastWriteTime;
                            attachment.ContentDisposition.ReadDate = info.LastAccessTime;

                            mail.Attachments.Add(attachment);

                            file_list.Add(file_info);
                        }
                    }
                }

                SendMail(smtpSettings, mail);
            }
            finally
            {
                if (mail != null)
                {
                    mail.Dispose();
                }
            }
        }

        private static void SendMail(SMTPSettingsViewModel smtpSettings, MailMessage mailMessage)
        {
            using (SmtpClient client = new SmtpClient(smtpSettings.ServerAddress, smtpSettings.ServerPort))
            {
                if (smtpSettings.UseAuthentication)
                {
                    client.Credentials = new NetworkCredential(smtpSettings.UserName, smtpSettings.Password);
                }
                client.EnableSsl = smtpSettings.UseSSLConnection;

                client.Send(mailMessage);
            }
        }
        #endregion
    }
}
