using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using FKMLib;
using SqlSunucu;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One test's world: a settings file of its own, stand-in database servers in a temporary
    /// folder, and no log or printer output left from an earlier test. A Yazdirma service runs in
    /// an AppDomain of its own, unloaded at the end, because its worker thread never ends.
    /// </summary>
    public class Ortam : IDisposable
    {
        public readonly string Klasor = Path.Combine(Path.GetTempPath(), "FKMTest" + Guid.NewGuid().ToString("N"));
        private AppDomain alan;

        public Ortam()
        {
            Directory.CreateDirectory(Klasor);
            AyarlariKaydet.ProgramAdi = Path.GetFileName(Klasor);
            Ayar("VeriTabaniSaglayici", typeof(SqlSunucuFactory).AssemblyQualifiedName);
            File.Delete(Gunluk("YazdirmaServisiGunluk.txt"));
            File.Delete(Gunluk("TransferServisiGunluk.txt"));
            if (Directory.Exists(Yazicilar)) Directory.Delete(Yazicilar, true);
        }

        public static string Yazicilar { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Yazicilar"); } }

        public void Ayar(string ad, object deger)
        {
            AyarlariKaydet.AyarYaz(ad, deger.ToString());
        }

        /// <summary>
        /// Creates database ad on server (folder) sunucu from the schema, and returns the folder.
        /// </summary>
        public string VeriTabani(string sunucu, string ad)
        {
            string klasor = Path.Combine(Klasor, sunucu);
            Directory.CreateDirectory(klasor);
            Assert.Equal(0, SqlSunucu.Program.Main(new[] { "-S", klasor, "-Q", "CREATE DATABASE [" + ad + "]" }));
            Assert.Equal(0, SqlSunucu.Program.Main(new[] { "-S", klasor, "-d", ad, "-i", "Tablolar.sql" }));
            return klasor;
        }

        /// <summary>
        /// Runs sql on database vt of server sunucu, its values given as @p0, @p1 ...; returns the
        /// first value.
        /// </summary>
        public object Sql(string sunucu, string vt, string sql, params object[] degerler)
        {
            using (DbConnection baglanti = SqlSunucuFactory.Instance.CreateConnection())
            {
                baglanti.ConnectionString = "Data Source=" + Path.Combine(Klasor, sunucu) + ";Initial Catalog=" + vt;
                baglanti.Open();
                DbCommand komut = baglanti.CreateCommand();
                komut.CommandText = sql;
                komut.Parameters.AddRange(degerler.Select((d, i) => new SqlParameter("@p" + i, d)).ToArray());
                return komut.ExecuteScalar();
            }
        }

        public static string Gunluk(string dosya)
        {
            return Path.Combine(Application.StartupPath, dosya);
        }

        /// <summary>
        /// The text of a file that a service may be writing, or "" while there is none.
        /// </summary>
        public static string Oku(string dosya, string kodlama = "utf-8")
        {
            if (!File.Exists(dosya)) return "";
            using (FileStream akis = new FileStream(dosya, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (StreamReader okuyucu = new StreamReader(akis, Encoding.GetEncoding(kodlama)))
            {
                return okuyucu.ReadToEnd();
            }
        }

        public static string YazdirmaGunlugu()
        {
            return Oku(Gunluk("YazdirmaServisiGunluk.txt"), "windows-1254");
        }

        public static bool Bekle(Func<bool> kosul)
        {
            for (int i = 0; i < 100; i++)
            {
                if (kosul()) return true;
                Thread.Sleep(200);
            }
            return false;
        }

        /// <summary>
        /// A new AppDomain whose Calistirici runs Yazdirma's code under this test's settings.
        /// </summary>
        public Calistirici Alan()
        {
            alan = AppDomain.CreateDomain(AyarlariKaydet.ProgramAdi, null, AppDomain.CurrentDomain.SetupInformation);
            Calistirici calistirici = (Calistirici)alan.CreateInstanceAndUnwrap(typeof(Calistirici).Assembly.FullName, typeof(Calistirici).FullName);
            calistirici.Ayarla(AyarlariKaydet.ProgramAdi);
            return calistirici;
        }

        public void Dispose()
        {
            if (alan != null) AppDomain.Unload(alan);
            Directory.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AyarlariKaydet.ProgramAdi), true);
            Directory.Delete(Klasor, true);
        }
    }

    public class Calistirici : MarshalByRefObject
    {
        private Servis servis;

        public void Ayarla(string programAdi)
        {
            AyarlariKaydet.ProgramAdi = programAdi;
        }

        public void YazdirmaBaslat()
        {
            servis = new Servis();
            servis.Baslat();
        }

        public bool Yazdir(long fisID)
        {
            return servis.yazdir(fisID, false);
        }

        public void TestFormu()
        {
            new Yazdirma.Test().Dispose();
        }

        private class Servis : Yazdirma.YazdirmaServisi
        {
            public void Baslat()
            {
                OnStart(null);
            }
        }
    }

    /// <summary>
    /// Takes mails on a free port of 127.0.0.1, answering as an SMTP server, and gives the first
    /// one's decoded body and how many it took.
    /// </summary>
    public class PostaSunucusu : IDisposable
    {
        private readonly TcpListener dinleyici = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> mesajlar = new List<string>();

        public PostaSunucusu()
        {
            dinleyici.Start();
            Task.Run(() => { while (true) { string mesaj = Al(); lock (mesajlar) mesajlar.Add(mesaj); } });
        }

        public int Port { get { return ((IPEndPoint)dinleyici.LocalEndpoint).Port; } }

        public int Adet { get { lock (mesajlar) return mesajlar.Count; } }

        public string Mesaj()
        {
            return Ortam.Bekle(() => Adet > 0) ? mesajlar[0] : null;
        }

        private string Al()
        {
            using (TcpClient istemci = dinleyici.AcceptTcpClient())
            using (NetworkStream akis = istemci.GetStream())
            {
                StreamReader okuyucu = new StreamReader(akis);
                StreamWriter yazici = new StreamWriter(akis) { AutoFlush = true, NewLine = "\r\n" };
                yazici.WriteLine("220 test");
                List<string> veri = null;
                bool bitti = false;
                string satir;
                while ((satir = okuyucu.ReadLine()) != null)
                {
                    if (veri != null && !bitti)
                    {
                        if (satir == ".") { bitti = true; yazici.WriteLine("250 OK"); }
                        else veri.Add(satir);
                    }
                    else if (satir.StartsWith("DATA")) { veri = new List<string>(); yazici.WriteLine("354 devam"); }
                    else if (satir.StartsWith("QUIT")) { yazici.WriteLine("221 tamam"); break; }
                    else yazici.WriteLine("250 OK");
                }
                return Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(veri.Skip(veri.IndexOf("")))));
            }
        }

        public void Dispose()
        {
            dinleyici.Stop();
        }
    }
}
