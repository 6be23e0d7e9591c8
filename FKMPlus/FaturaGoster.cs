using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using FKMLib;

namespace FKMPlus
{
    public enum SatisFisiTipi
    {
        Normal
    }

    public static class FaturaGoster
    {
        /// <summary>
        /// Prints the bill of sale fisID on the default printer: its lines that are not cancelled
        /// and the total. The error is shown only when mesajGoster. The other arguments keep the
        /// callers' shape; this bill does not use them.
        /// </summary>
        public static bool SatisFisiYazdir(long fisID, int kopya, SatisFisiTipi tipi, bool onizleme, bool mesajGoster, bool eFatura)
        {
            try
            {
                DataTable dt = new DataTable();
                Genel.baglantiPOS.dtVeriDoldur(dt, "SELECT u.urunAdi, s.miktar, s.fiyat, s.miktar * s.fiyat AS tutar FROM frGunlukTezgahSatis s " +
                    "INNER JOIN frUrun u ON u.urunID = s.urunID WHERE s.fisID = @fisID AND s.iptal = 0 ORDER BY s.ID",
                    new SqlParameter[] { new SqlParameter("@fisID", fisID) });
                Fonksiyonlar.ToplamEkle(dt, "tutar");

                new XtraReport { DataSource = dt, DisplayName = "Satış Fişi " + fisID }.Print("");
                return true;
            }
            catch (Exception ex)
            {
                if (mesajGoster) MessageBox.Show(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Prints on printer yazici the kitchen order of fisID: the lines not printed yet whose
        /// cancel flag equals iptal, of the products made at merkezi. Cancelled lines are marked
        /// with iptalIsareti. True when printed or when nothing is for this printer; false, with
        /// mesaj set, when printing failed. The other arguments keep the callers' shape.
        /// </summary>
        public static bool POSFisiYazdir(long fisID, string yazici, string merkezi, string dizayn, bool onizleme, string iptalIsareti, bool iptal, ref string mesaj, bool mesajGoster)
        {
            try
            {
                DataTable dt = new DataTable();
                Genel.baglantiPOS.dtVeriDoldur(dt, "SELECT u.urunAdi, s.miktar FROM frGunlukTezgahSatis s INNER JOIN frUrun u ON u.urunID = s.urunID " +
                    "WHERE s.fisID = @fisID AND s.yazdirildi = 0 AND s.iptal = @iptal AND u.imalatYeri = @merkezi ORDER BY s.ID",
                    new SqlParameter[] { new SqlParameter("@fisID", fisID), new SqlParameter("@iptal", iptal), new SqlParameter("@merkezi", merkezi) });
                if (dt.Rows.Count == 0) return true;

                if (iptal)
                {
                    foreach (DataRow r in dt.Rows) r["urunAdi"] = iptalIsareti + " " + r["urunAdi"];
                }

                new XtraReport { DataSource = dt, DisplayName = "Mutfak Fişi " + fisID + " " + merkezi }.Print(yazici);
                return true;
            }
            catch (Exception ex)
            {
                mesaj = ex.Message;
                return false;
            }
        }
    }
}
