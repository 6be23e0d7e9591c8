/*
 * Runs as a Windows service that ties a POS database to a main database and answers numbered
 * control commands. OnStart reads one saved flag and opens both connections through Genel, and the
 * command handlers later use those connections. OnCustomCommand switches on the command number.
 * Some cases flip or set in-memory flags. Case 131 rebuilds the frTransferLog queue on the POS
 * side from six tables. Case 132 replaces a series of POS tables with full copies of the main
 * side's rows and keeps each source key in transferID. Progress and errors are written through
 * LogYaz, which appends lines to a text file beside the executable.
 */
using FKMLib;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Windows.Forms;

namespace Transfer
{
    public partial class TransferServisi : ServiceBase
    {
        /// <summary>
        /// Pause flag, false on a fresh start. Command 130 flips it and keeps the new value.
        /// Commands 131 and 132 force it true only while their job runs. The restore at the end of
        /// OnCustomCommand decides which of these outcomes lasts.
        /// </summary>
        private bool durdur = false;
        /// <summary>
        /// Flipped by command 129, which logs the new state. It starts false on every start, and
        /// OnStart does not read it back from the settings.
        /// </summary>
        private bool logyaz = false;
        /// <summary>
        /// Set by commands 139 and 140, which assign a fixed value instead of toggling. It starts
        /// false, and OnStart does not restore it.
        /// </summary>
        private bool tcpyaz = false;
        /// <summary>
        /// Counter-total flag. Commands 141 and 142 set it and also store it as the setting
        /// TezgahToplamYazma. Of these four flags, it is the only one that OnStart reads back, so
        /// it is the only one that outlives a restart.
        /// </summary>
        private bool tezgahToplamYazma = false;

        /// <summary>
        /// Builds the service components only. No setting is read and no connection is opened until
        /// OnStart runs.
        /// </summary>
        public TransferServisi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads back the counter-total flag that commands 141 and 142 save, then opens the POS
        /// server (Genel.baglantiPOS) and the main server (Genel.baglanti). Both use VeriTabani as
        /// the master database and TransferVeriTabani as the active one.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            // Written first, so the start is in the log even when a later step in this method
            // throws.
            LogYaz("Servis başlatıldı!");

            // Only the exact stored string "1" turns the flag on. A stored "0", any other text, or
            // a null from AyarGetir all give false. String == compares ordinally, and null == "1"
            // is simply false, not an error.
            tezgahToplamYazma = AyarlariKaydet.AyarGetir("TezgahToplamYazma") == "1";

            // The POS connection is built first because the main connection below copies both
            // database names from it.
            Genel.baglantiPOS = VTBAGLAN.Bagla();
            Genel.baglantiPOS.MasterVeriTabani = AyarlariKaydet.AyarGetir("VeriTabani");
            Genel.baglantiPOS.AktifVeriTabani = AyarlariKaydet.AyarGetir("TransferVeriTabani");

            // The main connection sets no database names of its own. After these two assignments,
            // both connections carry the same master and active names, taken from VeriTabani and
            // TransferVeriTabani.
            Genel.baglanti = VTBAGLAN.Bagla("Merkez");
            Genel.baglanti.MasterVeriTabani = Genel.baglantiPOS.MasterVeriTabani;
            Genel.baglanti.AktifVeriTabani = Genel.baglantiPOS.AktifVeriTabani;

            // Open reports success as a bool, and that result is only written to the log. A false
            // result does not stop the start: OnStart goes on to the main connection and returns
            // normally.
            LogYaz(Genel.baglantiPOS.Open() ? "POS bağlantısı sağlandı..." : "POS veri tabanına bağlanılamadı!..");
            // Opened after the POS connection, so in the log the POS outcome always comes first.
            LogYaz(Genel.baglanti.Open() ? "Merkez bağlantısı sağlandı..." : "Merkez veri tabanına bağlanılamadı!..");
        }

        /// <summary>
        /// Stopping only writes a log line. Nothing here closes the two connections held in Genel.
        /// </summary>
        protected override void OnStop()
        {
            LogYaz("Servis durduruldu!");
        }

        /// <summary>
        /// Appends one line to TransferServisiGunluk.txt. The file is opened and closed on each
        /// call, so no handle stays open between messages. Being static, it is called from OnStart,
        /// OnStop and every command case without needing an instance. The text is written as
        /// windows-1254, the Turkish Windows code page, so the Turkish letters in the messages are
        /// kept. A failure to open or write the file is not caught here and goes up to the caller.
        /// </summary>
        public static void LogYaz(string s)
        {
            // Application.StartupPath is the folder of the running executable, so the log file
            // lives next to the service binary wherever it is installed.
            string logFisFile = Application.StartupPath + "\\TransferServisiGunluk.txt";
            // The true argument opens the file in append mode and creates it when it does not
            // exist yet. The using block flushes and closes the writer even if WriteLine throws.
            using (System.IO.StreamWriter yaz = new System.IO.StreamWriter(logFisFile, true, Encoding.GetEncoding("windows-1254")))
            {
                // The date and the time come from two separate DateTime.Now reads, each formatted
                // with the current culture. A line reads as the short date, a space, the long
                // time, " : " and then the message text.
                yaz.WriteLine(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " : " + s);
            }
        }

        /// <summary>
        /// Receives the numbered control codes sent to the service. Windows allows only 128 to 255
        /// for custom commands, and any number without a case below changes no state. Each case
        /// runs to its end before the method returns, so 131 and 132 hold the call until the whole
        /// rebuild or copy has finished or failed.
        /// </summary>
        protected override void OnCustomCommand(int command)
        {
            // The base handler runs before any case acts on the command.
            base.OnCustomCommand(command);

            // The paused state from before the command is kept here and put back at the end of the
            // method. The long jobs below can then set durdur to true while they run without
            // leaving the service paused afterwards. Command 130 updates the kept state too, so
            // its toggle stays.
            bool oncekiDurum = durdur;
            // Trace with durdur false on entry. Case 130 sets durdur true and also stores true as
            // the saved state, so the final restore keeps the pause. Case 131 sets durdur true for
            // the rebuild while the saved state stays false, so durdur is false again when the
            // method returns. With durdur true on entry, 131 ends with it still true.
            switch (command)
            {
                // 128 has no action of its own. It still passes through the base call and the
                // final restore, which writes back the value it already had.
                case 128:
                    break;
                case 129:
                    // Toggles rather than sets, so each 129 flips the state: off to on, then on to
                    // off. The log line reports the state after the flip.
                    logyaz = !logyaz; LogYaz("Günlük logları " + (logyaz ? "Devam ediyor..." : "Durduruldu!"));
                    break;
                case 130:
                    // Copying the new value into oncekiDurum is what keeps this change. Without
                    // that copy, the restore after the switch would undo the toggle straight away.
                    durdur = !durdur; oncekiDurum = durdur; LogYaz("Servis " + (durdur ? "Durduruldu!" : "Devam ediyor..."));
                    break;
                case 131:
                    // The start message is written before durdur changes.
                    LogYaz("Loglar yeniden yaratılıyor...");
                    // Work is paused during the rebuild so the normal transfer loop does not read
                    // frTransferLog while it is empty or half filled. The end of the method
                    // restores the previous state.
                    durdur = true;
                    // All six table batches share this one try. An exception in any batch is
                    // caught below and the tables after it are skipped. Changes already made by
                    // earlier batches stay in the POS database.
                    try
                    {
                        // The queue is emptied first. When all six batches succeed, it then holds
                        // exactly one entry for each current row of the six tables and no older
                        // entries.
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frTransferLog ", null);
                        // Each batch follows one pattern: turn the table's transfer trigger off,
                        // add one queue row for every table row, set transferID to 0 on every row,
                        // then turn the trigger back on. Here the tablo code is 0 and the key
                        // copied into tabloID is ID. islem is 1 and transferID 0 for every queued
                        // row. A table with 250 rows adds 250 queue rows. With the trigger off,
                        // the UPDATE of transferID does not fire it.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frGunlukTezgahSatis DISABLE TRIGGER GUNLUK_TEZGAH_SATIS_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 0, ID, 0, 1 FROM frGunlukTezgahSatis
UPDATE frGunlukTezgahSatis SET transferID = 0
ALTER TABLE frGunlukTezgahSatis ENABLE TRIGGER GUNLUK_TEZGAH_SATIS_TRANSFER ", null);

                        // Same pattern with tablo code 1. This table's key column is khID rather
                        // than ID, so tabloID holds khID values for these entries.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frKasaHareketleri DISABLE TRIGGER KASA_HAREKETLERI_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 1, khID, 0, 1 FROM frKasaHareketleri
UPDATE frKasaHareketleri SET transferID = 0
ALTER TABLE frKasaHareketleri ENABLE TRIGGER KASA_HAREKETLERI_TRANSFER ", null);

                        // Tablo code 2, keyed by ID, with TEZGAHPARA_TRANSFER switched off around
                        // the insert and update.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frTezgahPara DISABLE TRIGGER TEZGAHPARA_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 2, ID, 0, 1 FROM frTezgahPara
UPDATE frTezgahPara SET transferID = 0
ALTER TABLE frTezgahPara ENABLE TRIGGER TEZGAHPARA_TRANSFER ", null);

                        // Tablo code 3. The codes 0 to 5 are fixed in these batches, and the queue
                        // tells source tables apart only by the tablo number. A table added here
                        // needs a code not already used by the others.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frKisiSayisi DISABLE TRIGGER KISISAYISI_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 3, ID, 0, 1 FROM frKisiSayisi
UPDATE frKisiSayisi SET transferID = 0
ALTER TABLE frKisiSayisi ENABLE TRIGGER KISISAYISI_TRANSFER ", null);

                        // Tablo code 4, keyed by ID, with ILAVELER_TRANSFER switched off and back
                        // on in the same batch.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frIlaveler DISABLE TRIGGER ILAVELER_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 4, ID, 0, 1 FROM frIlaveler
UPDATE frIlaveler SET transferID = 0
ALTER TABLE frIlaveler ENABLE TRIGGER ILAVELER_TRANSFER ", null);

                        // Tablo code 5, the last of the six. Adding a table means adding one more
                        // batch in this form, with the next free code and that table's own trigger
                        // name.
                        Genel.baglantiPOS.TekDeger(@"ALTER TABLE frNot DISABLE TRIGGER NOTLAR_TRANSFER
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 5, ID, 0, 1 FROM frNot
UPDATE frNot SET transferID = 0
ALTER TABLE frNot ENABLE TRIGGER NOTLAR_TRANSFER ", null);

                        // Reached only when every batch above returned without throwing.
                        LogYaz("Loglar yeniden yaratıldı!..");
                    }
                    catch (Exception ex)
                    {
                        // ex.ToString() writes the exception type, message and stack trace into
                        // the log. Execution then still reaches the restore after the switch, so a
                        // failed rebuild leaves durdur as it was on entry.
                        LogYaz("Loglar yeniden yaratılırken hata:" + ex.ToString());
                    }
                    break;
                case 132:
                    // Replaces POS tables with full copies of the main database's rows. Every
                    // block below follows one order. First, read all source rows into memory.
                    // Second, delete all POS rows and, for most tables, turn IDENTITY_INSERT on.
                    // Third, insert row by row with the source key, which is also written to
                    // transferID. Fourth, turn IDENTITY_INSERT off and log. The first group logs
                    // with an S_ prefix. The later M_ group passes BaglantiTipi.Merkez to each
                    // call.
                    LogYaz("SM_Aktarımlar yeniden yapılıyor...");
                    // The pause is held for the whole copy, as in 131. The restore after the
                    // switch ends it.
                    durdur = true;
                    // One try covers every table, so a failure in any block stops the copy there.
                    // Tables before it are already replaced. The failing table may be left empty
                    // or partly filled, since its DELETE has already run. Tables after it keep
                    // their old POS rows.
                    try
                    {
                        //Ek Bilgi
                        DataTable dtSM_EkBilgi = new DataTable();
                        // dtVeriDoldur fills the DataTable with every row of the SELECT before
                        // anything on the POS side changes, so a failing read leaves this POS
                        // table untouched.
                        Genel.baglanti.dtVeriDoldur(dtSM_EkBilgi, @"SELECT * FROM frEkBilgi", null);
                        // The DELETE has no WHERE, so every POS row of the table goes. It runs in
                        // the same batch as the SET that follows it. SQL Server lets only one
                        // table per session have IDENTITY_INSERT ON at a time, so each block's OFF
                        // has to run before the next block's ON.
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frEkBilgi SET IDENTITY_INSERT frEkBilgi ON ", null);
                        // An empty source table skips the loop entirely, so the POS table ends up
                        // empty as well.
                        foreach (DataRow drSM_EkBilgi in dtSM_EkBilgi.Rows)
                        {
                            // RECID keeps its source value because IDENTITY_INSERT is on, and
                            // transferID is filled from that same RECID. A row with RECID 57
                            // arrives as RECID 57 with transferID 57. Unlike the later blocks,
                            // this INSERT has no OUTPUT clause. The parameters are built through
                            // Genel.baglanti.SetParameter and then passed to the POS call.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frEkBilgi(RECID, tabloAdi, ID, alan, deger, deger2, transferID) 
                                                                   VALUES(@RECID, @tabloAdi, @ID, @alan, @deger, @deger2, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@RECID", SqlDbType.BigInt, drSM_EkBilgi["RECID"])           
                            ,Genel.baglanti.SetParameter("@tabloAdi", SqlDbType.VarChar, drSM_EkBilgi["tabloAdi"])           
                            ,Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_EkBilgi["ID"])                   
                            ,Genel.baglanti.SetParameter("@alan", SqlDbType.VarChar, drSM_EkBilgi["alan"])                   
                            ,Genel.baglanti.SetParameter("@deger", SqlDbType.VarChar, drSM_EkBilgi["deger"])                   
                            ,Genel.baglanti.SetParameter("@deger2", SqlDbType.VarChar, drSM_EkBilgi["deger2"])                   
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_EkBilgi["RECID"])                               
                        });
                        }
                        // Turned off as soon as the loop ends, so the next block can turn
                        // IDENTITY_INSERT on for its own table.
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frEkBilgi OFF ", null);
                        // Logged only after the OFF, so this line means the table is fully copied.
                        LogYaz("S_Ek Bilgiler aktarıldı!..");

                        //Odeme Tipleri

                        DataTable dtSM_OdemeTipleri = new DataTable();
                        // Payment types. The key column is ID, and it is copied both as the key
                        // and into transferID.
                        Genel.baglanti.dtVeriDoldur(dtSM_OdemeTipleri, @"SELECT * FROM frOdemeTipleri", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frOdemeTipleri SET IDENTITY_INSERT frOdemeTipleri ON ", null);
                        foreach (DataRow drSM_OdemeTip in dtSM_OdemeTipleri.Rows)
                        {
                            // OUTPUT INSERTED.ID returns the inserted key as a one-row result, and
                            // with IDENTITY_INSERT on it equals the source ID. komisyonOrani goes
                            // as Decimal and gunSayisi as Int.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frOdemeTipleri(ID, tipi, kodu, aciklama, komisyonOrani, gunSayisi, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @tipi, @kodu, @aciklama, @komisyonOrani, @gunSayisi, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_OdemeTip["ID"])   
                            ,Genel.baglanti.SetParameter("@tipi", SqlDbType.Int, drSM_OdemeTip["tipi"]) 
                            ,Genel.baglanti.SetParameter("@kodu", SqlDbType.VarChar, drSM_OdemeTip["kodu"])                   
                            ,Genel.baglanti.SetParameter("@aciklama", SqlDbType.VarChar, drSM_OdemeTip["aciklama"])                   
                            ,Genel.baglanti.SetParameter("@komisyonOrani", SqlDbType.Decimal, drSM_OdemeTip["komisyonOrani"])
                            ,Genel.baglanti.SetParameter("@gunSayisi", SqlDbType.Int, drSM_OdemeTip["gunSayisi"])  
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_OdemeTip["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frOdemeTipleri OFF ", null);
                        LogYaz("S_Odeme tipleri aktarıldı!..");

                        //Urun Ilaveler

                        DataTable dtSM_Ilaveler = new DataTable();
                        // Product add-ons from frUrunIlave. Each row's urunID is copied unchanged,
                        // so it still names the same product number on the POS side.
                        Genel.baglanti.dtVeriDoldur(dtSM_Ilaveler, @"SELECT * FROM frUrunIlave", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frUrunIlave SET IDENTITY_INSERT frUrunIlave ON ", null);
                        foreach (DataRow drSM_Ilave in dtSM_Ilaveler.Rows)
                        {
                            // The three Bit flags arti, eksi and sabit are passed straight from
                            // the row, and the price ucret goes as Decimal.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frUrunIlave(ID, urunID, aciklama, arti, eksi, sabit, ucret, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @urunID, @aciklama, @arti, @eksi, @sabit, @ucret, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Ilave["ID"])                   
                            ,Genel.baglanti.SetParameter("@urunID", SqlDbType.BigInt, drSM_Ilave["urunID"])  
                            ,Genel.baglanti.SetParameter("@aciklama", SqlDbType.VarChar, drSM_Ilave["aciklama"])                   
                            ,Genel.baglanti.SetParameter("@arti", SqlDbType.Bit, drSM_Ilave["arti"])                   
                            ,Genel.baglanti.SetParameter("@eksi", SqlDbType.Bit, drSM_Ilave["eksi"])                   
                            ,Genel.baglanti.SetParameter("@sabit", SqlDbType.Bit, drSM_Ilave["sabit"])  
                            ,Genel.baglanti.SetParameter("@ucret", SqlDbType.Decimal, drSM_Ilave["ucret"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Ilave["ID"])                               
                        });
                        }
                        // This block's OFF must run before the next block turns IDENTITY_INSERT on
                        // for frGarson.
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frUrunIlave OFF ", null);
                        LogYaz("S_Ürün Ilaveler aktarıldı!..");

                        //Garsonlar
                        DataTable dtSM_Garsonlar = new DataTable();
                        // Staff records from frGarson, replaced as a whole like every table here.
                        Genel.baglanti.dtVeriDoldur(dtSM_Garsonlar, @"SELECT * FROM frGarson", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frGarson SET IDENTITY_INSERT frGarson ON ", null);
                        foreach (DataRow drSM_Garson in dtSM_Garsonlar.Rows)
                        {
                            // Every listed column, parola included, is copied exactly as the main
                            // database holds it. tipi and teraziKodu go as VarChar, iptalSuresi as
                            // Int and indirimLimiti as Decimal.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frGarson(ID, aktifPasif, personelID, parola, subeKodu, iptalSuresi, indirimLimiti, tipi, teraziKodu, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @aktifPasif, @personelID, @parola, @subeKodu, @iptalSuresi, @indirimLimiti, @tipi, @teraziKodu, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Garson["ID"])           
                            ,Genel.baglanti.SetParameter("@aktifPasif", SqlDbType.Bit, drSM_Garson["aktifPasif"])           
                            ,Genel.baglanti.SetParameter("@personelID", SqlDbType.BigInt, drSM_Garson["personelID"])                   
                            ,Genel.baglanti.SetParameter("@parola", SqlDbType.VarChar, drSM_Garson["parola"])                   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Garson["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@iptalSuresi", SqlDbType.Int, drSM_Garson["iptalSuresi"])                   
                            ,Genel.baglanti.SetParameter("@indirimLimiti", SqlDbType.Decimal, drSM_Garson["indirimLimiti"])                   
                            ,Genel.baglanti.SetParameter("@tipi", SqlDbType.VarChar, drSM_Garson["tipi"])                   
                            ,Genel.baglanti.SetParameter("@teraziKodu", SqlDbType.VarChar, drSM_Garson["teraziKodu"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Garson["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frGarson OFF ", null);
                        LogYaz("S_Garsonlar aktarıldı!..");

                        //Dagitim Birimleri
                        DataTable dtSM_DagitimBirimi = new DataTable();
                        // Distribution units from frDagitimBirimleri, keyed by ID.
                        Genel.baglanti.dtVeriDoldur(dtSM_DagitimBirimi, @"SELECT * FROM frDagitimBirimleri", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frDagitimBirimleri SET IDENTITY_INSERT frDagitimBirimleri ON ", null);
                        foreach (DataRow drSM_DagitimBirimi in dtSM_DagitimBirimi.Rows)
                        {
                            // The parameter here is @personelId with a lower-case d, matching this
                            // table's column. frGarson above uses personelID. mobilParola goes as
                            // VarChar and primYuzdesi as Decimal.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frDagitimBirimleri(ID, dagitimBirimi, aktifPasif, personelId, subeKodu, mobilParola, primYuzdesi, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @dagitimBirimi, @aktifPasif, @personelId, @subeKodu, @mobilParola, @primYuzdesi, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_DagitimBirimi["ID"])           
                            ,Genel.baglanti.SetParameter("@dagitimBirimi", SqlDbType.VarChar, drSM_DagitimBirimi["dagitimBirimi"])           
                            ,Genel.baglanti.SetParameter("@aktifPasif", SqlDbType.Bit, drSM_DagitimBirimi["aktifPasif"])                   
                            ,Genel.baglanti.SetParameter("@personelId", SqlDbType.BigInt, drSM_DagitimBirimi["personelId"])                   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_DagitimBirimi["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@mobilParola", SqlDbType.VarChar, drSM_DagitimBirimi["mobilParola"])                   
                            ,Genel.baglanti.SetParameter("@primYuzdesi", SqlDbType.Decimal, drSM_DagitimBirimi["primYuzdesi"])                   
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_DagitimBirimi["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frDagitimBirimleri OFF ", null);
                        LogYaz("S_Dağıtım Birimleri aktarıldı!..");

                        //Personeller
                        DataTable dtSM_Personeller = new DataTable();
                        // frPersonel is keyed by personel_ID, not ID, so that column supplies both
                        // the key and transferID.
                        Genel.baglanti.dtVeriDoldur(dtSM_Personeller, @"SELECT * FROM frPersonel", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frPersonel SET IDENTITY_INSERT frPersonel ON ", null);
                        foreach (DataRow drSM_Personel in dtSM_Personeller.Rows)
                        {
                            // iseGirisTarihi and istenCikisTarihi go as DateTime, while createDate
                            // and changeDate go as VarChar. SQL Server converts each parameter to
                            // the POS column's type, and a value it cannot convert makes this
                            // insert throw, which ends the whole copy in the catch below.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frPersonel(personel_ID, tcKimlikNo, adi, soyadi, adresi, telefon1, telefon2, gorevi, maas, maasTipiID, fazlaMesaiOrani, iseGirisTarihi, istenCikisTarihi, createDate, createUser, changeDate, changeUser, statu, subeKodu, bankayaYatacakMiktar, vardiya, kullaniciKodu, ilkServis, sonServis, transferID) 
                                                                   OUTPUT INSERTED.personel_ID VALUES(@personel_ID, @tcKimlikNo, @adi, @soyadi, @adresi, @telefon1, @telefon2, @gorevi, @maas, @maasTipiID, @fazlaMesaiOrani, @iseGirisTarihi, @istenCikisTarihi, @createDate, @createUser, @changeDate, @changeUser, @statu, @subeKodu, @bankayaYatacakMiktar, @vardiya, @kullaniciKodu, @ilkServis, @sonServis, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@personel_ID", SqlDbType.BigInt, drSM_Personel["personel_ID"])           
                            ,Genel.baglanti.SetParameter("@tcKimlikNo", SqlDbType.VarChar, drSM_Personel["tcKimlikNo"])           
                            ,Genel.baglanti.SetParameter("@adi", SqlDbType.VarChar, drSM_Personel["adi"])                   
                            ,Genel.baglanti.SetParameter("@soyadi", SqlDbType.VarChar, drSM_Personel["soyadi"])                   
                            ,Genel.baglanti.SetParameter("@adresi", SqlDbType.VarChar, drSM_Personel["adresi"])                   
                            ,Genel.baglanti.SetParameter("@telefon1", SqlDbType.VarChar, drSM_Personel["telefon1"])                   
                            ,Genel.baglanti.SetParameter("@telefon2", SqlDbType.VarChar, drSM_Personel["telefon2"])                   
                            ,Genel.baglanti.SetParameter("@gorevi", SqlDbType.VarChar, drSM_Personel["gorevi"])                   
                            ,Genel.baglanti.SetParameter("@maas", SqlDbType.Decimal, drSM_Personel["maas"])
                            ,Genel.baglanti.SetParameter("@maasTipiID", SqlDbType.Int, drSM_Personel["maasTipiID"])
                            ,Genel.baglanti.SetParameter("@fazlaMesaiOrani", SqlDbType.Decimal, drSM_Personel["fazlaMesaiOrani"])
                            ,Genel.baglanti.SetParameter("@iseGirisTarihi", SqlDbType.DateTime, drSM_Personel["iseGirisTarihi"])
                            ,Genel.baglanti.SetParameter("@istenCikisTarihi", SqlDbType.DateTime, drSM_Personel["istenCikisTarihi"])
                            ,Genel.baglanti.SetParameter("@createDate", SqlDbType.VarChar, drSM_Personel["createDate"])                   
                            ,Genel.baglanti.SetParameter("@createUser", SqlDbType.VarChar, drSM_Personel["createUser"])                   
                            ,Genel.baglanti.SetParameter("@changeDate", SqlDbType.VarChar, drSM_Personel["changeDate"])                   
                            ,Genel.baglanti.SetParameter("@changeUser", SqlDbType.VarChar, drSM_Personel["changeUser"])                   
                            ,Genel.baglanti.SetParameter("@statu", SqlDbType.Bit, drSM_Personel["statu"])                   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Personel["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@bankayaYatacakMiktar", SqlDbType.Decimal, drSM_Personel["bankayaYatacakMiktar"])                   
                            ,Genel.baglanti.SetParameter("@vardiya", SqlDbType.Int, drSM_Personel["vardiya"])                   
                            ,Genel.baglanti.SetParameter("@kullaniciKodu", SqlDbType.VarChar, drSM_Personel["kullaniciKodu"])                   
                            ,Genel.baglanti.SetParameter("@ilkServis", SqlDbType.Int, drSM_Personel["ilkServis"])                   
                            ,Genel.baglanti.SetParameter("@sonServis", SqlDbType.Int, drSM_Personel["sonServis"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Personel["personel_ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frPersonel OFF ", null);
                        LogYaz("S_Personeller aktarıldı!..");

                        //Urunler
                        DataTable dtSM_Urunler = new DataTable();
                        // Products from frUrun, keyed by urunID.
                        Genel.baglanti.dtVeriDoldur(dtSM_Urunler, @"SELECT * FROM frUrun", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frUrun SET IDENTITY_INSERT frUrun ON ", null);
                        foreach (DataRow drSM_Urun in dtSM_Urunler.Rows)
                        {
                            // Every listed column must exist in the source table. DataRow's string
                            // indexer throws ArgumentException for a column name that is not
                            // there, so a renamed column on the main side stops the copy at this
                            // table. birim and birim2 go as BigInt here, while frResim below sends
                            // its birim as VarChar.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frUrun(urunID, urunMalzeme, urunAdi, perakendeFiyati, kdvOranID, gramaj, birim, ozelNot, aktifPasif, kategoriKodu, satisKategoriKodu, satisKategoriKodu2, kritikSeviye, optimalSeviye, departmanKodu, grupKodu, pluNo, pluTipi, rafOmru, barkodNo, dara, imalatYeri, fiyat2, fiyat3, fiyat4, fiyat5, ozelKod1, ozelKod2, ozelKod3, ozelKod4, ozelKod5, birim2, birim2KatSayi, fire, servisSira, uretimSira, transferID) 
                                                                   OUTPUT INSERTED.urunID VALUES(@urunID, @urunMalzeme, @urunAdi, @perakendeFiyati, @kdvOranID, @gramaj, @birim, @ozelNot, @aktifPasif, @kategoriKodu, @satisKategoriKodu, @satisKategoriKodu2, @kritikSeviye, @optimalSeviye, @departmanKodu, @grupKodu, @pluNo, @pluTipi, @rafOmru, @barkodNo, @dara, @imalatYeri, @fiyat2, @fiyat3, @fiyat4, @fiyat5, @ozelKod1, @ozelKod2, @ozelKod3, @ozelKod4, @ozelKod5, @birim2, @birim2KatSayi, @fire, @servisSira, @uretimSira, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@urunID", SqlDbType.BigInt, drSM_Urun["urunID"])           
                            ,Genel.baglanti.SetParameter("@urunMalzeme", SqlDbType.VarChar, drSM_Urun["urunMalzeme"])           
                            ,Genel.baglanti.SetParameter("@urunAdi", SqlDbType.VarChar, drSM_Urun["urunAdi"])                   
                            ,Genel.baglanti.SetParameter("@perakendeFiyati", SqlDbType.Decimal, drSM_Urun["perakendeFiyati"])                   
                            ,Genel.baglanti.SetParameter("@kdvOranID", SqlDbType.BigInt, drSM_Urun["kdvOranID"])                   
                            ,Genel.baglanti.SetParameter("@gramaj", SqlDbType.Decimal, drSM_Urun["gramaj"])                   
                            ,Genel.baglanti.SetParameter("@birim", SqlDbType.BigInt, drSM_Urun["birim"])                   
                            ,Genel.baglanti.SetParameter("@ozelNot", SqlDbType.VarChar, drSM_Urun["ozelNot"])                   
                            ,Genel.baglanti.SetParameter("@aktifPasif", SqlDbType.Bit, drSM_Urun["aktifPasif"])
                            ,Genel.baglanti.SetParameter("@kategoriKodu", SqlDbType.VarChar, drSM_Urun["kategoriKodu"])
                            ,Genel.baglanti.SetParameter("@satisKategoriKodu", SqlDbType.VarChar, drSM_Urun["satisKategoriKodu"])
                            ,Genel.baglanti.SetParameter("@satisKategoriKodu2", SqlDbType.VarChar, drSM_Urun["satisKategoriKodu2"])
                            ,Genel.baglanti.SetParameter("@kritikSeviye", SqlDbType.Decimal, drSM_Urun["kritikSeviye"])
                            ,Genel.baglanti.SetParameter("@optimalSeviye", SqlDbType.Decimal, drSM_Urun["optimalSeviye"])
                            ,Genel.baglanti.SetParameter("@departmanKodu", SqlDbType.Int, drSM_Urun["departmanKodu"])
                            ,Genel.baglanti.SetParameter("@grupKodu", SqlDbType.Int, drSM_Urun["grupKodu"])
                            ,Genel.baglanti.SetParameter("@pluNo", SqlDbType.Int, drSM_Urun["pluNo"])
                            ,Genel.baglanti.SetParameter("@pluTipi", SqlDbType.Int, drSM_Urun["pluTipi"])
                            ,Genel.baglanti.SetParameter("@rafOmru", SqlDbType.Int, drSM_Urun["rafOmru"])
                            ,Genel.baglanti.SetParameter("@barkodNo", SqlDbType.Int, drSM_Urun["barkodNo"])
                            ,Genel.baglanti.SetParameter("@dara", SqlDbType.Decimal, drSM_Urun["dara"])
                            ,Genel.baglanti.SetParameter("@imalatYeri", SqlDbType.VarChar, drSM_Urun["imalatYeri"])
                            ,Genel.baglanti.SetParameter("@fiyat2", SqlDbType.Decimal, drSM_Urun["fiyat2"])
                            ,Genel.baglanti.SetParameter("@fiyat3", SqlDbType.Decimal, drSM_Urun["fiyat3"])
                            ,Genel.baglanti.SetParameter("@fiyat4", SqlDbType.Decimal, drSM_Urun["fiyat4"])
                            ,Genel.baglanti.SetParameter("@fiyat5", SqlDbType.Decimal, drSM_Urun["fiyat5"])
                            ,Genel.baglanti.SetParameter("@ozelKod1", SqlDbType.VarChar, drSM_Urun["ozelKod1"])
                            ,Genel.baglanti.SetParameter("@ozelKod2", SqlDbType.VarChar, drSM_Urun["ozelKod2"])
                            ,Genel.baglanti.SetParameter("@ozelKod3", SqlDbType.VarChar, drSM_Urun["ozelKod3"])
                            ,Genel.baglanti.SetParameter("@ozelKod4", SqlDbType.VarChar, drSM_Urun["ozelKod4"])
                            ,Genel.baglanti.SetParameter("@ozelKod5", SqlDbType.VarChar, drSM_Urun["ozelKod5"])
                            ,Genel.baglanti.SetParameter("@birim2", SqlDbType.BigInt, drSM_Urun["birim2"])
                            ,Genel.baglanti.SetParameter("@birim2KatSayi", SqlDbType.Decimal, drSM_Urun["birim2KatSayi"])
                            ,Genel.baglanti.SetParameter("@fire", SqlDbType.Decimal, drSM_Urun["fire"])
                            ,Genel.baglanti.SetParameter("@servisSira", SqlDbType.Int, drSM_Urun["servisSira"])
                            ,Genel.baglanti.SetParameter("@uretimSira", SqlDbType.Int, drSM_Urun["uretimSira"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Urun["urunID"])                               
                        });
                        }
                        // frUrun's OFF; the block for frSabitler turns IDENTITY_INSERT on next.
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frUrun OFF ", null);
                        LogYaz("S_Ürünler aktarıldı!..");

                        //Sabitler
                        DataTable dtSM_Sabitler = new DataTable();
                        // Constants from frSabitler, keyed by sabitID.
                        Genel.baglanti.dtVeriDoldur(dtSM_Sabitler, @"SELECT * FROM frSabitler", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frSabitler SET IDENTITY_INSERT frSabitler ON ", null);
                        foreach (DataRow drSM_Sabit in dtSM_Sabitler.Rows)
                        {
                            // SabitTipi, deger1 to deger3 and degisebilir all go as VarChar. Only
                            // sabitID and transferID are numeric.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frSabitler(sabitID, SabitTipi, deger1, deger2, deger3, subeKodu, degisebilir, transferID) 
                                                                   OUTPUT INSERTED.sabitID VALUES(@sabitID, @SabitTipi, @deger1, @deger2, @deger3, @subeKodu, @degisebilir, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@sabitID", SqlDbType.BigInt, drSM_Sabit["sabitID"])           
                            ,Genel.baglanti.SetParameter("@SabitTipi", SqlDbType.VarChar, drSM_Sabit["SabitTipi"])   
                            ,Genel.baglanti.SetParameter("@deger1", SqlDbType.VarChar, drSM_Sabit["deger1"])                   
                            ,Genel.baglanti.SetParameter("@deger2", SqlDbType.VarChar, drSM_Sabit["deger2"])                   
                            ,Genel.baglanti.SetParameter("@deger3", SqlDbType.VarChar, drSM_Sabit["deger3"])                       
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Sabit["subeKodu"])       
                            ,Genel.baglanti.SetParameter("@degisebilir", SqlDbType.VarChar, drSM_Sabit["degisebilir"])          
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Sabit["sabitID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frSabitler OFF ", null);
                        LogYaz("S_Sabitler aktarıldı!..");

                        //Fiyatlar
                        DataTable dtSM_Fiyatlar = new DataTable();
                        // Prices from frFiyat. Each row ties a subeKodu and a urunID to five price
                        // columns.
                        Genel.baglanti.dtVeriDoldur(dtSM_Fiyatlar, @"SELECT * FROM frFiyat", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frFiyat SET IDENTITY_INSERT frFiyat ON ", null);
                        foreach (DataRow drSM_Fiyat in dtSM_Fiyatlar.Rows)
                        {
                            // fiyat1 to fiyat5 all go as Decimal, and urunID is copied as BigInt
                            // without being looked up.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frFiyat(ID, subeKodu, urunID, fiyat1, fiyat2, fiyat3, fiyat4, fiyat5, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @subeKodu, @urunID, @fiyat1, @fiyat2, @fiyat3, @fiyat4, @fiyat5, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Fiyat["ID"])           
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Fiyat["subeKodu"])   
                            ,Genel.baglanti.SetParameter("@urunID", SqlDbType.BigInt, drSM_Fiyat["urunID"])                   
                            ,Genel.baglanti.SetParameter("@fiyat1", SqlDbType.Decimal, drSM_Fiyat["fiyat1"])                   
                            ,Genel.baglanti.SetParameter("@fiyat2", SqlDbType.Decimal, drSM_Fiyat["fiyat2"])                   
                            ,Genel.baglanti.SetParameter("@fiyat3", SqlDbType.Decimal, drSM_Fiyat["fiyat3"])                       
                            ,Genel.baglanti.SetParameter("@fiyat4", SqlDbType.Decimal, drSM_Fiyat["fiyat4"])       
                            ,Genel.baglanti.SetParameter("@fiyat5", SqlDbType.Decimal, drSM_Fiyat["fiyat5"])          
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Fiyat["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frFiyat OFF ", null);
                        LogYaz("S_Fiyatlar aktarıldı!..");

                        //Resimler
                        DataTable dtSM_Resimler = new DataTable();
                        // Pictures from frResim. The binary Resim column is read into memory
                        // together with every other row of the table before the POS rows are
                        // deleted.
                        Genel.baglanti.dtVeriDoldur(dtSM_Resimler, @"SELECT * FROM frResim", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frResim SET IDENTITY_INSERT frResim ON ", null);
                        foreach (DataRow drSM_Resim in dtSM_Resimler.Rows)
                        {
                            // Resim goes as SqlDbType.Image, SQL Server's large binary type.
                            // siraNo goes as BigInt, birim as VarChar and renk as Int.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frResim(ID, baglantiTipi, baglantiID, kategori, tipi, aciklama, siraNo, birim, miktar, fiyat, Resim, renk, subeKodu, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @baglantiTipi, @baglantiID, @kategori, @tipi, @aciklama, @siraNo, @birim, @miktar, @fiyat, @Resim, @renk, @subeKodu, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Resim["ID"])           
                            ,Genel.baglanti.SetParameter("@baglantiTipi", SqlDbType.BigInt, drSM_Resim["baglantiTipi"])   
                            ,Genel.baglanti.SetParameter("@baglantiID", SqlDbType.BigInt, drSM_Resim["baglantiID"])                   
                            ,Genel.baglanti.SetParameter("@kategori", SqlDbType.VarChar, drSM_Resim["kategori"])                   
                            ,Genel.baglanti.SetParameter("@tipi", SqlDbType.VarChar, drSM_Resim["tipi"])                       
                            ,Genel.baglanti.SetParameter("@aciklama", SqlDbType.VarChar, drSM_Resim["aciklama"])       
                            ,Genel.baglanti.SetParameter("@siraNo", SqlDbType.BigInt, drSM_Resim["siraNo"])
                            ,Genel.baglanti.SetParameter("@birim", SqlDbType.VarChar, drSM_Resim["birim"])
                            ,Genel.baglanti.SetParameter("@miktar", SqlDbType.Decimal, drSM_Resim["miktar"])
                            ,Genel.baglanti.SetParameter("@fiyat", SqlDbType.Decimal, drSM_Resim["fiyat"])
                            ,Genel.baglanti.SetParameter("@Resim", SqlDbType.Image, drSM_Resim["Resim"])
                            ,Genel.baglanti.SetParameter("@renk", SqlDbType.Int, drSM_Resim["renk"])
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Resim["subeKodu"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Resim["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frResim OFF ", null);
                        LogYaz("S_Resimler aktarıldı!..");

                        //PLU
                        DataTable dtSM_PLU = new DataTable();
                        // PLU entries from frPLU, keyed by ID.
                        Genel.baglanti.dtVeriDoldur(dtSM_PLU, @"SELECT * FROM frPLU", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frPLU SET IDENTITY_INSERT frPLU ON ", null);
                        foreach (DataRow drSM_PLU in dtSM_PLU.Rows)
                        {
                            // pluNo, pluTipi, rafOmru, barkodNo, dara, departmanKodu and grupKodu
                            // also appear in frUrun. This table adds urunID and subeKodu, and each
                            // table's values are copied separately.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frPLU(ID, urunID, subeKodu, pluNo, pluTipi, rafOmru, barkodNo, dara, departmanKodu, grupKodu, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @urunID, @subeKodu, @pluNo, @pluTipi, @rafOmru, @barkodNo, @dara, @departmanKodu, @grupKodu, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_PLU["ID"])           
                            ,Genel.baglanti.SetParameter("@urunID", SqlDbType.BigInt, drSM_PLU["urunID"])           
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_PLU["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@pluNo", SqlDbType.Int, drSM_PLU["pluNo"])                   
                            ,Genel.baglanti.SetParameter("@pluTipi", SqlDbType.Int, drSM_PLU["pluTipi"])                   
                            ,Genel.baglanti.SetParameter("@rafOmru", SqlDbType.Int, drSM_PLU["rafOmru"])                   
                            ,Genel.baglanti.SetParameter("@barkodNo", SqlDbType.Int, drSM_PLU["barkodNo"])
                            ,Genel.baglanti.SetParameter("@dara", SqlDbType.Decimal, drSM_PLU["dara"])
                            ,Genel.baglanti.SetParameter("@departmanKodu", SqlDbType.Int, drSM_PLU["departmanKodu"])
                            ,Genel.baglanti.SetParameter("@grupKodu", SqlDbType.Int, drSM_PLU["grupKodu"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_PLU["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frPLU OFF ", null);
                        LogYaz("S_PLUlar aktarıldı!..");

                        //Sube Urun
                        DataTable dtSM_SubeUrun = new DataTable();
                        // Branch-product links from frSubeUrunleri.
                        Genel.baglanti.dtVeriDoldur(dtSM_SubeUrun, @"SELECT * FROM frSubeUrunleri", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frSubeUrunleri SET IDENTITY_INSERT frSubeUrunleri ON ", null);
                        foreach (DataRow drSM_SubeUrun in dtSM_SubeUrun.Rows)
                        {
                            // Only ID, subeKodu, depoKodu, urunID and transferID are sent, the
                            // fewest columns of any insert in the first group.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frSubeUrunleri(ID, subeKodu, depoKodu, urunID, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @subeKodu, @depoKodu, @urunID, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_SubeUrun["ID"])           
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_SubeUrun["subeKodu"])           
                            ,Genel.baglanti.SetParameter("@depoKodu", SqlDbType.VarChar, drSM_SubeUrun["depoKodu"])                   
                            ,Genel.baglanti.SetParameter("@urunID", SqlDbType.BigInt, drSM_SubeUrun["urunID"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_SubeUrun["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frSubeUrunleri OFF ", null);
                        LogYaz("S_SubeUrunleri aktarıldı!..");

                        //Musteriler
                        DataTable dtSM_Musteriler = new DataTable();
                        // Customer records come from frBayiFirinFabrika, and the log line calls
                        // them Musteriler.
                        Genel.baglanti.dtVeriDoldur(dtSM_Musteriler, @"SELECT * FROM frBayiFirinFabrika", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frBayiFirinFabrika SET IDENTITY_INSERT frBayiFirinFabrika ON ", null);
                        foreach (DataRow drSM_Musteri in dtSM_Musteriler.Rows)
                        {
                            // anaBayiID is copied unchanged, and every ID keeps its source value.
                            // A row that refers to another row of this table by ID therefore still
                            // matches the same row on the POS side.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frBayiFirinFabrika(ID, anaBayiID, firinBayi, unvan, bayiCinsiID, aktifPasif, vergiDairesi, vergiNumarasi, tcKimlikNumarasi, subeKodu, dagitimBirimi, subeAdi, servisSira, kritikSeviye, optimalSeviye, muafiyetGun, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @anaBayiID, @firinBayi, @unvan, @bayiCinsiID, @aktifPasif, @vergiDairesi, @vergiNumarasi, @tcKimlikNumarasi, @subeKodu, @dagitimBirimi, @subeAdi, @servisSira, @kritikSeviye, @optimalSeviye, @muafiyetGun, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Musteri["ID"])           
                            ,Genel.baglanti.SetParameter("@anaBayiID", SqlDbType.BigInt, drSM_Musteri["anaBayiID"])           
                            ,Genel.baglanti.SetParameter("@firinBayi", SqlDbType.VarChar, drSM_Musteri["firinBayi"])                   
                            ,Genel.baglanti.SetParameter("@unvan", SqlDbType.VarChar, drSM_Musteri["unvan"])                   
                            ,Genel.baglanti.SetParameter("@bayiCinsiID", SqlDbType.BigInt, drSM_Musteri["bayiCinsiID"])                   
                            ,Genel.baglanti.SetParameter("@aktifPasif", SqlDbType.Bit, drSM_Musteri["aktifPasif"])                   
                            ,Genel.baglanti.SetParameter("@vergiDairesi", SqlDbType.VarChar, drSM_Musteri["vergiDairesi"])
                            ,Genel.baglanti.SetParameter("@vergiNumarasi", SqlDbType.VarChar, drSM_Musteri["vergiNumarasi"])
                            ,Genel.baglanti.SetParameter("@tcKimlikNumarasi", SqlDbType.VarChar, drSM_Musteri["tcKimlikNumarasi"])
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Musteri["subeKodu"])
                            ,Genel.baglanti.SetParameter("@dagitimBirimi", SqlDbType.VarChar, drSM_Musteri["dagitimBirimi"])
                            ,Genel.baglanti.SetParameter("@subeAdi", SqlDbType.VarChar, drSM_Musteri["subeAdi"])
                            ,Genel.baglanti.SetParameter("@servisSira", SqlDbType.Int, drSM_Musteri["servisSira"])
                            ,Genel.baglanti.SetParameter("@kritikSeviye", SqlDbType.Decimal, drSM_Musteri["kritikSeviye"])
                            ,Genel.baglanti.SetParameter("@optimalSeviye", SqlDbType.Decimal, drSM_Musteri["optimalSeviye"])
                            ,Genel.baglanti.SetParameter("@muafiyetGun", SqlDbType.Int, drSM_Musteri["muafiyetGun"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Musteri["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frBayiFirinFabrika OFF ", null);
                        LogYaz("S_Musteriler aktarıldı!..");

                        //Bakiye
                        DataTable dtSM_Bakiyeler = new DataTable();
                        // Balances from frBakiye, keyed by bId.
                        Genel.baglanti.dtVeriDoldur(dtSM_Bakiyeler, @"SELECT * FROM frBakiye", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frBakiye SET IDENTITY_INSERT frBakiye ON ", null);
                        foreach (DataRow drSM_Bakiye in dtSM_Bakiyeler.Rows)
                        {
                            // The row holds twelve period pairs, bPeriod01Borc and bPeriod01Alacak
                            // through bPeriod12Borc and bPeriod12Alacak. It also holds the period
                            // 13 totals and the opening amounts, all sent as Decimal. bStatu goes
                            // as SmallInt and bSonIslemTarihi as VarChar. A new column has to be
                            // added to the column list, the VALUES list and the parameter array
                            // alike.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frBakiye(bId, bTip, bTipId, bTipText, bIslemYili, bSonIslemTarihi, bPeriod01Borc, bPeriod01Alacak, bPeriod02Borc, bPeriod02Alacak, bPeriod03Borc, bPeriod03Alacak, bPeriod04Borc, bPeriod04Alacak, bPeriod05Borc, bPeriod05Alacak, bPeriod06Borc, bPeriod06Alacak, bPeriod07Borc, bPeriod07Alacak, bPeriod08Borc, bPeriod08Alacak, bPeriod09Borc, bPeriod09Alacak, bPeriod10Borc, bPeriod10Alacak, bPeriod11Borc, bPeriod11Alacak, bPeriod12Borc, bPeriod12Alacak, bPeriod13ToplamBorc, bPeriod13ToplamAlacak, bStatu, bUser, bChangeUser, bAcilisBorc, bAcilisAlacak, subeKodu, acilisTarihi, transferID) 
                                                                   OUTPUT INSERTED.bId VALUES(@bId, @bTip, @bTipId, @bTipText, @bIslemYili, @bSonIslemTarihi, @bPeriod01Borc, @bPeriod01Alacak, @bPeriod02Borc, @bPeriod02Alacak, @bPeriod03Borc, @bPeriod03Alacak, @bPeriod04Borc, @bPeriod04Alacak, @bPeriod05Borc, @bPeriod05Alacak, @bPeriod06Borc, @bPeriod06Alacak, @bPeriod07Borc, @bPeriod07Alacak, @bPeriod08Borc, @bPeriod08Alacak, @bPeriod09Borc, @bPeriod09Alacak, @bPeriod10Borc, @bPeriod10Alacak, @bPeriod11Borc, @bPeriod11Alacak, @bPeriod12Borc, @bPeriod12Alacak, @bPeriod13ToplamBorc, @bPeriod13ToplamAlacak, @bStatu, @bUser, @bChangeUser, @bAcilisBorc, @bAcilisAlacak, @subeKodu, @acilisTarihi, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@bId", SqlDbType.BigInt, drSM_Bakiye["bId"])           
                            ,Genel.baglanti.SetParameter("@bTip", SqlDbType.VarChar, drSM_Bakiye["bTip"])           
                            ,Genel.baglanti.SetParameter("@bTipId", SqlDbType.BigInt, drSM_Bakiye["bTipId"])                   
                            ,Genel.baglanti.SetParameter("@bTipText", SqlDbType.VarChar, drSM_Bakiye["bTipText"])                   
                            ,Genel.baglanti.SetParameter("@bIslemYili", SqlDbType.Int, drSM_Bakiye["bIslemYili"])                   
                            ,Genel.baglanti.SetParameter("@bSonIslemTarihi", SqlDbType.VarChar, drSM_Bakiye["bSonIslemTarihi"])                   
                            ,Genel.baglanti.SetParameter("@bPeriod01Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod01Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod01Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod01Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod02Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod02Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod02Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod02Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod03Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod03Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod03Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod03Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod04Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod04Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod04Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod04Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod05Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod05Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod05Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod05Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod06Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod06Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod06Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod06Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod07Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod07Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod07Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod07Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod08Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod08Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod08Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod08Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod09Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod09Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod09Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod09Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod10Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod10Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod10Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod10Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod11Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod11Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod11Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod11Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod12Borc", SqlDbType.Decimal, drSM_Bakiye["bPeriod12Borc"])
                            ,Genel.baglanti.SetParameter("@bPeriod12Alacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod12Alacak"])
                            ,Genel.baglanti.SetParameter("@bPeriod13ToplamBorc", SqlDbType.Decimal, drSM_Bakiye["bPeriod13ToplamBorc"])
                            ,Genel.baglanti.SetParameter("@bPeriod13ToplamAlacak", SqlDbType.Decimal, drSM_Bakiye["bPeriod13ToplamAlacak"])
                            ,Genel.baglanti.SetParameter("@bStatu", SqlDbType.SmallInt, drSM_Bakiye["bStatu"])
                            ,Genel.baglanti.SetParameter("@bUser", SqlDbType.VarChar, drSM_Bakiye["bUser"])
                            ,Genel.baglanti.SetParameter("@bChangeUser", SqlDbType.VarChar, drSM_Bakiye["bChangeUser"])
                            ,Genel.baglanti.SetParameter("@bAcilisBorc", SqlDbType.Decimal, drSM_Bakiye["bAcilisBorc"])
                            ,Genel.baglanti.SetParameter("@bAcilisAlacak", SqlDbType.Decimal, drSM_Bakiye["bAcilisAlacak"])
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drSM_Bakiye["subeKodu"])
                            ,Genel.baglanti.SetParameter("@acilisTarihi", SqlDbType.DateTime, drSM_Bakiye["acilisTarihi"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Bakiye["bId"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frBakiye OFF ", null);
                        LogYaz("S_Bakiyeler aktarıldı!..");

                        //Adres
                        DataTable dtSM_Adresler = new DataTable();
                        // Customer addresses from frBayiAdres, keyed by adresID.
                        Genel.baglanti.dtVeriDoldur(dtSM_Adresler, @"SELECT * FROM frBayiAdres", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frBayiAdres SET IDENTITY_INSERT frBayiAdres ON ", null);
                        foreach (DataRow drSM_Adres in dtSM_Adresler.Rows)
                        {
                            // bayiIDFK is copied unchanged. Because frBayiFirinFabrika was copied
                            // earlier with its IDs kept, a value that matched a customer ID on the
                            // main side matches the same ID here.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frBayiAdres(adresID, bayiIDFK, Adres, Semt, Ilce, Sehir, fatura, irsaliye, transferID) 
                                                                   OUTPUT INSERTED.adresID VALUES(@adresID, @bayiIDFK, @Adres, @Semt, @Ilce, @Sehir, @fatura, @irsaliye, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@adresID", SqlDbType.BigInt, drSM_Adres["adresID"])           
                            ,Genel.baglanti.SetParameter("@bayiIDFK", SqlDbType.BigInt, drSM_Adres["bayiIDFK"])           
                            ,Genel.baglanti.SetParameter("@Adres", SqlDbType.VarChar, drSM_Adres["Adres"])                   
                            ,Genel.baglanti.SetParameter("@Semt", SqlDbType.VarChar, drSM_Adres["Semt"])                   
                            ,Genel.baglanti.SetParameter("@Ilce", SqlDbType.VarChar, drSM_Adres["Ilce"])                   
                            ,Genel.baglanti.SetParameter("@Sehir", SqlDbType.VarChar, drSM_Adres["Sehir"])                   
                            ,Genel.baglanti.SetParameter("@fatura", SqlDbType.Bit, drSM_Adres["fatura"])
                            ,Genel.baglanti.SetParameter("@irsaliye", SqlDbType.Bit, drSM_Adres["irsaliye"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Adres["adresID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frBayiAdres OFF ", null);
                        LogYaz("S_MusteriAdresleri aktarıldı!..");

                        //İletişim
                        DataTable dtSM_Iletisimler = new DataTable();
                        // Contact entries from frBayiIletisim, keyed by ID.
                        Genel.baglanti.dtVeriDoldur(dtSM_Iletisimler, @"SELECT * FROM frBayiIletisim", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frBayiIletisim SET IDENTITY_INSERT frBayiIletisim ON ", null);
                        foreach (DataRow drSM_Iletisim in dtSM_Iletisimler.Rows)
                        {
                            // bayiFirinID and sabitIDFK are copied unchanged as BigInt. iletisim
                            // and ozelNot go as VarChar.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frBayiIletisim(ID, bayiFirinID, sabitIDFK, iletisim, ozelNot, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @bayiFirinID, @sabitIDFK, @iletisim, @ozelNot, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_Iletisim["ID"])           
                            ,Genel.baglanti.SetParameter("@bayiFirinID", SqlDbType.BigInt, drSM_Iletisim["bayiFirinID"])           
                            ,Genel.baglanti.SetParameter("@sabitIDFK", SqlDbType.BigInt, drSM_Iletisim["sabitIDFK"])                   
                            ,Genel.baglanti.SetParameter("@iletisim", SqlDbType.VarChar, drSM_Iletisim["iletisim"])                   
                            ,Genel.baglanti.SetParameter("@ozelNot", SqlDbType.VarChar, drSM_Iletisim["ozelNot"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_Iletisim["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frBayiIletisim OFF ", null);
                        LogYaz("S_Musteriİletişimleri aktarıldı!..");

                        //Musteri Alis
                        DataTable dtSM_MusteriAlislar = new DataTable();
                        // Customer purchase terms from frBayiAlis, keyed by ID.
                        Genel.baglanti.dtVeriDoldur(dtSM_MusteriAlislar, @"SELECT * FROM frBayiAlis", null);
                        Genel.baglantiPOS.TekDeger(@"DELETE FROM frBayiAlis SET IDENTITY_INSERT frBayiAlis ON ", null);
                        foreach (DataRow drSM_MusteriAlis in dtSM_MusteriAlislar.Rows)
                        {
                            // gecerlilikBaslangic and gecerlilikBitis go as SmallDateTime. That
                            // type keeps only minutes and has a narrower range than DateTime, so
                            // seconds are rounded and an out-of-range date makes the insert throw.
                            // The Bit flags aktif, siparis and kdvDahil and the Decimal prices are
                            // passed straight from the row.
                            Genel.baglantiPOS.TekDeger(@"INSERT INTO frBayiAlis(ID, aktif, siparis, bayiID, urunIDFK, urunPerakendeFiyat, alisFiyati, kdvDahil, ondalik, gecerlilikBaslangic, gecerlilikBitis, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @aktif, @siparis, @bayiID, @urunIDFK, @urunPerakendeFiyat, @alisFiyati, @kdvDahil, @ondalik, @gecerlilikBaslangic, @gecerlilikBitis, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drSM_MusteriAlis["ID"])           
                            ,Genel.baglanti.SetParameter("@aktif", SqlDbType.Bit, drSM_MusteriAlis["aktif"])   
                            ,Genel.baglanti.SetParameter("@siparis", SqlDbType.Bit, drSM_MusteriAlis["siparis"])                   
                            ,Genel.baglanti.SetParameter("@bayiID", SqlDbType.BigInt, drSM_MusteriAlis["bayiID"])                   
                            ,Genel.baglanti.SetParameter("@urunIDFK", SqlDbType.BigInt, drSM_MusteriAlis["urunIDFK"])                       
                            ,Genel.baglanti.SetParameter("@urunPerakendeFiyat", SqlDbType.Decimal, drSM_MusteriAlis["urunPerakendeFiyat"])       
                            ,Genel.baglanti.SetParameter("@alisFiyati", SqlDbType.Decimal, drSM_MusteriAlis["alisFiyati"])
                            ,Genel.baglanti.SetParameter("@kdvDahil", SqlDbType.Bit, drSM_MusteriAlis["kdvDahil"])
                            ,Genel.baglanti.SetParameter("@ondalik", SqlDbType.Decimal, drSM_MusteriAlis["ondalik"])
                            ,Genel.baglanti.SetParameter("@gecerlilikBaslangic", SqlDbType.SmallDateTime, drSM_MusteriAlis["gecerlilikBaslangic"])
                            ,Genel.baglanti.SetParameter("@gecerlilikBitis", SqlDbType.SmallDateTime, drSM_MusteriAlis["gecerlilikBitis"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drSM_MusteriAlis["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(@"SET IDENTITY_INSERT frBayiAlis OFF ", null);
                        LogYaz("S_Bayi Alışları aktarıldı!..");


                        //Firma Kodu
                        DataTable dtM_Firmalar = new DataTable();
                        // From here on, every call passes BaglantiTipi.Merkez to the connection
                        // methods. Rows still move from Genel.baglanti to Genel.baglantiPOS, and
                        // the log lines switch to the M_ prefix.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Firmalar, @"SELECT * FROM frFirmalar", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frFirmalar SET IDENTITY_INSERT frFirmalar ON ", null);
                        foreach (DataRow drM_Firma in dtM_Firmalar.Rows)
                        {
                            // Company rows from frFirmalar. baslangicYili goes as VarChar, like
                            // the address and tax fields.
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frFirmalar(ID, firmaKodu, firmaUnvani, adres, il, ilce, telefon, fax, vergiDairesi, vergiNumarasi, baslangicYili, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @firmaKodu, @firmaUnvani, @adres, @il, @ilce, @telefon, @fax, @vergiDairesi, @vergiNumarasi, @baslangicYili, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drM_Firma["ID"])           
                            ,Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Firma["firmaKodu"])           
                            ,Genel.baglanti.SetParameter("@firmaUnvani", SqlDbType.VarChar, drM_Firma["firmaUnvani"])           
                            ,Genel.baglanti.SetParameter("@adres", SqlDbType.VarChar, drM_Firma["adres"])                   
                            ,Genel.baglanti.SetParameter("@il", SqlDbType.VarChar, drM_Firma["il"])                   
                            ,Genel.baglanti.SetParameter("@ilce", SqlDbType.VarChar, drM_Firma["ilce"])                   
                            ,Genel.baglanti.SetParameter("@telefon", SqlDbType.VarChar, drM_Firma["telefon"])                   
                            ,Genel.baglanti.SetParameter("@fax", SqlDbType.VarChar, drM_Firma["fax"])                   
                            ,Genel.baglanti.SetParameter("@vergiDairesi", SqlDbType.VarChar, drM_Firma["vergiDairesi"])
                            ,Genel.baglanti.SetParameter("@vergiNumarasi", SqlDbType.VarChar, drM_Firma["vergiNumarasi"])
                            ,Genel.baglanti.SetParameter("@baslangicYili", SqlDbType.VarChar, drM_Firma["baslangicYili"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Firma["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"SET IDENTITY_INSERT frFirmalar OFF ", null);
                        LogYaz("M_Firmalar aktarıldı!..");

                        //Şubeler
                        DataTable dtM_Subeler = new DataTable();
                        // Branches from frSubeler. Each row carries firmaKodu and subeKodu as
                        // VarChar codes next to its numeric ID.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Subeler, @"SELECT * FROM frSubeler", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frSubeler SET IDENTITY_INSERT frSubeler ON ", null);
                        foreach (DataRow drM_Sube in dtM_Subeler.Rows)
                        {
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frSubeler(ID, firmaKodu, subeKodu, subeUnvani, adres, il, ilce, telefon, fax, vergiDairesi, vergiNumarasi, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @firmaKodu, @subeKodu, @subeUnvani, @adres, @il, @ilce, @telefon, @fax, @vergiDairesi, @vergiNumarasi, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drM_Sube["ID"])           
                            ,Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Sube["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Sube["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@subeUnvani", SqlDbType.VarChar, drM_Sube["subeUnvani"])           
                            ,Genel.baglanti.SetParameter("@adres", SqlDbType.VarChar, drM_Sube["adres"])                   
                            ,Genel.baglanti.SetParameter("@il", SqlDbType.VarChar, drM_Sube["il"])                   
                            ,Genel.baglanti.SetParameter("@ilce", SqlDbType.VarChar, drM_Sube["ilce"])                   
                            ,Genel.baglanti.SetParameter("@telefon", SqlDbType.VarChar, drM_Sube["telefon"])                   
                            ,Genel.baglanti.SetParameter("@fax", SqlDbType.VarChar, drM_Sube["fax"])                   
                            ,Genel.baglanti.SetParameter("@vergiDairesi", SqlDbType.VarChar, drM_Sube["vergiDairesi"])
                            ,Genel.baglanti.SetParameter("@vergiNumarasi", SqlDbType.VarChar, drM_Sube["vergiNumarasi"])
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Sube["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"SET IDENTITY_INSERT frSubeler OFF ", null);
                        LogYaz("M_Subeler aktarıldı!..");

                        //Depolar
                        DataTable dtM_Depolar = new DataTable();
                        // Stores from frDepo, keyed by ID and carrying firmaKodu, subeKodu and
                        // depoKodu.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Depolar, @"SELECT * FROM frDepo", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frDepo SET IDENTITY_INSERT frDepo ON ", null);
                        foreach (DataRow drM_Depo in dtM_Depolar.Rows)
                        {
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frDepo(ID, firmaKodu, subeKodu, depoKodu, depoAciklama, adres, il, ilce, telefon, fax, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @firmaKodu, @subeKodu, @depoKodu, @depoAciklama, @adres, @il, @ilce, @telefon, @fax, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drM_Depo["ID"])           
                            ,Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Depo["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Depo["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@depoKodu", SqlDbType.VarChar, drM_Depo["depoKodu"])           
                            ,Genel.baglanti.SetParameter("@depoAciklama", SqlDbType.VarChar, drM_Depo["depoAciklama"])                   
                            ,Genel.baglanti.SetParameter("@adres", SqlDbType.VarChar, drM_Depo["adres"])                   
                            ,Genel.baglanti.SetParameter("@il", SqlDbType.VarChar, drM_Depo["il"])                   
                            ,Genel.baglanti.SetParameter("@ilce", SqlDbType.VarChar, drM_Depo["ilce"])                   
                            ,Genel.baglanti.SetParameter("@telefon", SqlDbType.VarChar, drM_Depo["telefon"])                                        
                            ,Genel.baglanti.SetParameter("@fax", SqlDbType.VarChar, drM_Depo["fax"])                                        
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Depo["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"SET IDENTITY_INSERT frDepo OFF ", null);
                        LogYaz("M_Depolar aktarıldı!..");

                        //Kasa
                        DataTable dtM_Kasalar = new DataTable();
                        // Tills from frPOSKasa: firmaKodu, subeKodu and kasaKodu, plus ID and
                        // transferID.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Kasalar, @"SELECT * FROM frPOSKasa", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frPOSKasa SET IDENTITY_INSERT frPOSKasa ON ", null);
                        foreach (DataRow drM_Kasa in dtM_Kasalar.Rows)
                        {
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frPOSKasa(ID, firmaKodu, subeKodu, kasaKodu, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @firmaKodu, @subeKodu, @kasaKodu, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drM_Kasa["ID"])           
                            ,Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Kasa["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Kasa["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@kasaKodu", SqlDbType.VarChar, drM_Kasa["kasaKodu"])                   
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Kasa["ID"])                               
                        });
                        }
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"SET IDENTITY_INSERT frPOSKasa OFF ", null);
                        LogYaz("M_Kasalar aktarıldı!..");

                        //Kullanıcılar
                        DataTable dtM_Kullanicilar = new DataTable();
                        // Users from frUser. parola, yetkiAlani and etkiAlani are copied exactly
                        // as the main side stores them.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Kullanicilar, @"SELECT * FROM frUser", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frUser SET IDENTITY_INSERT frUser ON ", null);
                        foreach (DataRow drM_Kullanici in dtM_Kullanicilar.Rows)
                        {
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frUser(ID, firmaKodu, subeKodu, kullaniciKodu, yetkiAlani, etkiAlani, parola, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@ID, @firmaKodu, @subeKodu, @kullaniciKodu, @yetkiAlani, @etkiAlani, @parola, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@ID", SqlDbType.BigInt, drM_Kullanici["ID"])           
                            ,Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Kullanici["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Kullanici["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@kullaniciKodu", SqlDbType.VarChar, drM_Kullanici["kullaniciKodu"])                                   
                            ,Genel.baglanti.SetParameter("@yetkiAlani", SqlDbType.VarChar, drM_Kullanici["yetkiAlani"])                                   
                            ,Genel.baglanti.SetParameter("@etkiAlani", SqlDbType.VarChar, drM_Kullanici["etkiAlani"])                                                       
                            ,Genel.baglanti.SetParameter("@parola", SqlDbType.VarChar, drM_Kullanici["parola"])                                                       
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Kullanici["ID"])                               
                        });
                        }
                        // This OFF closes the last block that uses IDENTITY_INSERT. The three
                        // tables after it insert without explicit keys.
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"SET IDENTITY_INSERT frUser OFF ", null);

                        LogYaz("M_Kullanıcılar aktarıldı!..");

                        //Parametreler
                        DataTable dtM_Parametreler = new DataTable();
                        // frParametreler is cleared with a plain DELETE and no IDENTITY_INSERT,
                        // because its INSERT leaves the ID column out.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Parametreler, @"SELECT * FROM frParametreler", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frParametreler", null);
                        // A main database holding one parameter row per branch gives one POS row
                        // per branch. An empty source leaves the POS table with no rows.
                        foreach (DataRow drM_Parametre in dtM_Parametreler.Rows)
                        {
                            // The POS side gives each row a new ID, and OUTPUT returns that new
                            // value. DELETE does not reset the identity seed, so new IDs continue
                            // past the last one the table issued. A source row with ID 3 may
                            // arrive as ID 120, but always with transferID 3. Most columns go as
                            // Bit. kuponBirimFiyati goes as Decimal, TezgahSalonID as BigInt, the
                            // price and time settings as Int, and the code and port settings as
                            // VarChar.
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frParametreler(firmaKodu, subeKodu, kuponBirimFiyati, eldeKalanOtomatik, topluFiyatDegistirme, kasiyerSatisIptali, kasiyerRaporlariGorsun, bayatDagitimdan, HugineBarkodGonder, AnlikYazarKasaBaglantisi, TezgahKasasiniOtomatikAktar, CallerIDKullan, urunNosuPludan, SoforeVerilenOtomatik, KasaDevriKullan, OnEkDensi, OnEkBizerba, OnEkCAS, PosKasaAcigiPersonele, POSGunlukKasayaOtomatik, SevkiyatTeraziPortu, AktarimdaIadeDus, UretimEmrindeBirim, puantajOtomatik, aktarimdaFaturaKisminiSil, hesapKapamadaOdemePenceresi, iptalIsareti, odemedeFisYazdir, POSMusterisiSubesiz, masaHesapKapamadaOdemePenceresi, masaOdemedeFisYazdir, bayatiUretimdenDus, merkezKasaSubesi, bakiyeUretimden, vardiyaliCalisma, SubeTransferOtomatikOnay, TezgahSalonID, DensiBarkodBaslangic, UretimdeDepo, DisaridakiSubelerAninda, RecetedeTumUrunler, MasaSatistaSalon, MobilAracYukleme, MobilAracYuklemeTekServis, POSAltKategori, Birim2, sevkiyatiUretimdenDus, KisiSayisi, BarkodBasilaniEngelle, MasaAltKategori, ServisAltKategori, SatisFiyat, AlisFiyat, MasaSonIslemSuresi, MasaSonIslemAlarm, SiparisBirimDonusturme, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@firmaKodu, @subeKodu, @kuponBirimFiyati, @eldeKalanOtomatik, @topluFiyatDegistirme, @kasiyerSatisIptali, @kasiyerRaporlariGorsun, @bayatDagitimdan, @HugineBarkodGonder, @AnlikYazarKasaBaglantisi, @TezgahKasasiniOtomatikAktar, @CallerIDKullan, @urunNosuPludan, @SoforeVerilenOtomatik, @KasaDevriKullan, @OnEkDensi, @OnEkBizerba, @OnEkCAS, @PosKasaAcigiPersonele, @POSGunlukKasayaOtomatik, @SevkiyatTeraziPortu, @AktarimdaIadeDus, @UretimEmrindeBirim, @puantajOtomatik, @aktarimdaFaturaKisminiSil, @hesapKapamadaOdemePenceresi, @iptalIsareti, @odemedeFisYazdir, @POSMusterisiSubesiz, @masaHesapKapamadaOdemePenceresi, @masaOdemedeFisYazdir, @bayatiUretimdenDus, @merkezKasaSubesi, @bakiyeUretimden, @vardiyaliCalisma, @SubeTransferOtomatikOnay, @TezgahSalonID, @DensiBarkodBaslangic, @UretimdeDepo, @DisaridakiSubelerAninda, @RecetedeTumUrunler, @MasaSatistaSalon, @MobilAracYukleme, @MobilAracYuklemeTekServis, @POSAltKategori, @Birim2, @sevkiyatiUretimdenDus, @KisiSayisi, @BarkodBasilaniEngelle, @MasaAltKategori, @ServisAltKategori, @SatisFiyat, @AlisFiyat, @MasaSonIslemSuresi, @MasaSonIslemAlarm, @SiparisBirimDonusturme, @transferID) ", new SqlParameter[]{
                             Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Parametre["firmaKodu"])
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Parametre["subeKodu"])
                            ,Genel.baglanti.SetParameter("@kuponBirimFiyati", SqlDbType.Decimal, drM_Parametre["kuponBirimFiyati"])              
                            ,Genel.baglanti.SetParameter("@eldeKalanOtomatik", SqlDbType.Bit, drM_Parametre["eldeKalanOtomatik"])              
                            ,Genel.baglanti.SetParameter("@topluFiyatDegistirme", SqlDbType.Bit, drM_Parametre["topluFiyatDegistirme"])              
                            ,Genel.baglanti.SetParameter("@kasiyerSatisIptali", SqlDbType.Bit, drM_Parametre["kasiyerSatisIptali"])              
                            ,Genel.baglanti.SetParameter("@kasiyerRaporlariGorsun", SqlDbType.Bit, drM_Parametre["kasiyerRaporlariGorsun"])              
                            ,Genel.baglanti.SetParameter("@bayatDagitimdan", SqlDbType.Bit, drM_Parametre["bayatDagitimdan"])              
                            ,Genel.baglanti.SetParameter("@HugineBarkodGonder", SqlDbType.Bit, drM_Parametre["HugineBarkodGonder"])              
                            ,Genel.baglanti.SetParameter("@AnlikYazarKasaBaglantisi", SqlDbType.Bit, drM_Parametre["AnlikYazarKasaBaglantisi"])              
                            ,Genel.baglanti.SetParameter("@TezgahKasasiniOtomatikAktar", SqlDbType.Bit, drM_Parametre["TezgahKasasiniOtomatikAktar"])              
                            ,Genel.baglanti.SetParameter("@CallerIDKullan", SqlDbType.Bit, drM_Parametre["CallerIDKullan"])              
                            ,Genel.baglanti.SetParameter("@urunNosuPludan", SqlDbType.VarChar, drM_Parametre["urunNosuPludan"])              
                            ,Genel.baglanti.SetParameter("@SoforeVerilenOtomatik", SqlDbType.Bit, drM_Parametre["SoforeVerilenOtomatik"])              
                            ,Genel.baglanti.SetParameter("@KasaDevriKullan", SqlDbType.Bit, drM_Parametre["KasaDevriKullan"])              
                            ,Genel.baglanti.SetParameter("@OnEkDensi", SqlDbType.VarChar, drM_Parametre["OnEkDensi"])              
                            ,Genel.baglanti.SetParameter("@OnEkBizerba", SqlDbType.VarChar, drM_Parametre["OnEkBizerba"])              
                            ,Genel.baglanti.SetParameter("@OnEkCAS", SqlDbType.VarChar, drM_Parametre["OnEkCAS"])              
                            ,Genel.baglanti.SetParameter("@PosKasaAcigiPersonele", SqlDbType.Bit, drM_Parametre["PosKasaAcigiPersonele"])              
                            ,Genel.baglanti.SetParameter("@POSGunlukKasayaOtomatik", SqlDbType.Bit, drM_Parametre["POSGunlukKasayaOtomatik"])              
                            ,Genel.baglanti.SetParameter("@SevkiyatTeraziPortu", SqlDbType.VarChar, drM_Parametre["SevkiyatTeraziPortu"])              
                            ,Genel.baglanti.SetParameter("@AktarimdaIadeDus", SqlDbType.Bit, drM_Parametre["AktarimdaIadeDus"])              
                            ,Genel.baglanti.SetParameter("@UretimEmrindeBirim", SqlDbType.Bit, drM_Parametre["UretimEmrindeBirim"])              
                            ,Genel.baglanti.SetParameter("@puantajOtomatik", SqlDbType.Bit, drM_Parametre["puantajOtomatik"])              
                            ,Genel.baglanti.SetParameter("@aktarimdaFaturaKisminiSil", SqlDbType.Bit, drM_Parametre["aktarimdaFaturaKisminiSil"])              
                            ,Genel.baglanti.SetParameter("@hesapKapamadaOdemePenceresi", SqlDbType.Bit, drM_Parametre["hesapKapamadaOdemePenceresi"])              
                            ,Genel.baglanti.SetParameter("@iptalIsareti", SqlDbType.VarChar, drM_Parametre["iptalIsareti"])              
                            ,Genel.baglanti.SetParameter("@odemedeFisYazdir", SqlDbType.Bit, drM_Parametre["odemedeFisYazdir"])              
                            ,Genel.baglanti.SetParameter("@POSMusterisiSubesiz", SqlDbType.Bit, drM_Parametre["POSMusterisiSubesiz"])              
                            ,Genel.baglanti.SetParameter("@masaHesapKapamadaOdemePenceresi", SqlDbType.Bit, drM_Parametre["masaHesapKapamadaOdemePenceresi"])              
                            ,Genel.baglanti.SetParameter("@masaOdemedeFisYazdir", SqlDbType.Bit, drM_Parametre["masaOdemedeFisYazdir"])              
                            ,Genel.baglanti.SetParameter("@bayatiUretimdenDus", SqlDbType.Bit, drM_Parametre["bayatiUretimdenDus"])              
                            ,Genel.baglanti.SetParameter("@merkezKasaSubesi", SqlDbType.VarChar, drM_Parametre["merkezKasaSubesi"])              
                            ,Genel.baglanti.SetParameter("@bakiyeUretimden", SqlDbType.Bit, drM_Parametre["bakiyeUretimden"])              
                            ,Genel.baglanti.SetParameter("@vardiyaliCalisma", SqlDbType.Bit, drM_Parametre["vardiyaliCalisma"])              
                            ,Genel.baglanti.SetParameter("@SubeTransferOtomatikOnay", SqlDbType.Bit, drM_Parametre["SubeTransferOtomatikOnay"])              
                            ,Genel.baglanti.SetParameter("@TezgahSalonID", SqlDbType.BigInt, drM_Parametre["TezgahSalonID"])              
                            ,Genel.baglanti.SetParameter("@DensiBarkodBaslangic", SqlDbType.Bit, drM_Parametre["DensiBarkodBaslangic"])              
                            ,Genel.baglanti.SetParameter("@UretimdeDepo", SqlDbType.Bit, drM_Parametre["UretimdeDepo"])              
                            ,Genel.baglanti.SetParameter("@DisaridakiSubelerAninda", SqlDbType.Bit, drM_Parametre["DisaridakiSubelerAninda"])              
                            ,Genel.baglanti.SetParameter("@RecetedeTumUrunler", SqlDbType.Bit, drM_Parametre["RecetedeTumUrunler"])              
                            ,Genel.baglanti.SetParameter("@MasaSatistaSalon", SqlDbType.Bit, drM_Parametre["MasaSatistaSalon"])              
                            ,Genel.baglanti.SetParameter("@MobilAracYukleme", SqlDbType.Bit, drM_Parametre["MobilAracYukleme"])              
                            ,Genel.baglanti.SetParameter("@MobilAracYuklemeTekServis", SqlDbType.Bit, drM_Parametre["MobilAracYuklemeTekServis"])              
                            ,Genel.baglanti.SetParameter("@POSAltKategori", SqlDbType.Bit, drM_Parametre["POSAltKategori"])              
                            ,Genel.baglanti.SetParameter("@Birim2", SqlDbType.Bit, drM_Parametre["Birim2"])              
                            ,Genel.baglanti.SetParameter("@sevkiyatiUretimdenDus", SqlDbType.Bit, drM_Parametre["sevkiyatiUretimdenDus"])              
                            ,Genel.baglanti.SetParameter("@KisiSayisi", SqlDbType.Bit, drM_Parametre["KisiSayisi"])              
                            ,Genel.baglanti.SetParameter("@BarkodBasilaniEngelle", SqlDbType.Bit, drM_Parametre["BarkodBasilaniEngelle"])              
                            ,Genel.baglanti.SetParameter("@MasaAltKategori", SqlDbType.Bit, drM_Parametre["MasaAltKategori"])              
                            ,Genel.baglanti.SetParameter("@ServisAltKategori", SqlDbType.Bit, drM_Parametre["ServisAltKategori"])              
                            ,Genel.baglanti.SetParameter("@SatisFiyat", SqlDbType.Int, drM_Parametre["SatisFiyat"])              
                            ,Genel.baglanti.SetParameter("@AlisFiyat", SqlDbType.Int, drM_Parametre["AlisFiyat"])              
                            ,Genel.baglanti.SetParameter("@MasaSonIslemSuresi", SqlDbType.Int, drM_Parametre["MasaSonIslemSuresi"])              
                            ,Genel.baglanti.SetParameter("@MasaSonIslemAlarm", SqlDbType.Int, drM_Parametre["MasaSonIslemAlarm"])              
                            ,Genel.baglanti.SetParameter("@SiparisBirimDonusturme", SqlDbType.Bit, drM_Parametre["SiparisBirimDonusturme"])              
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Parametre["ID"])                               
                        });
                        }

                        // No IDENTITY_INSERT was turned on for this table, so there is no OFF
                        // before the log line.
                        LogYaz("M_Parametreler aktarıldı!..");

                        //Ayarlar
                        DataTable dtM_Ayarlar = new DataTable();
                        // Settings rows from frAyarlar, copied the same way as frParametreler: a
                        // plain DELETE, new POS IDs, and the source ID kept only in transferID.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Ayarlar, @"SELECT * FROM frAyarlar", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frAyarlar", null);
                        foreach (DataRow drM_Ayar in dtM_Ayarlar.Rows)
                        {
                            // Each row is a parametre and deger pair scoped by firmaKodu and
                            // subeKodu, all sent as VarChar.
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frAyarlar(firmaKodu, subeKodu, parametre, deger, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@firmaKodu, @subeKodu, @parametre, @deger, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Ayar["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Ayar["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@parametre", SqlDbType.VarChar, drM_Ayar["parametre"])                   
                            ,Genel.baglanti.SetParameter("@deger", SqlDbType.VarChar, drM_Ayar["deger"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Ayar["ID"])                               
                        });
                        }
                        LogYaz("M_Ayarlar aktarıldı!..");

                        //Yetkiler
                        DataTable dtM_Yetkiler = new DataTable();
                        // Permission rows from frYetki, the last table. They use the same keyless
                        // insert as the two tables before it.
                        Genel.baglanti.dtVeriDoldur(BaglantiTipi.Merkez, dtM_Yetkiler, @"SELECT * FROM frYetki", null);
                        Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"DELETE FROM frYetki", null);
                        foreach (DataRow drM_Yetki in dtM_Yetkiler.Rows)
                        {
                            // okuma, yazma and silme are the three Bit flags for each pair of
                            // kullanici and yetkiID. yetkiID goes as Int.
                            Genel.baglantiPOS.TekDeger(BaglantiTipi.Merkez, @"INSERT INTO frYetki(firmaKodu, subeKodu, kullanici, yetkiID, okuma, yazma, silme, transferID) 
                                                                   OUTPUT INSERTED.ID VALUES(@firmaKodu, @subeKodu, @kullanici, @yetkiID, @okuma, @yazma, @silme, @transferID) ", new SqlParameter[]{ 
                             Genel.baglanti.SetParameter("@firmaKodu", SqlDbType.VarChar, drM_Yetki["firmaKodu"])   
                            ,Genel.baglanti.SetParameter("@subeKodu", SqlDbType.VarChar, drM_Yetki["subeKodu"])                   
                            ,Genel.baglanti.SetParameter("@kullanici", SqlDbType.VarChar, drM_Yetki["kullanici"])                   
                            ,Genel.baglanti.SetParameter("@yetkiID", SqlDbType.Int, drM_Yetki["yetkiID"])                               
                            ,Genel.baglanti.SetParameter("@okuma", SqlDbType.Bit, drM_Yetki["okuma"])                               
                            ,Genel.baglanti.SetParameter("@yazma", SqlDbType.Bit, drM_Yetki["yazma"])                               
                            ,Genel.baglanti.SetParameter("@silme", SqlDbType.Bit, drM_Yetki["silme"])                               
                            ,Genel.baglanti.SetParameter("@transferID", SqlDbType.BigInt, drM_Yetki["ID"])                               
                        });
                        }
                        LogYaz("M_Yetkiler aktarıldı!..");

                        // Written only when every block above finished.
                        LogYaz("SM_Aktarımlar tamamlandı!..");
                    }
                    catch (Exception ex)
                    {
                        // The blocks run in a fixed order, so the last S_ or M_ line logged before
                        // this error shows which tables were fully copied. The one after it is the
                        // table that failed.
                        LogYaz("SM_Aktarımlar yeniden yapılırken hata:" + ex.ToString());
                    }
                    break;
                case 139:
                    // Sending 139 again leaves the flag true, unlike 129, which would flip it
                    // back.
                    tcpyaz = true;
                    break;
                case 140:
                    // Clears the flag regardless of its previous value. Nothing is stored, so
                    // OnStart starts it as false again.
                    tcpyaz = false;
                    break;
                case 141:
                    tezgahToplamYazma = true;
                    // The value goes both to the field and to the saved settings. OnStart compares
                    // the stored string with "1", so the "1" written here is exactly what turns
                    // the flag back on after a restart.
                    AyarlariKaydet.AyarYaz("TezgahToplamYazma", "1");
                    break;
                case 142:
                    tezgahToplamYazma = false;
                    // "0" is stored rather than the setting being removed, and OnStart reads it as
                    // false.
                    AyarlariKaydet.AyarYaz("TezgahToplamYazma", "0");
                    break;
            }
            // This puts back the pause state saved at entry, or the one that 130 set. A durdur =
            // true set by the rebuild or re-copy jobs lasts only while that job runs.
            durdur = oncekiDurum;
        }
    }
}
