/*
 * Runs as a Windows service. OnStart launches a background thread that reads settings, opens the
 * POS database, loads printers and then loops every 500 ms. Each tick does three jobs. It runs a
 * backup once at a configured hour. It prints the oldest unprinted job queued in frHesapYazdir.
 * Inside configured time windows, it mails the day-end report. yedeklendi and gidenler carry state
 * between ticks so each backup and each report runs once per period. Any exception that escapes
 * setup or the loop is logged; after ten seconds OnStart starts a fresh thread, which reads
 * everything again. Progress goes through LogYaz to a text file beside the executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Text;
using System.Threading;
using System.ServiceProcess;
using System.Windows.Forms;

using System.Data.SqlClient;

using DevExpress.XtraPrinting;

using FKMPlus;
using FKMPlus.Kiosk;

using FKMLib;

namespace Yazdirma
{
    public partial class YazdirmaServisi : ServiceBase
    {
        /// <summary>
        /// Turns on the backup section of the loop. posaktarim is only passed through to
        /// POSYeniGun.
        /// </summary>
        private bool posyedekle = false;
        private bool posaktarim = false;
        /// <summary>
        /// Compared with DateTime.Now.Hour. The default of -1 never matches, so backups do not run
        /// when the setting cannot be parsed.
        /// </summary>
        private int yedeklemeSaati = -1;
        private bool yazdirmaCalistir = false;
        /// <summary>
        /// Set after the backup runs inside the backup hour and cleared in every other hour, so the
        /// backup runs once per day.
        /// </summary>
        private bool yedeklendi = false;

        private bool gunSonuMail = false;
        /// <summary>
        /// Comma-separated "H:m" entries, e.g. "09:00,21:30", each opening a ten-minute send
        /// window.
        /// </summary>
        private string raporSaatleri = "";

        /// <summary>
        /// Keys of reports already sent, as date plus entry. Nothing in this class removes entries.
        /// </summary>
        private HashSet<string> gidenler = new HashSet<string>();

        /// <summary>
        /// When true, the report window comes from the start and end hour and minute settings
        /// instead of the calendar day.
        /// </summary>
        private bool saatAraligi = false;
        private int baslangicSaati = 0;
        private int baslangicDakikasi = 0;
        private int bitisSaati = 0;
        private int bitisDakikasi = 0;

        public YazdirmaServisi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// start runs on its own thread so this method can return to the service controller. The
        /// loop only repeats if creating or starting the thread throws. start's catch also calls
        /// this method, with null arguments.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            while (true)
            {
                LogYaz("Servis başlatıldı!");
                try
                {
                    Thread t = new Thread(new ThreadStart(start));
                    t.Start();
                    break;
                }
                catch (Exception ex)
                {
                    LogYaz(ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns false for a non-positive id without touching the database. Otherwise it sets
        /// hesap = 1 on the receipt's sale lines and returns the result of printing the receipt.
        /// </summary>
        public bool yazdir(long _fisID, bool mesajGoster)
        {
            if (_fisID <= 0) return false;

            Genel.baglantiPOS.TekDeger("UPDATE frGunlukTezgahSatis SET hesap = 1 WHERE fisID = " + _fisID.ToString(), null);
            return FaturaGoster.SatisFisiYazdir(_fisID, 0, SatisFisiTipi.Normal, false, mesajGoster, false);
        }

        protected override void OnStop()
        {
            LogYaz("Servis durduruldu!");
        }

        /// <summary>
        /// Opens the log in append mode on every call and writes one line prefixed with the date
        /// and time, so no writer is kept open between calls.
        /// </summary>
        public static void LogYaz(string s)
        {
            string logFisFile = Application.StartupPath + "\\YazdirmaServisiGunluk.txt";
            using (System.IO.StreamWriter yaz = new System.IO.StreamWriter(logFisFile, true, Encoding.GetEncoding("windows-1254")))
            {
                yaz.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " : " + s);
            }
        }

        /// <summary>
        /// Commands 128 and 129 are accepted, but like every other code they do nothing beyond the
        /// base handling.
        /// </summary>
        protected override void OnCustomCommand(int command)
        {
            base.OnCustomCommand(command);
            switch (command)
            {
                case 128: break;
                case 129: break;
                default: break;
            }
        }

        /// <summary>
        /// Does setup once and then loops forever. Setup reads settings, connects, and loads
        /// parameters and printers.
        /// </summary>
        void start()
        {
            try
            {
                LogYaz("Ayarlar okunuyor...");

                Genel.baglantiPOS = VTBAGLAN.Bagla();

                Genel.FirmaKodu = AyarlariKaydet.AyarGetir("YazdirmaVeriTabani");
                Genel.SubeKodu = AyarlariKaydet.AyarGetir("YazdirmaSube");

                yazdirmaCalistir = AyarlariKaydet.AyarGetir("YazdirmaServisiCalistir") == "1";

                posyedekle = AyarlariKaydet.AyarGetir("YedeklemePOSAktarim") == "1";
                posaktarim = AyarlariKaydet.AyarGetir("YedeklemePOSAktarim2") == "1";

                try
                {
                    yedeklemeSaati = Convert.ToInt32(AyarlariKaydet.AyarGetir("YedeklemeSaati"));
                }
                catch (Exception) { }

                gunSonuMail = AyarlariKaydet.AyarGetir("GunSonuMailRaporu") == "1";
                raporSaatleri = AyarlariKaydet.AyarGetir("RaporSaatleri");

                saatAraligi = AyarlariKaydet.AyarGetir("RaporSaatAraligi") == "1";

                try
                {
                    // This and the next three values are only used when saatAraligi is true. A
                    // value that fails to parse keeps 0.
                    baslangicSaati = Convert.ToInt32(AyarlariKaydet.AyarGetir("RaporBaslangicSaati"));
                }
                catch (Exception) { }

                try
                {
                    baslangicDakikasi = Convert.ToInt32(AyarlariKaydet.AyarGetir("RaporBaslangicDakikasi"));
                }
                catch (Exception) { }

                try
                {
                    bitisSaati = Convert.ToInt32(AyarlariKaydet.AyarGetir("RaporBitisSaati"));
                }
                catch (Exception) { }

                try
                {
                    bitisDakikasi = Convert.ToInt32(AyarlariKaydet.AyarGetir("RaporBitisDakikasi"));
                }
                catch (Exception) { }

                if (posyedekle)
                {
                    LogYaz("Yedekleme saati:" + yedeklemeSaati.ToString());
                }

                LogYaz(yazdirmaCalistir ? "Yazdırma Aktif" : "Yazdırma Kapalı");

                Genel.baglantiPOS.MasterVeriTabani = AyarlariKaydet.AyarGetir("VeriTabani");
                Genel.baglantiPOS.AktifVeriTabani = Genel.FirmaKodu;
                // The stripped code is the one used in the frParametreler query. The unstripped
                // one stays as the active database name.
                Genel.FirmaKodu = Genel.FirmaKodu.Replace("_H", "").Replace("_GR", "");
                if (!Genel.baglantiPOS.Open()) throw new Exception("Veri tabanına bağlanılamadı!..");
                Genel.baglanti = Genel.baglantiPOS;

                LogYaz("Bağlantı sağlandı...");

                LogYaz("Parametreler okunuyor...");

                FKMLib.Mail.AyarOku("GunSonuMailRaporu");

                DataTable dt = new DataTable();
                // A null SubeKodu is sent as "", so the query still runs for a firm with no branch
                // setting.
                Genel.baglantiPOS.dtVeriDoldur(BaglantiTipi.POS, dt, "SELECT TOP 1 * FROM frParametreler WHERE firmaKodu = @firmaKodu AND subeKodu = @subeKodu",
                    new SqlParameter[] { new SqlParameter("@firmaKodu", Genel.FirmaKodu), new SqlParameter("@subeKodu", Genel.SubeKodu ?? "") });
                if (dt.Rows.Count > 0)
                {
                    // IptalIsareti is passed to every kitchen print call in the loop.
                    Genel.IptalIsareti = dt.Rows[0]["iptalIsareti"].ToString();
                }
                else
                {
                    LogYaz("Parametreler okunamadı!..");
                }

                LogYaz("Yazıcılar okunuyor...");

                // Fills MasaServisYazicilari. If it stays empty, kitchen jobs never set masayaz,
                // yet their queue rows are still marked printed.
                Yazici.YaziciOku();

                LogYaz("Yazıcı okuma işlemi tamamlandı...");

                if (Yazici.MasaServisYazicilari.Count == 0)
                {
                    LogYaz("Hiç mutfak yazıcısı bulunamadı!");
                }

                while (true)
                {
                    #region Yedekleme

                    if (posyedekle)
                    {
                        DateTime dateTime = DateTime.Now;
                        // Only the hour is compared, so the backup is attempted on the first tick
                        // of that hour.
                        if (dateTime.Hour == yedeklemeSaati)
                        {
                            if (!yedeklendi)
                            {
                                LogYaz("Yedeklenecek firmalar okunuyor...");

                                // The loop points AktifVeriTabani at each firm in turn. The
                                // original name is restored afterwards so the printing queries go
                                // back to the service's own database.
                                string sonurl = Genel.baglantiPOS.AktifVeriTabani;

                                // Blank entries are skipped after trimming, e.g. "A, ,B" backs up
                                // A and then B.
                                string[] firmalar = FKMLib.AyarlariKaydet.AyarGetir("Yedeklenecek").Split(',');
                                foreach (string firma in firmalar)
                                {
                                    string f = firma.Trim();
                                    if (f != "")
                                    {
                                        LogYaz("Yedekleme işlemine başlanıyor... Firma:" + f);

                                        Genel.baglantiPOS.AktifVeriTabani = f;

                                        string mesaj = "";
                                        bool tamam = Fonksiyonlar.POSYeniGun(true, posaktarim, ref mesaj);

                                        LogYaz(f + " yedeklemesi " + (tamam ? "Başarılı." : "Başarısız. " + mesaj));
                                    }
                                }

                                Genel.baglantiPOS.AktifVeriTabani = sonurl;

                                // Set even when some firms failed, so a failed firm is not retried
                                // within the same hour.
                                yedeklendi = true;

                                LogYaz("Yedekleme işlemi bitti.");
                            }
                        }
                        else
                        {
                            yedeklendi = false;
                        }
                    }

                    #endregion

                    #region Yazdırma

                    if (yazdirmaCalistir)
                    {
                        DataTable dtYazdir = new DataTable();
                        // TOP 1 ordered by fisID takes one job per tick, oldest first. A row left
                        // at yazdirildi = 0 is picked again on the next tick.
                        Genel.baglantiPOS.dtVeriDoldur(dtYazdir, "SELECT TOP 1 garsonID, fisID, tipi FROM frHesapYazdir WHERE yazdirildi = 0 AND fisID > 0 ORDER BY fisID ASC", null);
                        if (dtYazdir.Rows.Count > 0)
                        {
                            LogYaz(dtYazdir.Rows.Count.ToString() + " Adet Kayıt Okundu.");

                            foreach (DataRow r in dtYazdir.Rows)
                            {
                                try
                                {
                                    long fisID = Convert.ToInt64(r["fisID"]);
                                    int tip = Convert.ToInt32(r["tipi"]);

                                    // For an account print, the sale lines and the queue row are
                                    // marked before printing. The job leaves the queue whatever
                                    // the print result.
                                    if (tip == 1)
                                    {
                                        #region Hesap Yazdir

                                        if (fisID > 0)
                                        {
                                            Genel.baglantiPOS.TekDeger("UPDATE frGunlukTezgahSatis SET hesap = 1 WHERE fisID = " + fisID.ToString() + " " + 
                                                "UPDATE frHesapYazdir SET yazdirildi = 1 WHERE fisID = " + fisID.ToString() + " AND tipi = 1 ", null);

                                            FaturaGoster.SatisFisiYazdir(fisID, 0, SatisFisiTipi.Normal, false, false, false);
                                        }

                                        #endregion
                                    }
                                    else if (tip == 2)
                                    {
                                        #region Mutfak Yazdir

                                        //iptalleri yazdır
                                        int iptalCount = Convert.ToInt32(Genel.baglantiPOS.TekDeger("SELECT COUNT(*) FROM frGunlukTezgahSatis WHERE " +
                                                                                "   fisID = " + fisID.ToString() + " AND " +
                                                                                "   yazdirildi = 0 AND " +
                                                                                "   iptal = 1", null));
                                        // The count covers cancelled lines of this receipt not yet
                                        // printed. Cancellations go out as a separate print before
                                        // the normal lines.
                                        if (iptalCount > 0)
                                        {
                                            bool iptalYazdirildi = false;

                                            foreach (MasaServisYazici myz in Yazici.MasaServisYazicilari)
                                            {
                                                if (myz.Tip == "Masa")
                                                {
                                                    string yaziciMesaji = "";
                                                    // Each "Masa" printer overwrites iptalYazdirildi, so
                                                    // only the last printer's result decides. For
                                                    // example, true then false gives false.
                                                    iptalYazdirildi = FaturaGoster.POSFisiYazdir(fisID, myz.Yazici, myz.Merkezi, myz.Dizayn, false, Genel.IptalIsareti, true, ref yaziciMesaji, false);
                                                }
                                            }

                                            if (iptalYazdirildi)
                                            {
                                                // Only the cancelled lines are marked here, so the
                                                // normal print below still covers the others.
                                                Genel.baglantiPOS.TekDeger("UPDATE frGunlukTezgahSatis SET yazdirildi = 1 WHERE fisID = " + fisID.ToString() + " AND iptal = 1 ", null);
                                            }
                                        }

                                        bool masayaz = false;

                                        foreach (MasaServisYazici myz in Yazici.MasaServisYazicilari)
                                        {
                                            if (myz.Tip == "Masa")
                                            {
                                                LogYaz(fisID.ToString() + ": " + myz.Merkezi);
                                                string yaziciMesaji = "";
                                                // As with cancellations, masayaz ends up holding the
                                                // result from the last "Masa" printer only.
                                                masayaz = FaturaGoster.POSFisiYazdir(fisID, myz.Yazici, myz.Merkezi, myz.Dizayn, false, Genel.IptalIsareti, false, ref yaziciMesaji, false);
                                                if (yaziciMesaji != "") LogYaz(fisID.ToString() + ": " + yaziciMesaji);
                                            }
                                        }

                                        if (masayaz)
                                        {
                                            // Marks every line of the receipt printed, including
                                            // cancelled ones.
                                            Genel.baglantiPOS.TekDeger("UPDATE frGunlukTezgahSatis SET yazdirildi = 1 WHERE    frGunlukTezgahSatis.fisID = " + fisID.ToString(), null);
                                        }

                                        // The queue row is marked whether or not masayaz is true,
                                        // so the job is not retried through the queue.
                                        Genel.baglantiPOS.TekDeger("UPDATE frHesapYazdir SET yazdirildi = 1 WHERE fisID = " + fisID.ToString() + " AND tipi = 2", null);

                                        #endregion
                                    }

                                    // Logged for both job types, including when no printer was
                                    // used.
                                    LogYaz(fisID.ToString() + " nolu fiş yazdırıldı.");
                                }
                                catch (Exception ex)
                                {
                                    LogYaz(ex.ToString());
                                }
                            }
                        }
                    }

                    #endregion

                    #region Gun Sonu Mail Raporu

                    if (gunSonuMail)
                    {
                        // Each entry must be "H:m". An entry without ':' or with non-numeric parts
                        // throws outside the inner try, so the outer catch logs it and restarts
                        // through OnStart.
                        string[] raporSaat = raporSaatleri.Split(',');
                        foreach (string _raporSaat in raporSaat)
                        {
                            int saat = Convert.ToInt32(_raporSaat.Split(':')[0]);
                            int dakika = Convert.ToInt32(_raporSaat.Split(':')[1]);

                            // The window is strictly after the entry time and before ten minutes
                            // later, e.g. "21:30" sends between 21:30 and 21:40. For "23:55",
                            // AddMinutes(65) carries the end to 00:05 the next day.
                            if (DateTime.Now > DateTime.Now.Date.AddHours(saat).AddMinutes(dakika) &&
                                DateTime.Now < DateTime.Now.Date.AddHours(saat).AddMinutes(dakika + 10))
                            {
                                // The key is the date plus the entry. gidenler holds every key
                                // sent, so each entry is sent once a day even when the windows of
                                // two entries overlap. A key is added only after a successful
                                // send, so a failure is retried on every tick inside the window.
                                string gidenAnahtar = DateTime.Now.Date.ToShortDateString() + " " + _raporSaat;
                                if (!gidenler.Contains(gidenAnahtar))
                                {
                                    LogYaz("Gönderiyor");
                                    try
                                    {
                                        // By default the report covers the whole calendar day,
                                        // 00:00:00 through 23:59:59.999.
                                        DateTime baslangic = DateTime.Now.Date;
                                        DateTime bitis = DateTime.Now.Date.AddDays(1).AddMilliseconds(-1);

                                        if (saatAraligi)
                                        {
                                            // The start is today if the current hour is past
                                            // baslangicSaati, otherwise yesterday. With a start of
                                            // 8, at 21:00 it is today 08:00, while at 08:xx or
                                            // 03:00 it is yesterday 08:00. The end is always
                                            // tomorrow at bitisSaati:bitisDakikasi.
                                            baslangic = DateTime.Now.Date.AddDays(DateTime.Now.Hour > baslangicSaati ? 0 : -1).AddHours(baslangicSaati).AddMinutes(baslangicDakikasi);
                                            bitis = DateTime.Now.Date.AddDays(1).AddHours(bitisSaati).AddMinutes(bitisDakikasi);
                                        }

                                        // Every send writes to the same file, replacing the
                                        // previous export.
                                        string htmlFile = Application.StartupPath + "\\GunSonuMailRaporu.html";

                                        LogYaz(baslangic.ToShortDateString() + " " + baslangic.ToLongTimeString() + " - " + bitis.ToShortDateString() + " " + bitis.ToLongTimeString());
                                        LogYaz(htmlFile);

                                        FKMPlus.Kiosk.POSRaporu rapor = new FKMPlus.Kiosk.POSRaporu(baslangic, bitis, "TÜM DEPOLAR", "", 0, "", true);
                                        DevExpress.XtraPrinting.HtmlExportOptions secenekler = new DevExpress.XtraPrinting.HtmlExportOptions();
                                        secenekler.CharacterSet = "windows-1254";
                                        secenekler.RemoveSecondarySymbols = false;
                                        secenekler.Title = "Gün Sonu Mail Raporu";
                                        rapor.ExportToHtml(htmlFile, secenekler);

                                        LogYaz("exported");

                                        string mesaj = "";

                                        // Read back in the same encoding. Unlike the form's
                                        // version, no table row is dropped here.
                                        using (StreamReader sr = new StreamReader(htmlFile, Encoding.GetEncoding(secenekler.CharacterSet)))
                                        {
                                            string satir = "";
                                            while ((satir = sr.ReadLine()) != null)
                                            {
                                                if (satir == "<html>")
                                                {
                                                    mesaj += "<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"tr-TR\">";
                                                }
                                                else
                                                {
                                                    mesaj += satir + "\r\n";
                                                }
                                            }
                                        }

                                        LogYaz("changed");

                                        FKMLib.Mail.Gönder("Gün Sonu Mail Raporu", mesaj, "", FKMLib.Mail.sabitalicilar.Split(','));

                                        // Reached only after Gönder returns, so a throwing send
                                        // leaves the key out and is retried on later ticks within
                                        // the window.
                                        gidenler.Add(gidenAnahtar);

                                        LogYaz("Gönderdi");
                                    }
                                    catch (Exception ex)
                                    {
                                        LogYaz(ex.ToString());
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // Sets the pace of all three jobs; a tick's work runs before this pause.
                    Thread.Sleep(500);
                }
            }
            catch (Exception ex)
            {
                LogYaz(ex.ToString());
                Thread.Sleep(10000);
                // The new thread runs start again, rereading every setting and reconnecting. This
                // thread ends once OnStart returns.
                OnStart(null);
            }
        }
    }
}
