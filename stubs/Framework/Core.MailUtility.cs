// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System.Configuration;
using System.IO;
using System.Net.Mail;
using SoldeVex.PriveBex.Data.Access;

namespace SoldeVex.PriveBex.Core.MailUtility
{
    /// <summary>
    /// Sends mail. There is no SMTP server here: each mail is written as a .eml file to the pickup
    /// folder named by appSettings "MailPickupDirectory" (relative to the current directory), from
    /// the address in appSettings "MailFrom".
    /// </summary>
    public class MailUtility
    {
        private readonly IDatabase db;

        /// <summary>Takes the caller's database, as the framework's mail utility does.</summary>
        public MailUtility(IDatabase db)
        {
            this.db = db;
        }

        public void SendMail(string to, string subject, string body)
        {
            string pickup = Path.GetFullPath(ConfigurationManager.AppSettings["MailPickupDirectory"]);
            Directory.CreateDirectory(pickup);
            using (var message = new MailMessage(ConfigurationManager.AppSettings["MailFrom"], to, subject, body))
            using (var client = new SmtpClient())
            {
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = pickup;
                client.Send(message);
            }
        }
    }
}
