/*
 * Keeps one process-wide TCP connection to a remote host, over which callers send byte frames and
 * read six-byte replies. Send and Receive connect on demand through InitClientTCPIP when IfInit is
 * false, then use the shared ClientSocket. Any exception clears IfInit, so the next call
 * reconnects. Failed connects raise a counter that, once it passes 3, blocks further attempts
 * until TcpIPInitCount is set back to 0. Errors are stored in TcpError rather than thrown, and
 * each successful send or read is logged with the peer endpoint and its bytes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using DBFactory;
using ICommLayer;

namespace SocketsTCPIP
{
    /// <summary>
    /// TCPIP连接操作类
    /// </summary>
    public static class CClientTCPIP
    {
        private static string _remoteIP;
        private static int _remotePort;
        /// <summary>
        /// Count of failed connect attempts. Only the TcpIPInitCount setter lowers it, and a
        /// successful connect leaves it unchanged.
        /// </summary>
        private static int _initCount = 0;
        public static DBOperator dbo = new DBOperator();

        /// <summary>
        /// Setting 0 is the only way this class offers to lift the connect lockout. It also clears
        /// TcpError, so an earlier failure message does not linger after the reset.
        /// </summary>
        public static int TcpIPInitCount
        {
            set
            {
                if (value == 0)
                {
                    _tcpError = "";
                }
                _initCount = value;
            }
            get
            {
                return _initCount;
            }
        }

        /// <summary>
        /// True while ClientSocket is taken to be connected. Send and Receive reconnect when it is
        /// false, and every caught socket error sets it back to false.
        /// </summary>
        private static bool _ifInit = false;

        public static bool IfInit
        {
            get { return CClientTCPIP._ifInit; }
            set { CClientTCPIP._ifInit = value; }
        }
        //远程端点
        private static EndPoint epServer;

        private static String _tcpError;
        public static String TcpError
        {
            get { return _tcpError; }
            set { _tcpError = value; }
        }

        /// <summary>
        /// A shared six-byte buffer that Receive fills and hands out, so
        /// every caller sees the same array.
        /// </summary>
        private static byte[] _byteData = new byte[6];
        public static byte[] ByteData
        {
            get { return _byteData; }
            set { _byteData = value; }
        }

        /// <summary>
        /// A single socket shared by all callers of this class, whichever device they address.
        /// </summary>
        private static Socket clientSocket = null;

        public static Socket ClientSocket
        {
            get { return CClientTCPIP.clientSocket; }
            set { CClientTCPIP.clientSocket = value; }
        }

        /// <summary>
        /// 初始化数据传输客户端
        /// </summary>
        /// <param name="remoteIP">远程主机IP</param>
        /// <param name="remotePort">端口</param>
        /// <returns>初始化是否成功</returns>
        public static bool InitClientTCPIP(string remoteIP, int remotePort)
        {
            // The counter rises by one per failed connect. Values 0, 1, 2 and 3 each still allow
            // an attempt, the fourth failure leaves 4, and from the fifth call on the method
            // returns here without touching the network.
            if (_initCount > 3)
            {
                _tcpError = "SocketsTCPIP:连接远程主机时，发生三次连接失败错误！请检查远程主机是否正常运行!重新打开命令开关。";
                _ifInit = false;
                return false;
            }

             // Each attempt drops the reference to any earlier socket, so the null check below
             // builds a new socket every time.
             clientSocket = null;
            IPAddress address;
            IPEndPoint endPoint;
            try
            {
                _remoteIP = remoteIP;
                _remotePort = remotePort;
                // IPAddress.Parse throws on a malformed address. That lands in the catch below and
                // counts as a failed attempt, just like a refused connection.
                address = IPAddress.Parse(_remoteIP);
                endPoint = new IPEndPoint(address, _remotePort);
                epServer = endPoint;
                if (clientSocket == null)
                    clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // This is a blocking connect: the caller waits until it succeeds or the system
                // reports a failure.
                clientSocket.Connect(epServer);//连接远程端点
                _ifInit = true;
                return _ifInit;
            }
            catch (Exception ex)
            {
                if (_initCount > 3)
                {
                    _tcpError = "SocketsTCPIP:连接远程主机时，发生三次连接失败错误！请检查远程主机是否正常运行!重新打开命令开关。";
                    clientSocket = null; 
                    return false;
                }
                // Only failures reach this increment. Leaving IfInit false makes the next Send or
                // Receive try again, until the limit above is reached.
                _initCount++;
                _ifInit = false;
                _tcpError = "SocketsTCPIP.CClientTCPIP.InitClientTCPIP:" + ex.Message;
                return false;
            }
            finally
            {
                address = null;
                endPoint = null;
            }
        }

        /// <summary>
        /// Completes an asynchronous connect whose state object is the socket, then sends the
        /// two-byte frame '=' followed by 0. Errors go into TcpError because a callback has no
        /// caller to catch them.
        /// </summary>
        private static void ConnectCallback(IAsyncResult ar)
        {
            Socket clientSocket = null;
            byte[] _Adata = null;
            try
            {
                clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndConnect(ar);
                _ifInit = true;
                _Adata = new byte[2];
                _Adata[0] = (byte)('=');
                _Adata[1] = (byte)0;
                clientSocket.Send(_Adata);
            }
            catch (Exception ex)
            {
                _tcpError = "SocketsTCPIP.CClientTCPIP.ConnectCallback:" + ex.Message;
                _ifInit = false;
            }
            finally
            {
                clientSocket = null;
                _Adata = null;
            }
        }

        /// <summary>
        /// Connects on demand, then reads into the shared buffer and returns it once the read
        /// has completed.
        /// </summary>
        public static byte[] Receive(string remoteIP, int remotePort)
        {

            try
            {
                if (!_ifInit)
                {
                    if (!InitClientTCPIP(remoteIP, remotePort))
                        return null;
                }

                // Blocks until data arrives and writes it into the shared buffer from index 0. The
                // same array is returned on every call, so a later Receive overwrites what an
                // earlier caller still holds.
                clientSocket.Receive(_byteData, 0, _byteData.Length, SocketFlags.None);
                CommonClassLib.CCarryConvert.WriteDarkCasket("SocketsTCPIP.CClientTCPIP", "Receive", clientSocket.RemoteEndPoint.ToString(), _byteData);
                return _byteData;
            }
            catch (Exception ex)
            {
                // Clearing IfInit makes the next Send or Receive reconnect, subject to the connect
                // limit.
                _ifInit = false;
                _tcpError = "SocketsTCPIP.CClientTCPIP.Receive:" + ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Completes an asynchronous read into the shared buffer and logs it. Nothing is returned,
        /// so the bytes are available only through ByteData.
        /// </summary>
        private static void ReceiveCallback(IAsyncResult ar)
        {
            Socket clientSocket = null;
            try
            {
                clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndReceive(ar);

                CommonClassLib.CCarryConvert.WriteDarkCasket("SocketsTCPIP.CClientTCPIP", "ReceiveCallback", clientSocket.RemoteEndPoint.ToString(), _byteData);
            }
            catch (Exception ex)
            {
                _ifInit = false;
                _tcpError = "SocketsTCPIP.CClientTCPIP.ReceiveCallback:" + ex.Message;
            }
            finally
            {
                clientSocket = null;
            }
        }

        /// <summary>
        /// The IP and port are used only when no connection is open. With IfInit true, the data
        /// goes out on the existing socket whatever address was passed. Returns false, with
        /// TcpError set, when the connect or the send fails.
        /// </summary>
        public static bool Send(string remoteIP, int remotePort, byte[] data)
        {
            try
            {
                if (!_ifInit)
                {
                    if (!InitClientTCPIP(remoteIP, remotePort))
                    {
                        return false;
                    }
                }
                clientSocket.Send(data);
                CommonClassLib.CCarryConvert.WriteDarkCasket("SocketsTCPIP.CClientTCPIP", "Send", clientSocket.RemoteEndPoint.ToString(), data);
                return true;
            }
            catch (Exception ex)
            {
                _ifInit = false;
                _tcpError = "SocketsTCPIP.CClientTCPIP.Send:" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Completes an asynchronous send. A failure clears IfInit, so the next synchronous Send
        /// reconnects.
        /// </summary>
        private static void SendCallback(IAsyncResult ar)
        {
            Socket clientSocket = null;
            try
            {
                clientSocket = (Socket)ar.AsyncState;
                clientSocket.EndSend(ar);
            }
            catch (Exception ex)
            {
                _ifInit = false;
                _tcpError = "SocketsTCPIP.CClientTCPIP.SendCallback:" + ex.Message;
            }
            finally
            {
                clientSocket = null;
            }
        }

        /// <summary>
        /// Sends the two-byte frame '&gt;' then 0 only when a connection is open. It neither closes
        /// the socket nor clears IfInit, so later Send calls keep using the same connection.
        /// </summary>
        public static void EndConnect()
        {
            if (!_ifInit)
            {
                return;
            }
            byte[] _Adata = new byte[2];
            _Adata[0] = (byte)('>');
            _Adata[1] = (byte)0;
            if (clientSocket.Connected)
            {
                clientSocket.Send(_Adata);
            }
            _Adata = null;
        }
    }
}
