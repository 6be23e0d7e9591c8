using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FKMLib
{
    /// <summary>
    /// Program settings, one "ad=deger" line per key in &lt;folder&gt;/&lt;ProgramAdi&gt;/Ayarlar.ini.
    /// A service keeps them in the common application data folder, a program in the user's.
    /// </summary>
    public static class AyarlariKaydet
    {
        public static string ProgramAdi = "";
        public static bool WindowsService = false;

        private static string AyarDosyasi()
        {
            string klasor = Environment.GetFolderPath(WindowsService ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.ApplicationData);
            return Path.Combine(klasor, ProgramAdi, "Ayarlar.ini");
        }

        /// <summary>
        /// Returns "" for a key that is not stored.
        /// </summary>
        public static string AyarGetir(string ad)
        {
            string dosya = AyarDosyasi();
            if (!File.Exists(dosya)) return "";

            string satir = File.ReadAllLines(dosya).FirstOrDefault(s => s.StartsWith(ad + "="));
            return satir == null ? "" : satir.Substring(ad.Length + 1);
        }

        public static void AyarYaz(string ad, string deger)
        {
            string dosya = AyarDosyasi();
            Directory.CreateDirectory(Path.GetDirectoryName(dosya));

            List<string> satirlar = File.Exists(dosya) ? File.ReadAllLines(dosya).Where(s => !s.StartsWith(ad + "=")).ToList() : new List<string>();
            satirlar.Add(ad + "=" + deger);
            File.WriteAllLines(dosya, satirlar);
        }
    }
}
