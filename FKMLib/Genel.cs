namespace FKMLib
{
    /// <summary>
    /// State shared by the whole program: the open database servers and the firm's codes.
    /// </summary>
    public static class Genel
    {
        /// <summary>The POS database server.</summary>
        public static VTBAGLAN baglantiPOS;

        /// <summary>The main (central) database server. In Yazdirma it is baglantiPOS itself.</summary>
        public static VTBAGLAN baglanti;

        public static string FirmaKodu = "";
        public static string SubeKodu = "";
        public static string IptalIsareti = "";
    }
}
