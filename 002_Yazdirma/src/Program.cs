using System.ServiceProcess;

namespace Yazdirma
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            FKMLib.AyarlariKaydet.ProgramAdi = "FKMPlus";

            FKMLib.AyarlariKaydet.WindowsService = true;

#if DEBUG
            Test test = new Test();
            test.ShowDialog();
#else
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new YazdirmaServisi() 
			};
            ServiceBase.Run(ServicesToRun);
#endif
        }
    }
}
