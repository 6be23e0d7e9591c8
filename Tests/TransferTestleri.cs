using System;
using System.IO;
using System.Linq;
using System.Reflection;

using FKMLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Transfer's custom commands, sent to a started TransferServisi whose main and POS servers
    /// each hold the databases FKM (master) and FKM_POS (active).
    /// </summary>
    public class TransferTestleri : IDisposable
    {
        // The tables that command 132 copies, with their keys: from the active database, then from
        // the master database. The last three get new keys on the POS side.
        private const string AktifTablolar = "frEkBilgi:RECID frOdemeTipleri:ID frUrunIlave:ID frGarson:ID frDagitimBirimleri:ID frPersonel:personel_ID " +
            "frUrun:urunID frSabitler:sabitID frFiyat:ID frResim:ID frPLU:ID frSubeUrunleri:ID frBayiFirinFabrika:ID frBakiye:bId frBayiAdres:adresID " +
            "frBayiIletisim:ID frBayiAlis:ID";
        /// <summary>
        /// These tables are read from the master database, FKM.
        /// </summary>
        private const string MasterTablolar = "frFirmalar:ID frSubeler:ID frDepo:ID frPOSKasa:ID frUser:ID frParametreler:ID frAyarlar:ID frYetki:ID";
        /// <summary>
        /// Rows of these tables are checked only by transferID, because their keys on the POS side
        /// do not match the source keys.
        /// </summary>
        private const string YeniAnahtarli = "frParametreler frAyarlar frYetki";

        private readonly Ortam ortam = new Ortam();
        private readonly Servis servis = new Servis();

        private class Servis : Transfer.TransferServisi
        {
            /// <summary>
            /// Both methods only make the protected service entry points callable from the tests.
            /// </summary>
            public void Baslat() { OnStart(null); }
            public void Komut(int komut) { OnCustomCommand(komut); }
        }

        public TransferTestleri()
        {
            foreach (string sunucu in new[] { "merkez", "pos" })
            {
                // VeriTabani returns the server folder. That folder becomes the data source for
                // the "pos" server as Sunucu and for the "merkez" server as MerkezSunucu.
                ortam.VeriTabani(sunucu, "FKM");
                ortam.Ayar(sunucu == "pos" ? "Sunucu" : "MerkezSunucu", ortam.VeriTabani(sunucu, "FKM_POS"));
            }
            ortam.Ayar("VeriTabani", "FKM");
            ortam.Ayar("TransferVeriTabani", "FKM_POS");
            // The service is started after every setting above is written, so it starts with this
            // test's servers and database names.
            servis.Baslat();
        }

        private object Pos(string sql, params object[] degerler)
        {
            return ortam.Sql("pos", "FKM_POS", sql, degerler);
        }

        private static string Gunluk()
        {
            // The service writes its log in windows-1254, so it is decoded the same way.
            return Ortam.Oku(Ortam.Gunluk("TransferServisiGunluk.txt"), "windows-1254");
        }

        [Fact]
        public void Komut131_her_satir_icin_tek_log_yazar_ve_transferIDleri_sifirlar()
        {
            string[] tablolar = { "frGunlukTezgahSatis", "frKasaHareketleri", "frTezgahPara", "frKisiSayisi", "frIlaveler", "frNot" };
            foreach (string tablo in tablolar)
            {
                // Each table gets two rows with transferID 5 and 6, and their IDs become tabloID 1
                // and 2.
                Pos("INSERT INTO " + tablo + "(transferID) VALUES(5) INSERT INTO " + tablo + "(transferID) VALUES(6)");
            }
            // A stale log row is added. The count of 12 below (6 tables times 2 rows) shows that
            // it was replaced.
            Pos("INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) VALUES(0, 1, 5, 2)");

            servis.Komut(131);

            Assert.Contains("Loglar yeniden yaratıldı!..", Gunluk());
            Assert.Equal(12L, Pos("SELECT COUNT(*) FROM frTransferLog"));
            for (int i = 0; i < tablolar.Length; i++)
            {
                // The table's position i is its tablo code. Each row must be logged once with
                // transferID 0 and islem 1.
                Assert.Equal("1:0:1,2:0:1", Pos("SELECT GROUP_CONCAT(tabloID || ':' || transferID || ':' || islem) FROM (SELECT * FROM frTransferLog WHERE tablo = @p0 ORDER BY tabloID)", i));
                Assert.Equal(0L, Pos("SELECT SUM(transferID) FROM " + tablolar[i]));
            }
        }

        [Fact]
        public void Komut132_ana_veritabaninin_satirlarini_anahtarlariyla_pos_veritabanina_kopyalar()
        {
            var tablolar = AktifTablolar.Split(' ').Select(t => new { vt = "FKM_POS", t })
                .Concat(MasterTablolar.Split(' ').Select(t => new { vt = "FKM", t }))
                .Select(x => new { x.vt, tablo = x.t.Split(':')[0], anahtar = x.t.Split(':')[1] }).ToList();
            foreach (var x in tablolar)
            {
                // Merkez gets keys 7 and 9 and pos gets key 3. After the copy only 7 and 9 should
                // appear as transferID.
                ortam.Sql("merkez", x.vt, "INSERT INTO " + x.tablo + "(" + x.anahtar + ") VALUES(7) INSERT INTO " + x.tablo + "(" + x.anahtar + ") VALUES(9)");
                ortam.Sql("pos", x.vt, "INSERT INTO " + x.tablo + "(" + x.anahtar + ") VALUES(3)");
            }
            // A binary value in frResim row 7 checks that blob columns are copied intact.
            ortam.Sql("merkez", "FKM_POS", "UPDATE frResim SET Resim = @p0 WHERE ID = 7", new byte[] { 1, 2, 3 });

            servis.Komut(132);

            string gunluk = Gunluk();
            Assert.Contains("SM_Aktarımlar tamamlandı!..", gunluk);
            Assert.Contains("M_Yetkiler aktarıldı!..", gunluk);
            foreach (var x in tablolar)
            {
                // For tables that keep their keys, only rows whose key equals transferID count.
                string kosul = YeniAnahtarli.Contains(x.tablo) ? "1 = 1" : x.anahtar + " = transferID";
                Assert.Equal("7,9", ortam.Sql("pos", x.vt, "SELECT GROUP_CONCAT(transferID) FROM (SELECT transferID FROM " + x.tablo + " WHERE " + kosul + " ORDER BY transferID)"));
            }
            Assert.Equal(1L, Pos("SELECT COUNT(*) FROM frResim WHERE Resim = @p0", new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void Komut130_duraklatmayi_degistirir_131_ve_132_onceki_durumu_geri_koyar()
        {
            // Three 130s produce three log lines. Because 131 and 132 restore the state, the lines
            // read stopped, resumed, stopped.
            servis.Komut(130);
            servis.Komut(131);
            servis.Komut(130);
            servis.Komut(132);
            servis.Komut(130);

            string gunluk = Gunluk();
            Assert.Contains("Merkez bağlantısı sağlandı...", gunluk);
            // The text after the first ": " of each line holding ": Servis D" is compared.
            Assert.Equal(new[] { "Servis Durduruldu!", "Servis Devam ediyor...", "Servis Durduruldu!" },
                gunluk.Split('\n').Where(s => s.Contains(": Servis D")).Select(s => s.Substring(s.IndexOf(": ") + 2).Trim()));
        }

        [Fact]
        public void Komut141_ve_142_tezgah_toplam_yazmayi_kaydeder_ve_yeniden_baslayan_servis_okur()
        {
            FieldInfo alan = typeof(Transfer.TransferServisi).GetField("tezgahToplamYazma", BindingFlags.Instance | BindingFlags.NonPublic);
            servis.Komut(141);
            Assert.Equal("1", AyarlariKaydet.AyarGetir("TezgahToplamYazma"));

            // A new instance must pick up the stored "1" when it starts.
            Servis yeniden = new Servis();
            yeniden.Baslat();
            Assert.True((bool)alan.GetValue(yeniden));

            yeniden.Komut(142);
            Assert.Equal("0", AyarlariKaydet.AyarGetir("TezgahToplamYazma"));
            string dosya = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AyarlariKaydet.ProgramAdi, "Ayarlar.ini");
            // AyarYaz drops the old line for the key, so exactly one TezgahToplamYazma line
            // remains.
            Assert.Single(File.ReadAllLines(dosya), s => s.StartsWith("TezgahToplamYazma="));

            Servis ucuncu = new Servis();
            ucuncu.Baslat();
            Assert.False((bool)alan.GetValue(ucuncu));
        }

        public void Dispose()
        {
            // Unloads any AppDomain and deletes this test's settings folder and server folders.
            ortam.Dispose();
        }
    }
}
