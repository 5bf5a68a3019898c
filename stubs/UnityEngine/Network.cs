// Plain stand-in for Unity's legacy networking, with the two calls NetworkManager makes: a server
// is a UDP socket held open while the program runs. NAT punchthrough is not rebuilt.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine {
    public static class Network {
        private static readonly List<UdpClient> servers = new List<UdpClient>();

        /// <summary>
        /// Whether this machine has an address outside the loopback, private and link-local ranges.
        /// </summary>
        public static bool HavePublicAddress() {
            return NetworkInterface.GetAllNetworkInterfaces()
                .SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
                .Any(a => !IPAddress.IsLoopback(a) && (a.AddressFamily == AddressFamily.InterNetworkV6
                    ? !a.IsIPv6LinkLocal && !a.IsIPv6SiteLocal && !a.IsIPv6UniqueLocal
                    : !IsPrivate(a.GetAddressBytes())));
        }

        private static bool IsPrivate(byte[] b) {
            return b[0] == 10 || (b[0] == 172 && b[1] >= 16 && b[1] < 32) || (b[0] == 192 && b[1] == 168)
                || (b[0] == 169 && b[1] == 254);
        }

        /// <summary>
        /// Opens the port and sends OnServerInitialized to the scene's behaviours; a port that
        /// can't be opened is logged and nothing is sent.
        /// </summary>
        public static void InitializeServer(int connections, int listenPort, bool useNat) {
            try {
                servers.Add(new UdpClient(listenPort));
            } catch (SocketException e) {
                Debug.LogError("Network.InitializeServer: port " + listenPort + ": " + e.Message);
                return;
            }
            foreach (GameObject go in Scene.objects.ToArray()) {
                go.SendMessage("OnServerInitialized");
            }
        }
    }
}
