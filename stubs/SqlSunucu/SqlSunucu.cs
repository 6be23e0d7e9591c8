// Stand-in for SQL Server on this machine, where no SQL Server can be had: a plain ADO.NET
// provider over SQLite (Debian's Mono.Data.Sqlite). FKMLib.VTBAGLAN uses it when the setting
// VeriTabaniSaglayici names SqlSunucu.SqlSunucuFactory. A server is a folder ("Data Source"), a
// database is the file <Initial Catalog>.db in it. It carries out only the T-SQL that this program
// sends: statements back to back in one batch, SELECT TOP n, INSERT ... OUTPUT INSERTED.x,
// IDENTITY(1,1) keys, CREATE DATABASE and BACKUP DATABASE ... TO DISK. It runs no triggers:
// CREATE TRIGGER batches are skipped, SET IDENTITY_INSERT and ALTER TABLE ... DISABLE/ENABLE
// TRIGGER are accepted and do nothing. DECIMAL values are kept as floating point and read back as
// decimal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using Mono.Data.Sqlite;

namespace SqlSunucu
{
    public class SqlSunucuFactory : DbProviderFactory
    {
        public static readonly SqlSunucuFactory Instance = new SqlSunucuFactory();

        public override DbConnection CreateConnection() { return new Baglanti(); }
        public override DbCommand CreateCommand() { return new Komut(); }
        public override DbDataAdapter CreateDataAdapter() { return new Adaptor(); }
    }

    public class Adaptor : DbDataAdapter
    {
    }

    public class Baglanti : DbConnection
    {
        internal SqliteConnection sqlite;
        internal string klasor = ".";
        private string veriTabani = "master";

        public override string ConnectionString { get; set; } = "";
        public override string Database { get { return veriTabani; } }
        public override string DataSource { get { return klasor; } }
        public override string ServerVersion { get { return "SQLite " + SqliteConnection.SQLiteVersion; } }
        public override ConnectionState State { get { return sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

        /// <summary>
        /// "master" (or no catalog) is an empty database in memory, for CREATE DATABASE. Any other
        /// catalog must exist, as on SQL Server.
        /// </summary>
        public override void Open()
        {
            DbConnectionStringBuilder ayarlar = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            klasor = ayarlar.ContainsKey("Data Source") ? (string)ayarlar["Data Source"] : ".";
            string katalog = ayarlar.ContainsKey("Initial Catalog") ? (string)ayarlar["Initial Catalog"] : "";
            veriTabani = katalog == "" ? "master" : katalog;

            string dosya = Dosya(veriTabani);
            if (veriTabani.ToLowerInvariant() == "master") dosya = ":memory:";
            else if (!File.Exists(dosya)) throw new InvalidOperationException("Veri tabanı açılamadı: " + veriTabani);

            sqlite = new SqliteConnection("Data Source=" + dosya);
            sqlite.Open();
        }

        internal string Dosya(string ad)
        {
            return Path.Combine(klasor, ad + ".db");
        }

        public override void Close()
        {
            if (sqlite != null) sqlite.Close();
            sqlite = null;
        }

        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
        protected override DbCommand CreateDbCommand() { return new Komut { Connection = this }; }
    }

    public class Komut : DbCommand
    {
        private static readonly Regex Parca = new Regex(@"'(?:[^']|'')*'|\[[^\]]*\]|--[^\n]*|/\*.*?\*/|[\w@#.]+|\S", RegexOptions.Singleline);
        private static readonly string[] IfadeBaslari = { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "ALTER", "CREATE", "BACKUP", "DROP" };
        private const RegexOptions Harfsiz = RegexOptions.IgnoreCase;

        private readonly ParametreListesi parametreler = new ParametreListesi();

        public override string CommandText { get; set; } = "";
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbParameterCollection DbParameterCollection { get { return parametreler; } }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new SqliteParameter(); }

        public override int ExecuteNonQuery()
        {
            int sayi = 0;
            foreach (SqliteCommand komut in Ifadeler())
            {
                using (komut) sayi += komut.ExecuteNonQuery();
            }
            return sayi;
        }

        /// <summary>
        /// The first value of the first statement that returns one, as on SQL Server.
        /// </summary>
        public override object ExecuteScalar()
        {
            object sonuc = null;
            foreach (SqliteCommand komut in Ifadeler())
            {
                using (komut)
                {
                    object deger = komut.ExecuteScalar();
                    if (sonuc == null) sonuc = deger is double ? Convert.ToDecimal(deger) : deger;
                }
            }
            return sonuc;
        }

        /// <summary>
        /// Runs every statement but the last, and returns the rows of the last. Floating point
        /// values come only from DECIMAL columns (see Cevir), so they are read as decimal, as on SQL
        /// Server.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand son = null;
            foreach (SqliteCommand komut in Ifadeler())
            {
                if (son != null) using (son) son.ExecuteNonQuery();
                son = komut;
            }
            DataTable tablo = new DataTable();
            if (son == null) return tablo.CreateDataReader();
            using (son)
            using (SqliteDataReader okuyucu = son.ExecuteReader(behavior))
            {
                for (int i = 0; i < okuyucu.FieldCount; i++)
                {
                    tablo.Columns.Add(okuyucu.GetName(i), okuyucu.GetFieldType(i) == typeof(double) ? typeof(decimal) : okuyucu.GetFieldType(i));
                }
                object[] degerler = new object[okuyucu.FieldCount];
                while (okuyucu.Read())
                {
                    okuyucu.GetValues(degerler);
                    tablo.Rows.Add(degerler);
                }
            }
            return tablo.CreateDataReader();
        }

        /// <summary>
        /// The batch's statements as SQLite commands, in order. Statements that the stand-in
        /// carries out itself run here, while the batch is walked, and yield nothing.
        /// </summary>
        private IEnumerable<SqliteCommand> Ifadeler()
        {
            Baglanti baglanti = (Baglanti)Connection;
            foreach (string ifade in Bol(CommandText))
            {
                string metin = Cevir(baglanti, ifade);
                if (metin == null) continue;

                SqliteCommand komut = new SqliteCommand(metin, baglanti.sqlite);
                foreach (DbParameter p in parametreler.liste.Where(p => Regex.IsMatch(metin, Regex.Escape(p.ParameterName) + @"\b")))
                {
                    komut.Parameters.Add(new SqliteParameter(p.ParameterName, p.Value ?? DBNull.Value));
                }
                yield return komut;
            }
        }

        /// <summary>
        /// Splits a T-SQL batch into statements: a new one starts at each statement keyword outside
        /// parentheses, except the SET of an UPDATE and the SELECT of an INSERT.
        /// </summary>
        internal static List<string> Bol(string batch)
        {
            List<string> ifadeler = new List<string>();
            if (Regex.IsMatch(batch, @"^\s*CREATE\s+TRIGGER\b", Harfsiz)) return ifadeler;

            int bas = -1, derinlik = 0;
            string ilk = "";
            bool setVar = false;
            foreach (Match m in Parca.Matches(batch))
            {
                string parca = m.Value.ToUpperInvariant();
                if (parca.StartsWith("--") || parca.StartsWith("/*")) continue;
                if (parca == "(") derinlik++;
                if (parca == ")") derinlik--;

                bool devam = (ilk == "UPDATE" && parca == "SET" && !setVar) || (ilk == "INSERT" && parca == "SELECT");
                if (devam && parca == "SET") setVar = true;
                if (bas >= 0 && (devam || derinlik != 0 || !IfadeBaslari.Contains(parca))) continue;

                if (bas >= 0) ifadeler.Add(batch.Substring(bas, m.Index - bas).Trim());
                bas = m.Index;
                ilk = parca;
                setVar = false;
            }
            if (bas >= 0) ifadeler.Add(batch.Substring(bas).Trim());
            return ifadeler;
        }

        /// <summary>
        /// One T-SQL statement as SQLite, or null when it was carried out here or does nothing.
        /// </summary>
        private string Cevir(Baglanti baglanti, string ifade)
        {
            if (Regex.IsMatch(ifade, @"^(SET|ALTER\s+TABLE\s+\S+\s+(DISABLE|ENABLE)\s+TRIGGER)\b", Harfsiz)) return null;

            Match m = Regex.Match(ifade, @"^CREATE\s+DATABASE\s+\[?(\w+)\]?", Harfsiz);
            if (m.Success)
            {
                string dosya = baglanti.Dosya(m.Groups[1].Value);
                if (File.Exists(dosya)) throw new InvalidOperationException("Veri tabanı zaten var: " + m.Groups[1].Value);
                SqliteConnection.CreateFile(dosya);
                return null;
            }

            m = Regex.Match(ifade, @"^BACKUP\s+DATABASE\s+\[?(\w+)\]?\s+TO\s+DISK\s*=\s*(?:'([^']*)'|(@\w+))", Harfsiz);
            if (m.Success)
            {
                string hedef = m.Groups[2].Success ? m.Groups[2].Value : (string)parametreler[m.Groups[3].Value].Value;
                File.Copy(baglanti.Dosya(m.Groups[1].Value), hedef, true);
                return null;
            }

            ifade = Regex.Replace(ifade, @"\w+\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", Harfsiz);
            // SQLite's NUMERIC affinity would keep 120.0 as the integer 120 and make miktar * fiyat
            // integer arithmetic; REAL affinity keeps DECIMAL values and their arithmetic fractional.
            ifade = Regex.Replace(ifade, @"\bDECIMAL\s*\(\s*\d+\s*,\s*\d+\s*\)", "FLOAT", Harfsiz);

            m = Regex.Match(ifade, @"^SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?", Harfsiz);
            if (m.Success) ifade = "SELECT " + ifade.Substring(m.Length) + " LIMIT " + m.Groups[1].Value;

            m = Regex.Match(ifade, @"OUTPUT\s+INSERTED\.(\w+)", Harfsiz);
            if (m.Success) ifade = ifade.Remove(m.Index, m.Length) + " RETURNING " + m.Groups[1].Value;

            return ifade;
        }
    }

    /// <summary>
    /// Holds whatever DbParameter the caller adds, SqlParameter included.
    /// </summary>
    public class ParametreListesi : DbParameterCollection
    {
        internal readonly List<DbParameter> liste = new List<DbParameter>();

        public override int Count { get { return liste.Count; } }
        public override object SyncRoot { get { return liste; } }
        public override int Add(object value) { liste.Add((DbParameter)value); return liste.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() { liste.Clear(); }
        public override bool Contains(object value) { return liste.Contains(value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)liste).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return liste.GetEnumerator(); }
        public override int IndexOf(object value) { return liste.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return liste.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { liste.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { liste.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { liste.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { liste.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return liste[index]; }
        protected override DbParameter GetParameter(string parameterName) { return liste[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { liste[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { liste[IndexOf(parameterName)] = value; }
    }
}
