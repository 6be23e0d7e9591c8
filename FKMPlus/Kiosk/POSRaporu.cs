using System;
using System.Data;
using System.Data.SqlClient;

using DevExpress.XtraReports.UI;

using FKMLib;

namespace FKMPlus.Kiosk
{
    /// <summary>
    /// The sales that are not cancelled between baslangic and bitis, of depot depoKodu (every
    /// depot when empty): one row per product with quantity and amount, then the total.
    /// </summary>
    public class POSRaporu : XtraReport
    {
        /// <param name="kasaNo">Kept for the callers' shape; this report does not use it.</param>
        /// <param name="kasiyer">Kept for the callers' shape; this report does not use it.</param>
        /// <param name="ozet">Kept for the callers' shape; this report does not use it.</param>
        public POSRaporu(DateTime baslangic, DateTime bitis, string depoAdi, string depoKodu, int kasaNo, string kasiyer, bool ozet)
        {
            DataTable dt = new DataTable();
            Genel.baglantiPOS.dtVeriDoldur(dt, "SELECT u.urunAdi, SUM(s.miktar) AS miktar, SUM(s.miktar * s.fiyat) AS tutar FROM frGunlukTezgahSatis s " +
                "INNER JOIN frUrun u ON u.urunID = s.urunID WHERE s.iptal = 0 AND s.tarih >= @baslangic AND s.tarih <= @bitis " +
                "AND (@depoKodu = '' OR s.depoKodu = @depoKodu) GROUP BY u.urunAdi ORDER BY u.urunAdi",
                new SqlParameter[] { new SqlParameter("@baslangic", baslangic), new SqlParameter("@bitis", bitis), new SqlParameter("@depoKodu", depoKodu) });
            Fonksiyonlar.ToplamEkle(dt, "tutar");
            dt.Columns["urunAdi"].Caption = "Ürün";
            dt.Columns["miktar"].Caption = "Miktar";
            dt.Columns["tutar"].Caption = "Tutar";

            DataSource = dt;
            DisplayName = depoAdi + " " + baslangic.ToString("g") + " - " + bitis.ToString("g");
        }
    }
}
