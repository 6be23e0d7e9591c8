using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

using FKMLib;

namespace FKMPlus
{
    public static class Fonksiyonlar
    {
        /// <summary>
        /// Starts a new POS day on the active database. yedekle backs it up to
        /// &lt;database&gt;_&lt;yyyyMMdd&gt;.bak in the folder of the setting YedeklemeKlasoru (the
        /// program's folder when empty); aktarim moves the day's sales into frTezgahSatis.
        /// </summary>
        public static bool POSYeniGun(bool yedekle, bool aktarim, ref string mesaj)
        {
            try
            {
                string veriTabani = Genel.baglantiPOS.AktifVeriTabani;
                if (yedekle)
                {
                    string klasor = AyarlariKaydet.AyarGetir("YedeklemeKlasoru");
                    if (klasor == "") klasor = Application.StartupPath;
                    Genel.baglantiPOS.TekDeger("BACKUP DATABASE [" + veriTabani + "] TO DISK = @yol",
                        new SqlParameter[] { new SqlParameter("@yol", Path.Combine(klasor, veriTabani + "_" + DateTime.Now.ToString("yyyyMMdd") + ".bak")) });
                }

                if (aktarim)
                {
                    Genel.baglantiPOS.TekDeger("INSERT INTO frTezgahSatis(fisID, urunID, miktar, fiyat, tarih, depoKodu, iptal, hesap, yazdirildi) " +
                        "SELECT fisID, urunID, miktar, fiyat, tarih, depoKodu, iptal, hesap, yazdirildi FROM frGunlukTezgahSatis " +
                        "DELETE FROM frGunlukTezgahSatis", null);
                }
                return true;
            }
            catch (Exception ex)
            {
                mesaj = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Adds a last row "TOPLAM" with the sum of the column.
        /// </summary>
        internal static void ToplamEkle(DataTable dt, string kolon)
        {
            object toplam = dt.Rows.Count == 0 ? 0 : dt.Compute("SUM(" + kolon + ")", "");
            DataRow r = dt.NewRow();
            r[0] = "TOPLAM";
            r[kolon] = toplam;
            dt.Rows.Add(r);
        }
    }
}
