/*
 * Starts a legacy Unity networking server on the given port for 32 connections, using NAT
 * punchthrough only without a public address.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour {
    public void CreateAServer(int port) {
        m_listenPort = port;
        m_useNat = Network.HavePublicAddress();

        Network.InitializeServer(32, m_listenPort, !m_useNat);
    }

    void OnServerInitialized() {
        Debug.Log("Server initialized and ready");
    }

    private int m_listenPort;
    private bool m_useNat;
}
