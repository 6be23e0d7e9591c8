/*
 * Builds the day-end POS report once, while the form is being constructed, and mails it. The
 * constructor reads the same settings as the service and opens the POS database. It exports a
 * report for 08:00 today to 04:00 tomorrow to an HTML file, then reads that file back line by
 * line, dropping its first table row. The text is sent as the mail body to the fixed recipient
 * list. Main shows this form in debug builds in place of running the service.
 */
using System;
using System.Windows.Forms;

namespace Yazdirma
{
    public class Test : Form
    {
        private bool posyedekle = false;
        private bool posaktarim = false;
        private int yedeklemeSaati = -1;
        private bool yazdirmaCalistir = false;
        private bool yedeklendi = false;

        private bool gunSonuMail = false;
        private string raporSaatleri = "";

        private string sonGiden = "";

        public Test()
        {
            // The connection object must exist before its database names are set and Open is
            // called further down.
            FKMLib.Genel.baglantiPOS = FKMLib.VTBAGLAN.Bagla();

            // FirmaKodu first holds the raw setting, which becomes the active database name, and
            // is then stripped of "_H" and "_GR", e.g. "ABC_H" becomes "ABC".
            FKMLib.Genel.FirmaKodu = FKMLib.AyarlariKaydet.AyarGetir("YazdirmaVeriTabani");
            FKMLib.Genel.SubeKodu = FKMLib.AyarlariKaydet.AyarGetir("YazdirmaSube");

            yazdirmaCalistir = FKMLib.AyarlariKaydet.AyarGetir("YazdirmaServisiCalistir") == "1";

            posyedekle = FKMLib.AyarlariKaydet.AyarGetir("YedeklemePOSAktarim") == "1";
            posaktarim = FKMLib.AyarlariKaydet.AyarGetir("YedeklemePOSAktarim2") == "1";

            try
            {
                // If the setting cannot be converted, the exception is swallowed and the field
                // keeps -1.
                yedeklemeSaati = Convert.ToInt32(FKMLib.AyarlariKaydet.AyarGetir("YedeklemeSaati"));
            }
            catch (Exception) { }

            gunSonuMail = FKMLib.AyarlariKaydet.AyarGetir("GunSonuMailRaporu") == "1";
            raporSaatleri = FKMLib.AyarlariKaydet.AyarGetir("RaporSaatleri");

            FKMLib.Genel.baglantiPOS.MasterVeriTabani = FKMLib.AyarlariKaydet.AyarGetir("VeriTabani");
            FKMLib.Genel.baglantiPOS.AktifVeriTabani = FKMLib.Genel.FirmaKodu;
            FKMLib.Genel.FirmaKodu = FKMLib.Genel.FirmaKodu.Replace("_H", "").Replace("_GR", "");
            // A failed open throws out of the constructor, so no report is built or mailed.
            if (!FKMLib.Genel.baglantiPOS.Open()) throw new Exception("Veri tabanına bağlanılamadı!..");
            FKMLib.Genel.baglanti = FKMLib.Genel.baglantiPOS;

            FKMLib.Mail.AyarOku("GunSonuMailRaporu");

            // The window runs from 08:00 today to 04:00 tomorrow, 20 hours in all.
            DateTime baslangic = DateTime.Now.Date.AddHours(8);
            DateTime bitis = DateTime.Now.Date.AddDays(1).AddHours(4);
            string htmlFile = Application.StartupPath + "\\GunSonuMailRaporu.html";

            FKMPlus.Kiosk.POSRaporu rapor = new FKMPlus.Kiosk.POSRaporu(baslangic, bitis, "TÜM DEPOLAR", "", 0, "", true);
            DevExpress.XtraPrinting.HtmlExportOptions secenekler = new DevExpress.XtraPrinting.HtmlExportOptions();
            // The export is written in windows-1254 and read back below with the same encoding, so
            // Turkish characters keep their bytes.
            secenekler.CharacterSet = "windows-1254";
            secenekler.RemoveSecondarySymbols = false;
            secenekler.Title = "Gün Sonu Mail Raporu";
            rapor.ExportToHtml(htmlFile, secenekler);

            string mesaj = "";

            // ilkSatirBekleniyor is true until the first row has been skipped. ilkSatirAtlaniyor
            // is true while lines of that row are being dropped.
            bool ilkSatirBekleniyor = true;
            bool ilkSatirAtlaniyor = false;

            using (System.IO.StreamReader sr = new System.IO.StreamReader(htmlFile, System.Text.Encoding.GetEncoding(secenekler.CharacterSet)))
            {
                string satir = "";
                while ((satir = sr.ReadLine()) != null)
                {
                    // Drops the first table row: every line from the first one containing "<tr>"
                    // through the next one containing "</tr>". Clearing ilkSatirBekleniyor stops any
                    // later row from being dropped.
                    if (ilkSatirBekleniyor && satir.Contains("<tr>"))
                    {
                        ilkSatirAtlaniyor = true;
                    }

                    if (!ilkSatirAtlaniyor)
                    {
                        // Only an exact "<html>" line is replaced. The replacement adds no line
                        // break after itself.
                        if (satir == "<html>")
                        {
                            mesaj += "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"tr-TR\">";
                        }
                        else
                        {
                            mesaj += satir + "\r\n";
                        }
                    }

                    if (ilkSatirAtlaniyor && satir.Contains("</tr>"))
                    {
                        ilkSatirAtlaniyor = false;
                        ilkSatirBekleniyor = false;
                    }
                }
            }

            // The recipient setting is a comma-separated list, and each part is passed as one
            // address.
            FKMLib.Mail.Gönder("Gün Sonu Mail Raporu", mesaj, "", FKMLib.Mail.sabitalicilar.Split(','));
        }
    }
}
