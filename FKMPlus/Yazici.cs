using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using FKMLib;

namespace FKMPlus
{
    /// <summary>
    /// A printer of the branch: Tip is where it serves ("Masa" for tables), Merkezi the production
    /// place whose lines it gets, Dizayn its form's design.
    /// </summary>
    public class MasaServisYazici
    {
        public string Tip = "";
        public string Yazici = "";
        public string Merkezi = "";
        public string Dizayn = "";
    }

    public static class Yazici
    {
        public static List<MasaServisYazici> MasaServisYazicilari = new List<MasaServisYazici>();

        /// <summary>
        /// Reads the printers of branch Genel.SubeKodu from frYazicilar of the POS database.
        /// </summary>
        public static void YaziciOku()
        {
            DataTable dt = new DataTable();
            Genel.baglantiPOS.dtVeriDoldur(dt, "SELECT tipi, yazici, merkezi, dizayn FROM frYazicilar WHERE subeKodu = @subeKodu",
                new SqlParameter[] { new SqlParameter("@subeKodu", Genel.SubeKodu ?? "") });

            MasaServisYazicilari = dt.Rows.Cast<DataRow>().Select(r => new MasaServisYazici
            {
                Tip = r["tipi"].ToString(),
                Yazici = r["yazici"].ToString(),
                Merkezi = r["merkezi"].ToString(),
                Dizayn = r["dizayn"].ToString()
            }).ToList();
        }
    }
}
