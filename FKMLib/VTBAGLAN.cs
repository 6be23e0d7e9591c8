using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace FKMLib
{
    /// <summary>
    /// POS uses AktifVeriTabani, Merkez uses MasterVeriTabani of the same server.
    /// </summary>
    public enum BaglantiTipi
    {
        POS,
        Merkez
    }

    /// <summary>
    /// One database server. It keeps one open connection per database and reuses it, because SQL
    /// Server keeps SET IDENTITY_INSERT per session and callers set it in one call and insert in
    /// the next ones.
    /// </summary>
    public class VTBAGLAN
    {
        private DbProviderFactory saglayici;
        private string sunucu;
        private string kullanici;
        private string sifre;
        private readonly Dictionary<string, DbConnection> baglantilar = new Dictionary<string, DbConnection>();

        public string MasterVeriTabani { get; set; }
        public string AktifVeriTabani { get; set; }

        /// <summary>
        /// Reads &lt;onEk&gt;Sunucu, &lt;onEk&gt;Kullanici and &lt;onEk&gt;Sifre. The provider is SQL
        /// Server's unless VeriTabaniSaglayici names another DbProviderFactory type
        /// (assembly-qualified, with a static Instance).
        /// </summary>
        public static VTBAGLAN Bagla(string onEk = "")
        {
            string saglayiciAdi = AyarlariKaydet.AyarGetir("VeriTabaniSaglayici");
            return new VTBAGLAN
            {
                saglayici = saglayiciAdi == "" ? SqlClientFactory.Instance
                    : (DbProviderFactory)Type.GetType(saglayiciAdi, true).GetField("Instance").GetValue(null),
                sunucu = AyarlariKaydet.AyarGetir(onEk + "Sunucu"),
                kullanici = AyarlariKaydet.AyarGetir(onEk + "Kullanici"),
                sifre = AyarlariKaydet.AyarGetir(onEk + "Sifre")
            };
        }

        /// <summary>
        /// True when the active database opens.
        /// </summary>
        public bool Open()
        {
            try
            {
                Baglanti(BaglantiTipi.POS);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private DbConnection Baglanti(BaglantiTipi tip)
        {
            string veriTabani = tip == BaglantiTipi.Merkez ? MasterVeriTabani : AktifVeriTabani;
            DbConnection baglanti;
            if (!baglantilar.TryGetValue(veriTabani, out baglanti))
            {
                baglanti = saglayici.CreateConnection();
                baglanti.ConnectionString = "Data Source=" + sunucu + ";Initial Catalog=" + veriTabani + ";User ID=" + kullanici + ";Password=" + sifre;
                baglanti.Open();
                baglantilar[veriTabani] = baglanti;
            }
            return baglanti;
        }

        private DbCommand Komut(BaglantiTipi tip, string sql, SqlParameter[] parametreler)
        {
            DbCommand komut = Baglanti(tip).CreateCommand();
            komut.CommandText = sql;
            if (parametreler != null) komut.Parameters.AddRange(parametreler);
            return komut;
        }

        public object TekDeger(string sql, SqlParameter[] parametreler)
        {
            return TekDeger(BaglantiTipi.POS, sql, parametreler);
        }

        /// <summary>
        /// The first column of the first row, or null.
        /// </summary>
        public object TekDeger(BaglantiTipi tip, string sql, SqlParameter[] parametreler)
        {
            using (DbCommand komut = Komut(tip, sql, parametreler))
            {
                return komut.ExecuteScalar();
            }
        }

        public void dtVeriDoldur(DataTable dt, string sql, SqlParameter[] parametreler)
        {
            dtVeriDoldur(BaglantiTipi.POS, dt, sql, parametreler);
        }

        public void dtVeriDoldur(BaglantiTipi tip, DataTable dt, string sql, SqlParameter[] parametreler)
        {
            using (DbCommand komut = Komut(tip, sql, parametreler))
            using (DbDataAdapter adaptor = saglayici.CreateDataAdapter())
            {
                adaptor.SelectCommand = komut;
                adaptor.Fill(dt);
            }
        }

        public SqlParameter SetParameter(string ad, SqlDbType tip, object deger)
        {
            return new SqlParameter(ad, tip) { Value = deger };
        }
    }
}
