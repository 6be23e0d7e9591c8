-- The tables that the two services read and write, with just the columns they use. Runs on SQL
-- Server with sqlcmd, and on the SQL Server stand-in of stubs/SqlSunucu (which skips the
-- CREATE TRIGGER batches: it runs no triggers). One file serves every database: the main and the
-- POS databases of Transfer, and the POS databases of Yazdirma.

-- Master data that Transfer's command 132 copies from the main database to the POS database.
CREATE TABLE frEkBilgi (
    RECID BIGINT IDENTITY(1,1) PRIMARY KEY,
    tabloAdi VARCHAR(250),
    ID BIGINT,
    alan VARCHAR(250),
    deger VARCHAR(250),
    deger2 VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frOdemeTipleri (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    tipi INT,
    kodu VARCHAR(250),
    aciklama VARCHAR(250),
    komisyonOrani DECIMAL(18, 4),
    gunSayisi INT,
    transferID BIGINT
)
GO

CREATE TABLE frUrunIlave (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    urunID BIGINT,
    aciklama VARCHAR(250),
    arti BIT,
    eksi BIT,
    sabit BIT,
    ucret DECIMAL(18, 4),
    transferID BIGINT
)
GO

CREATE TABLE frGarson (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    aktifPasif BIT,
    personelID BIGINT,
    parola VARCHAR(250),
    subeKodu VARCHAR(250),
    iptalSuresi INT,
    indirimLimiti DECIMAL(18, 4),
    tipi VARCHAR(250),
    teraziKodu VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frDagitimBirimleri (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    dagitimBirimi VARCHAR(250),
    aktifPasif BIT,
    personelId BIGINT,
    subeKodu VARCHAR(250),
    mobilParola VARCHAR(250),
    primYuzdesi DECIMAL(18, 4),
    transferID BIGINT
)
GO

CREATE TABLE frPersonel (
    personel_ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    tcKimlikNo VARCHAR(250),
    adi VARCHAR(250),
    soyadi VARCHAR(250),
    adresi VARCHAR(250),
    telefon1 VARCHAR(250),
    telefon2 VARCHAR(250),
    gorevi VARCHAR(250),
    maas DECIMAL(18, 4),
    maasTipiID INT,
    fazlaMesaiOrani DECIMAL(18, 4),
    iseGirisTarihi DATETIME,
    istenCikisTarihi DATETIME,
    createDate VARCHAR(250),
    createUser VARCHAR(250),
    changeDate VARCHAR(250),
    changeUser VARCHAR(250),
    statu BIT,
    subeKodu VARCHAR(250),
    bankayaYatacakMiktar DECIMAL(18, 4),
    vardiya INT,
    kullaniciKodu VARCHAR(250),
    ilkServis INT,
    sonServis INT,
    transferID BIGINT
)
GO

CREATE TABLE frUrun (
    urunID BIGINT IDENTITY(1,1) PRIMARY KEY,
    urunMalzeme VARCHAR(250),
    urunAdi VARCHAR(250),
    perakendeFiyati DECIMAL(18, 4),
    kdvOranID BIGINT,
    gramaj DECIMAL(18, 4),
    birim BIGINT,
    ozelNot VARCHAR(250),
    aktifPasif BIT,
    kategoriKodu VARCHAR(250),
    satisKategoriKodu VARCHAR(250),
    satisKategoriKodu2 VARCHAR(250),
    kritikSeviye DECIMAL(18, 4),
    optimalSeviye DECIMAL(18, 4),
    departmanKodu INT,
    grupKodu INT,
    pluNo INT,
    pluTipi INT,
    rafOmru INT,
    barkodNo INT,
    dara DECIMAL(18, 4),
    imalatYeri VARCHAR(250),
    fiyat2 DECIMAL(18, 4),
    fiyat3 DECIMAL(18, 4),
    fiyat4 DECIMAL(18, 4),
    fiyat5 DECIMAL(18, 4),
    ozelKod1 VARCHAR(250),
    ozelKod2 VARCHAR(250),
    ozelKod3 VARCHAR(250),
    ozelKod4 VARCHAR(250),
    ozelKod5 VARCHAR(250),
    birim2 BIGINT,
    birim2KatSayi DECIMAL(18, 4),
    fire DECIMAL(18, 4),
    servisSira INT,
    uretimSira INT,
    transferID BIGINT
)
GO

CREATE TABLE frSabitler (
    sabitID BIGINT IDENTITY(1,1) PRIMARY KEY,
    SabitTipi VARCHAR(250),
    deger1 VARCHAR(250),
    deger2 VARCHAR(250),
    deger3 VARCHAR(250),
    subeKodu VARCHAR(250),
    degisebilir VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frFiyat (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    subeKodu VARCHAR(250),
    urunID BIGINT,
    fiyat1 DECIMAL(18, 4),
    fiyat2 DECIMAL(18, 4),
    fiyat3 DECIMAL(18, 4),
    fiyat4 DECIMAL(18, 4),
    fiyat5 DECIMAL(18, 4),
    transferID BIGINT
)
GO

CREATE TABLE frResim (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    baglantiTipi BIGINT,
    baglantiID BIGINT,
    kategori VARCHAR(250),
    tipi VARCHAR(250),
    aciklama VARCHAR(250),
    siraNo BIGINT,
    birim VARCHAR(250),
    miktar DECIMAL(18, 4),
    fiyat DECIMAL(18, 4),
    Resim IMAGE,
    renk INT,
    subeKodu VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frPLU (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    urunID BIGINT,
    subeKodu VARCHAR(250),
    pluNo INT,
    pluTipi INT,
    rafOmru INT,
    barkodNo INT,
    dara DECIMAL(18, 4),
    departmanKodu INT,
    grupKodu INT,
    transferID BIGINT
)
GO

CREATE TABLE frSubeUrunleri (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    subeKodu VARCHAR(250),
    depoKodu VARCHAR(250),
    urunID BIGINT,
    transferID BIGINT
)
GO

CREATE TABLE frBayiFirinFabrika (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    anaBayiID BIGINT,
    firinBayi VARCHAR(250),
    unvan VARCHAR(250),
    bayiCinsiID BIGINT,
    aktifPasif BIT,
    vergiDairesi VARCHAR(250),
    vergiNumarasi VARCHAR(250),
    tcKimlikNumarasi VARCHAR(250),
    subeKodu VARCHAR(250),
    dagitimBirimi VARCHAR(250),
    subeAdi VARCHAR(250),
    servisSira INT,
    kritikSeviye DECIMAL(18, 4),
    optimalSeviye DECIMAL(18, 4),
    muafiyetGun INT,
    transferID BIGINT
)
GO

CREATE TABLE frBakiye (
    bId BIGINT IDENTITY(1,1) PRIMARY KEY,
    bTip VARCHAR(250),
    bTipId BIGINT,
    bTipText VARCHAR(250),
    bIslemYili INT,
    bSonIslemTarihi VARCHAR(250),
    bPeriod01Borc DECIMAL(18, 4),
    bPeriod01Alacak DECIMAL(18, 4),
    bPeriod02Borc DECIMAL(18, 4),
    bPeriod02Alacak DECIMAL(18, 4),
    bPeriod03Borc DECIMAL(18, 4),
    bPeriod03Alacak DECIMAL(18, 4),
    bPeriod04Borc DECIMAL(18, 4),
    bPeriod04Alacak DECIMAL(18, 4),
    bPeriod05Borc DECIMAL(18, 4),
    bPeriod05Alacak DECIMAL(18, 4),
    bPeriod06Borc DECIMAL(18, 4),
    bPeriod06Alacak DECIMAL(18, 4),
    bPeriod07Borc DECIMAL(18, 4),
    bPeriod07Alacak DECIMAL(18, 4),
    bPeriod08Borc DECIMAL(18, 4),
    bPeriod08Alacak DECIMAL(18, 4),
    bPeriod09Borc DECIMAL(18, 4),
    bPeriod09Alacak DECIMAL(18, 4),
    bPeriod10Borc DECIMAL(18, 4),
    bPeriod10Alacak DECIMAL(18, 4),
    bPeriod11Borc DECIMAL(18, 4),
    bPeriod11Alacak DECIMAL(18, 4),
    bPeriod12Borc DECIMAL(18, 4),
    bPeriod12Alacak DECIMAL(18, 4),
    bPeriod13ToplamBorc DECIMAL(18, 4),
    bPeriod13ToplamAlacak DECIMAL(18, 4),
    bStatu SMALLINT,
    bUser VARCHAR(250),
    bChangeUser VARCHAR(250),
    bAcilisBorc DECIMAL(18, 4),
    bAcilisAlacak DECIMAL(18, 4),
    subeKodu VARCHAR(250),
    acilisTarihi DATETIME,
    transferID BIGINT
)
GO

CREATE TABLE frBayiAdres (
    adresID BIGINT IDENTITY(1,1) PRIMARY KEY,
    bayiIDFK BIGINT,
    Adres VARCHAR(250),
    Semt VARCHAR(250),
    Ilce VARCHAR(250),
    Sehir VARCHAR(250),
    fatura BIT,
    irsaliye BIT,
    transferID BIGINT
)
GO

CREATE TABLE frBayiIletisim (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    bayiFirinID BIGINT,
    sabitIDFK BIGINT,
    iletisim VARCHAR(250),
    ozelNot VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frBayiAlis (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    aktif BIT,
    siparis BIT,
    bayiID BIGINT,
    urunIDFK BIGINT,
    urunPerakendeFiyat DECIMAL(18, 4),
    alisFiyati DECIMAL(18, 4),
    kdvDahil BIT,
    ondalik DECIMAL(18, 4),
    gecerlilikBaslangic SMALLDATETIME,
    gecerlilikBitis SMALLDATETIME,
    transferID BIGINT
)
GO

CREATE TABLE frFirmalar (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    firmaUnvani VARCHAR(250),
    adres VARCHAR(250),
    il VARCHAR(250),
    ilce VARCHAR(250),
    telefon VARCHAR(250),
    fax VARCHAR(250),
    vergiDairesi VARCHAR(250),
    vergiNumarasi VARCHAR(250),
    baslangicYili VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frSubeler (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    subeUnvani VARCHAR(250),
    adres VARCHAR(250),
    il VARCHAR(250),
    ilce VARCHAR(250),
    telefon VARCHAR(250),
    fax VARCHAR(250),
    vergiDairesi VARCHAR(250),
    vergiNumarasi VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frDepo (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    depoKodu VARCHAR(250),
    depoAciklama VARCHAR(250),
    adres VARCHAR(250),
    il VARCHAR(250),
    ilce VARCHAR(250),
    telefon VARCHAR(250),
    fax VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frPOSKasa (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    kasaKodu VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frUser (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    kullaniciKodu VARCHAR(250),
    yetkiAlani VARCHAR(250),
    etkiAlani VARCHAR(250),
    parola VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frParametreler (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    kuponBirimFiyati DECIMAL(18, 4),
    eldeKalanOtomatik BIT,
    topluFiyatDegistirme BIT,
    kasiyerSatisIptali BIT,
    kasiyerRaporlariGorsun BIT,
    bayatDagitimdan BIT,
    HugineBarkodGonder BIT,
    AnlikYazarKasaBaglantisi BIT,
    TezgahKasasiniOtomatikAktar BIT,
    CallerIDKullan BIT,
    urunNosuPludan VARCHAR(250),
    SoforeVerilenOtomatik BIT,
    KasaDevriKullan BIT,
    OnEkDensi VARCHAR(250),
    OnEkBizerba VARCHAR(250),
    OnEkCAS VARCHAR(250),
    PosKasaAcigiPersonele BIT,
    POSGunlukKasayaOtomatik BIT,
    SevkiyatTeraziPortu VARCHAR(250),
    AktarimdaIadeDus BIT,
    UretimEmrindeBirim BIT,
    puantajOtomatik BIT,
    aktarimdaFaturaKisminiSil BIT,
    hesapKapamadaOdemePenceresi BIT,
    iptalIsareti VARCHAR(250),
    odemedeFisYazdir BIT,
    POSMusterisiSubesiz BIT,
    masaHesapKapamadaOdemePenceresi BIT,
    masaOdemedeFisYazdir BIT,
    bayatiUretimdenDus BIT,
    merkezKasaSubesi VARCHAR(250),
    bakiyeUretimden BIT,
    vardiyaliCalisma BIT,
    SubeTransferOtomatikOnay BIT,
    TezgahSalonID BIGINT,
    DensiBarkodBaslangic BIT,
    UretimdeDepo BIT,
    DisaridakiSubelerAninda BIT,
    RecetedeTumUrunler BIT,
    MasaSatistaSalon BIT,
    MobilAracYukleme BIT,
    MobilAracYuklemeTekServis BIT,
    POSAltKategori BIT,
    Birim2 BIT,
    sevkiyatiUretimdenDus BIT,
    KisiSayisi BIT,
    BarkodBasilaniEngelle BIT,
    MasaAltKategori BIT,
    ServisAltKategori BIT,
    SatisFiyat INT,
    AlisFiyat INT,
    MasaSonIslemSuresi INT,
    MasaSonIslemAlarm INT,
    SiparisBirimDonusturme BIT,
    transferID BIGINT
)
GO

CREATE TABLE frAyarlar (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    parametre VARCHAR(250),
    deger VARCHAR(250),
    transferID BIGINT
)
GO

CREATE TABLE frYetki (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    firmaKodu VARCHAR(250),
    subeKodu VARCHAR(250),
    kullanici VARCHAR(250),
    yetkiID INT,
    okuma BIT,
    yazma BIT,
    silme BIT,
    transferID BIGINT
)
GO

-- Sales of the POS day and the tables whose rows Transfer sends to the main database. Each
-- insert or update is logged in frTransferLog by the table's trigger below, under a fixed table
-- code; command 131 rebuilds that log.
CREATE TABLE frTransferLog (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    tablo INT,
    tabloID BIGINT,
    transferID BIGINT,
    islem INT
)
GO

CREATE TABLE frGunlukTezgahSatis (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    fisID BIGINT,
    urunID BIGINT,
    miktar DECIMAL(18, 4),
    fiyat DECIMAL(18, 4),
    tarih DATETIME,
    depoKodu VARCHAR(250),
    iptal BIT DEFAULT 0,
    hesap BIT DEFAULT 0,
    yazdirildi BIT DEFAULT 0,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TABLE frKasaHareketleri (
    khID BIGINT IDENTITY(1,1) PRIMARY KEY,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TABLE frTezgahPara (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TABLE frKisiSayisi (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TABLE frIlaveler (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TABLE frNot (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    transferID BIGINT DEFAULT 0
)
GO

CREATE TRIGGER GUNLUK_TEZGAH_SATIS_TRANSFER ON frGunlukTezgahSatis AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 0, ID, 0, 1 FROM inserted
GO

CREATE TRIGGER KASA_HAREKETLERI_TRANSFER ON frKasaHareketleri AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 1, khID, 0, 1 FROM inserted
GO

CREATE TRIGGER TEZGAHPARA_TRANSFER ON frTezgahPara AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 2, ID, 0, 1 FROM inserted
GO

CREATE TRIGGER KISISAYISI_TRANSFER ON frKisiSayisi AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 3, ID, 0, 1 FROM inserted
GO

CREATE TRIGGER ILAVELER_TRANSFER ON frIlaveler AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 4, ID, 0, 1 FROM inserted
GO

CREATE TRIGGER NOTLAR_TRANSFER ON frNot AFTER INSERT, UPDATE AS
INSERT INTO frTransferLog(tablo, tabloID, transferID, islem) SELECT 5, ID, 0, 1 FROM inserted
GO

-- Printing, the new POS day and the day-end report (Yazdirma and FKMPlus).
CREATE TABLE frTezgahSatis (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    fisID BIGINT,
    urunID BIGINT,
    miktar DECIMAL(18, 4),
    fiyat DECIMAL(18, 4),
    tarih DATETIME,
    depoKodu VARCHAR(250),
    iptal BIT,
    hesap BIT,
    yazdirildi BIT
)
GO

-- The print queue: tipi 1 is a bill, tipi 2 a kitchen order.
CREATE TABLE frHesapYazdir (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    garsonID BIGINT,
    fisID BIGINT,
    tipi INT,
    yazdirildi BIT DEFAULT 0
)
GO

-- The printers of each branch. merkezi is the production place (frUrun.imalatYeri) whose lines
-- a printer gets.
CREATE TABLE frYazicilar (
    ID BIGINT IDENTITY(1,1) PRIMARY KEY,
    subeKodu VARCHAR(250),
    tipi VARCHAR(250),
    yazici VARCHAR(250),
    merkezi VARCHAR(250),
    dizayn VARCHAR(250)
)
GO
