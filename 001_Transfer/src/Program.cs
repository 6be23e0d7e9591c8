/*
 * Sets the shared settings' program name and service mode, then hands TransferServisi to the
 * service control manager.
 */
using System.ServiceProcess;

namespace Transfer
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            FKMLib.AyarlariKaydet.ProgramAdi = "FKMPlus";

            // This must be set before any setting is read, so that Ayarlar.ini is found under the
            // common application data folder.
            FKMLib.AyarlariKaydet.WindowsService = true;

            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new TransferServisi() 
			};
            ServiceBase.Run(ServicesToRun);
        }
    }
}
