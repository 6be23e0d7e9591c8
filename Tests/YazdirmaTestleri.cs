/*
 * Runs the printing work against the POS database FKM_POS and checks what it leaves behind. The
 * constructor writes the settings and seeds FKM_POS with parameters, two products and printer
 * rows. Each test then adds sales rows or settings, starts the work through ortam.Alan(), and
 * waits with Ortam.Bekle for a printer file, a log line or a row count. It then checks printer
 * text files under Ortam.Yazicilar, mail caught by a local PostaSunucusu, backup files or table
 * counts. xUnit creates the class anew for each test and calls Dispose after it, so every test
 * gets its own Ortam.
 */
using System;
using System.IO;
using System.Threading;

using Xunit;

namespace Tests
{
    /// <summary>
    /// Yazdirma's jobs, each through YazdirmaServisi (or the DEBUG Test form) started in an
    /// AppDomain of its own, on a POS database FKM_POS of branch 1.
    /// </summary>
    public class YazdirmaTestleri : IDisposable
    {
        private readonly Ortam ortam = new Ortam();

        public YazdirmaTestleri()
        {
            // The Sunucu setting is whatever VeriTabani returns for FKM_POS on the pos server,
            // which is the same pos/FKM_POS pair that Pos writes to below.
            ortam.Ayar("Sunucu", ortam.VeriTabani("pos", "FKM_POS"));
            ortam.Ayar("VeriTabani", "FKM");
            ortam.Ayar("YazdirmaVeriTabani", "FKM_POS");
            ortam.Ayar("YazdirmaSube", "1");
            ortam.Ayar("YazdirmaServisiCalistir", "1");

            // 'IPTAL' is the text the kitchen-slip test expects in front of a cancelled line
            // ("IPTAL Simit\t2").
            Pos("INSERT INTO frParametreler(firmaKodu, subeKodu, iptalIsareti) VALUES('FKM_POS', '1', 'IPTAL')");
            // Product 7 (Simit) belongs to the Fırın centre and product 8 (Çay) to Bar, so their
            // Masa printers are Mutfak and BarYazici respectively.
            Pos("INSERT INTO frUrun(urunID, urunAdi, imalatYeri) VALUES(7, 'Simit', 'Fırın') INSERT INTO frUrun(urunID, urunAdi, imalatYeri) VALUES(8, 'Çay', 'Bar')");
            // Only the first two rows are branch-1 Masa printers; the Paket row and the branch-2
            // row exist so the kitchen test can check that PaketYazici.txt and BaskaSube.txt are
            // never written.
            Pos("INSERT INTO frYazicilar(subeKodu, tipi, yazici, merkezi) VALUES('1', 'Masa', 'Mutfak', 'Fırın') " +
                "INSERT INTO frYazicilar(subeKodu, tipi, yazici, merkezi) VALUES('1', 'Masa', 'BarYazici', 'Bar') " +
                "INSERT INTO frYazicilar(subeKodu, tipi, yazici, merkezi) VALUES('1', 'Paket', 'PaketYazici', 'Fırın') " +
                "INSERT INTO frYazicilar(subeKodu, tipi, yazici, merkezi) VALUES('2', 'Masa', 'BaskaSube', 'Fırın')");
        }

        private object Pos(string sql, params object[] degerler)
        {
            return ortam.Sql("pos", "FKM_POS", sql, degerler);
        }

        /// <summary>
        /// Noon of today keeps every row inside today's date at whatever time the test runs; rows
        /// with iptal true are the ones the tests expect to be left out.
        /// </summary>
        private void Satis(long fisID, long urunID, decimal miktar, decimal fiyat, bool iptal)
        {
            Pos("INSERT INTO frGunlukTezgahSatis(fisID, urunID, miktar, fiyat, tarih, depoKodu, iptal) VALUES(@p0, @p1, @p2, @p3, @p4, 'D1', @p5)",
                fisID, urunID, miktar, fiyat, DateTime.Today.AddHours(12), iptal);
        }

        /// <summary>
        /// Returns the accumulated text of the printer file &lt;ad&gt;.txt; "Varsayilan" is the
        /// file the bill and Yazdir tests read.
        /// </summary>
        private static string Yazici(string ad)
        {
            return Ortam.Oku(Path.Combine(Ortam.Yazicilar, ad + ".txt"));
        }

        private void MailAyarlari(int port)
        {
            ortam.Ayar("GunSonuMailRaporuSunucu", "127.0.0.1");
            ortam.Ayar("GunSonuMailRaporuPort", port);
            ortam.Ayar("GunSonuMailRaporuGonderen", "servis@localhost");
            ortam.Ayar("GunSonuMailRaporuAlicilar", "mudur@localhost, ");
        }

        [Fact]
        public void Hesap_fisi_iptal_olmayan_satirlariyla_yazdirilir_ve_isaretlenir()
        {
            // Only the non-iptal Çay lines count: 3 × 10 = 30 plus 1 × 15.5 = 15.5, giving a
            // TOPLAM of 45.5, while the iptal Simit line (5) is excluded.
            Satis(2, 8, 3, 10, false);
            Satis(2, 7, 1, 5, true);
            Satis(2, 8, 1, 15.5m, false);
            // tipi 1 requests this bill slip; tipi 2 in the next test requests the kitchen slip.
            Pos("INSERT INTO frHesapYazdir(garsonID, fisID, tipi) VALUES(1, 2, 1)");

            ortam.Alan().YazdirmaBaslat();

            // Waiting for TOPLAM rather than for the file alone ensures that the reads below see
            // the slip including its total line.
            Assert.True(Ortam.Bekle(() => Yazici("Varsayilan").Contains("TOPLAM")));
            string fis = Yazici("Varsayilan");
            Assert.Contains("Satış Fişi 2", fis);
            Assert.Contains("Çay\t3\t10\t30", fis);
            Assert.Contains("Çay\t1\t15.5\t15.5", fis);
            Assert.Contains("TOPLAM\t\t\t45.5", fis);
            Assert.DoesNotContain("Simit", fis);
            Assert.Equal(1L, Pos("SELECT COUNT(*) FROM frHesapYazdir WHERE fisID = 2 AND yazdirildi = 1"));
            // The count is 3 and not 2: the iptal row is also flagged hesap, even though it is not
            // printed.
            Assert.Equal(3L, Pos("SELECT COUNT(*) FROM frGunlukTezgahSatis WHERE fisID = 2 AND hesap = 1"));
        }

        [Fact]
        public void Mutfak_fisi_once_iptalleri_sonra_yenileri_her_merkezin_masa_yazicisina_yazdirir()
        {
            Satis(1, 7, 2, 0, true);
            Satis(1, 7, 5, 0, false);
            Satis(1, 8, 1, 0, false);
            Pos("INSERT INTO frHesapYazdir(garsonID, fisID, tipi) VALUES(1, 1, 2)");

            ortam.Alan().YazdirmaBaslat();

            // Waits on the request flag rather than on a file, because this slip goes to two
            // printers.
            Assert.True(Ortam.Bekle(() => (long)Pos("SELECT COUNT(*) FROM frHesapYazdir WHERE yazdirildi = 1") == 1));
            string mutfak = Yazici("Mutfak");
            int iptal = mutfak.IndexOf("IPTAL Simit\t2");
            // The leading "\n" matches only a line that starts with Simit, not the IPTAL line; a
            // missing IPTAL line gives -1 and fails, with the slip text shown as the message.
            Assert.True(iptal >= 0 && iptal < mutfak.IndexOf("\nSimit\t5"), mutfak);
            Assert.DoesNotContain("Çay", mutfak);
            Assert.Contains("\nÇay\t1", Yazici("BarYazici"));
            Assert.DoesNotContain("Simit", Yazici("BarYazici"));
            Assert.False(File.Exists(Path.Combine(Ortam.Yazicilar, "PaketYazici.txt")));
            Assert.False(File.Exists(Path.Combine(Ortam.Yazicilar, "BaskaSube.txt")));
            // All three rows are flagged, the iptal one included.
            Assert.Equal(3L, Pos("SELECT COUNT(*) FROM frGunlukTezgahSatis WHERE yazdirildi = 1"));
        }

        [Fact]
        public void Yedekleme_saatinde_listedekiler_yedeklenir_satislari_aktarilir_ve_yazdirma_kendi_veritabaninda_surer()
        {
            ortam.VeriTabani("pos", "FKM_A");
            ortam.VeriTabani("pos", "FKM_B");
            ortam.Sql("pos", "FKM_A", "INSERT INTO frGunlukTezgahSatis(fisID, urunID, miktar) VALUES(5, 7, 1)");
            Satis(9, 8, 1, 10, false);
            ortam.Ayar("YedeklemePOSAktarim", "1");
            ortam.Ayar("YedeklemePOSAktarim2", "1");
            // Setting the current hour makes the backup due now; the blank entries in Yedeklenecek
            // must be skipped, leaving only FKM_A and FKM_B.
            ortam.Ayar("YedeklemeSaati", DateTime.Now.Hour);
            ortam.Ayar("Yedeklenecek", "FKM_A, ,FKM_B,");
            ortam.Ayar("YedeklemeKlasoru", ortam.Klasor);

            ortam.Alan().YazdirmaBaslat();

            Assert.True(Ortam.Bekle(() => Ortam.YazdirmaGunlugu().Contains("Yedekleme işlemi bitti.")));
            string gun = DateTime.Now.ToString("yyyyMMdd");
            Assert.True(File.Exists(Path.Combine(ortam.Klasor, "FKM_A_" + gun + ".bak")));
            Assert.True(File.Exists(Path.Combine(ortam.Klasor, "FKM_B_" + gun + ".bak")));
            // FKM_POS is the service's own database but is not in the list, so it gets no backup.
            Assert.False(File.Exists(Path.Combine(ortam.Klasor, "FKM_POS_" + gun + ".bak")));
            Assert.Equal(1L, ortam.Sql("pos", "FKM_A", "SELECT COUNT(*) FROM frTezgahSatis WHERE fisID = 5"));
            Assert.Equal(0L, ortam.Sql("pos", "FKM_A", "SELECT COUNT(*) FROM frGunlukTezgahSatis"));
            Assert.Equal(1L, Pos("SELECT COUNT(*) FROM frGunlukTezgahSatis"));

            // After the backup the service works on its own database again.
            Pos("INSERT INTO frHesapYazdir(garsonID, fisID, tipi) VALUES(1, 9, 1)");
            Assert.True(Ortam.Bekle(() => Yazici("Varsayilan").Contains("Satış Fişi 9")));
            Assert.Equal(1L, Pos("SELECT COUNT(*) FROM frHesapYazdir WHERE fisID = 9 AND yazdirildi = 1"));
        }

        [Fact]
        public void Gun_sonu_raporu_saatinde_iptal_olmayan_satislarla_mail_atilir()
        {
            // Expected report: Simit 2 × 5 = 10, the iptal Çay line is excluded, and Çay 1 × 10 =
            // 10, so TOPLAM is 20.
            Satis(1, 7, 2, 5, false);
            Satis(1, 8, 4, 10, true);
            Satis(2, 8, 1, 10, false);
            using (PostaSunucusu posta = new PostaSunucusu())
            {
                MailAyarlari(posta.Port);
                ortam.Ayar("GunSonuMailRaporu", "1");
                // Two entries a minute apart, so their ten-minute windows overlap.
                ortam.Ayar("RaporSaatleri", DateTime.Now.AddMinutes(-2).ToString("HH:mm") + "," + DateTime.Now.AddMinutes(-1).ToString("HH:mm"));

                ortam.Alan().YazdirmaBaslat();

                string mesaj = posta.Mesaj();
                Assert.StartsWith("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"tr-TR\"><head>", mesaj);
                // Ürün arrives as numeric entities (&#220;, &#252;).
                Assert.Contains("<tr><td>&#220;r&#252;n</td><td>Miktar</td><td>Tutar</td></tr>", mesaj);
                Assert.Contains("<tr><td>Simit</td><td>2</td><td>10</td></tr>", mesaj);
                Assert.Contains("<tr><td>&#199;ay</td><td>1</td><td>10</td></tr>", mesaj);
                Assert.Contains("<tr><td>TOPLAM</td><td></td><td>20</td></tr>", mesaj);

                // Each entry is sent once, however many ticks fall inside both windows.
                Assert.True(Ortam.Bekle(() => posta.Adet == 2));
                // The sleep gives the service time for further ticks, so a third send would show
                // up in the count below.
                Thread.Sleep(2000);
                Assert.Equal(2, posta.Adet);
            }
            Assert.True(Ortam.Bekle(() => Ortam.YazdirmaGunlugu().Contains("Gönderdi")));
        }

        [Fact]
        public void Yazdir_fisi_yazdirir_ve_pozitif_olmayan_fis_icin_false_doner()
        {
            Satis(4, 7, 1, 5, false);
            Calistirici calistirici = ortam.Alan();
            calistirici.YazdirmaBaslat();
            // This log line is awaited before calling Yazdir directly.
            Assert.True(Ortam.Bekle(() => Ortam.YazdirmaGunlugu().Contains("Yazıcı okuma işlemi tamamlandı...")));

            Assert.False(calistirici.Yazdir(0));
            // Yazdir(0) returns false and flags no row as hesap.
            Assert.Equal(0L, Pos("SELECT COUNT(*) FROM frGunlukTezgahSatis WHERE hesap = 1"));
            Assert.True(calistirici.Yazdir(4));
            // The file is read with no Bekle, so Yazdir(4) has already printed by the time it
            // returns true.
            Assert.Contains("Satış Fişi 4", Yazici("Varsayilan"));
            Assert.Equal(1L, Pos("SELECT COUNT(*) FROM frGunlukTezgahSatis WHERE fisID = 4 AND hesap = 1"));
        }

        [Fact]
        public void Test_formu_raporu_ilk_tablo_satiri_olmadan_mail_atar()
        {
            Satis(1, 7, 2, 5, false);
            using (PostaSunucusu posta = new PostaSunucusu())
            {
                MailAyarlari(posta.Port);

                ortam.Alan().TestFormu();

                string mesaj = posta.Mesaj();
                Assert.StartsWith("<html xmlns=\"http://www.w3.org/1999/xhtml\" lang=\"tr-TR\"><head>", mesaj);
                Assert.DoesNotContain("&#220;r&#252;n", mesaj);
                Assert.Contains("<tr><td>Simit</td><td>2</td><td>10</td></tr>", mesaj);
                // Only fiş 1's Simit line exists here, so the total is 10.
                Assert.Contains("<tr><td>TOPLAM</td><td></td><td>10</td></tr>", mesaj);
            }
        }

        [Fact]
        public void Veritabani_yoksa_baglanamadigini_gunluge_yazar()
        {
            // YOK names a database that is not created, so the connection fails.
            ortam.Ayar("YazdirmaVeriTabani", "YOK");

            ortam.Alan().YazdirmaBaslat();

            Assert.True(Ortam.Bekle(() => Ortam.YazdirmaGunlugu().Contains("Veri tabanına bağlanılamadı!..")));
        }

        public void Dispose()
        {
            ortam.Dispose();
        }
    }
}
