// Stand-in for Xam.Plugin.Connectivity (not served here): the members the app calls, doing the real checks.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        /// <summary>True when a network interface other than loopback is up.</summary>
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces()
            .Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        /// <summary>True when a TCP connection to the host (a name or a URL) and port opens within the timeout.</summary>
        public Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (Uri.TryCreate(host, UriKind.Absolute, out Uri uri))
                host = uri.Host;
            using (var client = new TcpClient())
            {
                try
                {
                    return Task.FromResult(client.ConnectAsync(host, port).Wait(msTimeout) && client.Connected);
                }
                catch (Exception)
                {
                    return Task.FromResult(false);
                }
            }
        }
    }
}
