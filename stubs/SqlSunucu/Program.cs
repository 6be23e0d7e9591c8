// The sqlcmd-like entry of the SQL Server stand-in (see SqlSunucu.cs):
//   SqlSunucu.exe -S <folder> [-d <database>] (-i <file> | -Q "<query>")
// A file's batches are separated by lines holding only GO. Each statement's rows are printed
// tab separated.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlSunucu
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> secenekler = new Dictionary<string, string> { { "-S", "." }, { "-d", "master" } };
            for (int i = 0; i + 1 < args.Length; i += 2) secenekler[args[i]] = args[i + 1];

            string metin = secenekler.ContainsKey("-i") ? File.ReadAllText(secenekler["-i"]) : secenekler["-Q"];
            // The first failing statement stops the run with exit code 1, unlike sqlcmd, which
            // without -b continues with the next batch and exits with 0.
            try
            {
                using (Baglanti baglanti = new Baglanti { ConnectionString = "Data Source=" + secenekler["-S"] + ";Initial Catalog=" + secenekler["-d"] })
                {
                    baglanti.Open();
                    foreach (string ifade in Regex.Split(metin, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase).SelectMany(Komut.Bol))
                    {
                        using (DbCommand komut = baglanti.CreateCommand())
                        {
                            komut.CommandText = ifade;
                            using (DbDataReader okuyucu = komut.ExecuteReader())
                            {
                                while (okuyucu.Read())
                                {
                                    Console.WriteLine(string.Join("\t", Enumerable.Range(0, okuyucu.FieldCount).Select(i => Convert.ToString(okuyucu.GetValue(i)))));
                                }
                            }
                        }
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
