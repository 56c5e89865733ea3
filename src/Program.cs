using System;
using System.Configuration;
using System.ServiceModel;

namespace Telbeno.Lmo.UsaService
{
    /// <summary>
    /// The start: serves UserStorageService at the address that App.config sets until Enter is pressed.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The host of UserStorageService with one BasicHttpBinding endpoint, added in code as a services section
        /// without a behaviour fails under Mono.
        /// </summary>
        public static ServiceHost CreateHost()
        {
            var host = new ServiceHost(typeof(UserStorageService), new Uri(ConfigurationManager.AppSettings["ServiceAddress"]));
            host.AddServiceEndpoint(typeof(IUserStorageService), new BasicHttpBinding(), "");
            return host;
        }

        public static void Main()
        {
            using (var host = CreateHost())
            {
                host.Open();
                Console.WriteLine("Serving at {0}; press Enter to stop.", host.BaseAddresses[0]);
                Console.ReadLine();
            }
        }
    }
}
