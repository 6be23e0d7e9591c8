using System;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace FKMLib
{
    /// <summary>
    /// Sends HTML mail through the SMTP server named in the settings.
    /// </summary>
    public static class Mail
    {
        /// <summary>The fixed recipients, comma separated.</summary>
        public static string sabitalicilar = "";

        private static string sunucu = "";
        private static int port = 25;
        private static string kullanici = "";
        private static string sifre = "";
        private static string gonderen = "";

        /// <summary>
        /// Reads &lt;onEk&gt;Sunucu, Port, Kullanici, Sifre, Gonderen and Alicilar. An empty or
        /// unreadable port means 25.
        /// </summary>
        public static void AyarOku(string onEk)
        {
            sunucu = AyarlariKaydet.AyarGetir(onEk + "Sunucu");
            port = int.TryParse(AyarlariKaydet.AyarGetir(onEk + "Port"), out int p) ? p : 25;
            kullanici = AyarlariKaydet.AyarGetir(onEk + "Kullanici");
            sifre = AyarlariKaydet.AyarGetir(onEk + "Sifre");
            gonderen = AyarlariKaydet.AyarGetir(onEk + "Gonderen");
            sabitalicilar = AyarlariKaydet.AyarGetir(onEk + "Alicilar");
        }

        /// <summary>
        /// Sends one mail to every non-empty recipient, with the file ek attached when it is not
        /// empty. Throws when the mail cannot be sent.
        /// </summary>
        public static void Gönder(string konu, string mesaj, string ek, string[] alicilar)
        {
            using (MailMessage mail = new MailMessage())
            using (SmtpClient smtp = new SmtpClient(sunucu, port))
            {
                mail.From = new MailAddress(gonderen);
                foreach (string alici in alicilar)
                {
                    if (alici.Trim() != "") mail.To.Add(alici.Trim());
                }
                mail.Subject = konu;
                mail.SubjectEncoding = Encoding.UTF8;
                mail.Body = mesaj;
                mail.BodyEncoding = Encoding.UTF8;
                mail.IsBodyHtml = true;
                if (ek != "") mail.Attachments.Add(new Attachment(ek));

                if (kullanici != "") smtp.Credentials = new NetworkCredential(kullanici, sifre);
                smtp.Send(mail);
            }
        }
    }
}
