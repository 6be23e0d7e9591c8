// Stand-in for the Windows service control manager on this machine: Debian's mono-service starts
// and stops a service but sends it no custom commands.
//   mono ServisYoneticisi.exe <service exe>
// It runs the exe's own Main, takes the services that Main hands to ServiceBase.Run (through
// Mono's internal ServiceBase.RunService hook, as mono-service does) and calls their OnStart.
// Then it reads standard input a line at a time: a number calls OnCustomCommand(number); "stop"
// or the end of input calls OnStop and ends the process.
using System;
using System.Reflection;
using System.ServiceProcess;

namespace ServisYoneticisi
{
    static class Program
    {
        static void Main(string[] args)
        {
            Assembly servis = Assembly.LoadFrom(args[0]);

            FieldInfo kanca = typeof(ServiceBase).GetField("RunService", BindingFlags.Static | BindingFlags.NonPublic);
            kanca.SetValue(null, Delegate.CreateDelegate(kanca.FieldType, typeof(Program).GetMethod("Calistir", BindingFlags.Static | BindingFlags.NonPublic)));

            servis.EntryPoint.Invoke(null, servis.EntryPoint.GetParameters().Length == 0 ? null : new object[] { new string[0] });
            Environment.Exit(0);
        }

        static void Calistir(ServiceBase[] servisler)
        {
            Cagir(servisler, "OnStart", new object[] { new string[0] });

            string satir;
            while ((satir = Console.ReadLine()) != null && satir.Trim() != "stop")
            {
                if (int.TryParse(satir.Trim(), out int komut)) Cagir(servisler, "OnCustomCommand", komut);
            }

            Cagir(servisler, "OnStop");
        }

        static void Cagir(ServiceBase[] servisler, string yontem, params object[] degerler)
        {
            foreach (ServiceBase servis in servisler)
            {
                typeof(ServiceBase).GetMethod(yontem, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(servis, degerler);
            }
        }
    }
}
