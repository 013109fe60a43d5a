using System;
using System.Net.Sockets;
using System.Threading;
using SocketsTCPIP;
using SocketsTCPIPServer;
using Xunit;

namespace Tests.Devices
{
    public class ServerTCPIPTests
    {
        [Fact]
        public void ServerAnswersAnOrderFromTheClientOnLoopback()
        {
            // bound at the address of the ServerIP setting (Tests/App.config: 127.0.0.1)
            CServerTCPIP server = new CServerTCPIP();
            Assert.Null(server.TcpServerError);
            server.StartListen();
            try
            {
                // 003's order 4 frame: 'H', task 500, gate address 12, 0xFFFF, AGV 3
                byte[] order = { 0x48, 0x00, 0xF4, 0x01, 0x0C, 0x00, 0xFF, 0xFF, 0x03, 0x00 };
                // A second client is served once the first has closed its connection.
                for (int client = 0; client < 2; client++)
                {
                    // The server calls Listen on its own thread: the first connect may come before it.
                    bool sent = false;
                    for (int i = 0; i < 3 && !(sent = CClientTCPIP.Send("127.0.0.1", 1000, order)); i++) Thread.Sleep(200);
                    Assert.True(sent, CClientTCPIP.TcpError);
                    byte[] reply = new byte[12];
                    int got = 0;
                    CClientTCPIP.ClientSocket.ReceiveTimeout = 5000;
                    while (got < reply.Length)
                        got += CClientTCPIP.ClientSocket.Receive(reply, got, reply.Length - got, SocketFlags.None);
                    Assert.Equal("52-00-F4-01-00-00-47-00-F4-01-03-00", BitConverter.ToString(reply));
                    CClientTCPIP.ClientSocket.Close();
                    CClientTCPIP.IfInit = false;
                }
            }
            finally
            {
                server.EndListen();
                CClientTCPIP.ClientSocket.Close();
                CClientTCPIP.IfInit = false;
                CClientTCPIP.TcpIPInitCount = 0;
            }
        }
    }
}
