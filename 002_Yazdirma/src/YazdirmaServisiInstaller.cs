/*
 * RunInstaller lets installer tools register the service, set to run as LocalSystem with automatic
 * start.
 */
using System.Configuration.Install;
using System.ComponentModel;
using System.ServiceProcess;

namespace Yazdirma
{
    [RunInstaller(true)]
    public partial class YazdirmaServisiInstaller : Installer
    {
        public YazdirmaServisiInstaller()
        {
            InitializeComponent();
        }
    }
}
