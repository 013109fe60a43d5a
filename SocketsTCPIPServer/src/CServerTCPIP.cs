using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SocketsTCPIPServer
{
    /// <summary>
    /// 通过TCPIP协议，实现上下位机的数据传输，该类充当Server服务端。
    /// 该方法具有实时性、稳定性高等特点。
    /// </summary>
    public class CServerTCPIP
    {
        #region 声明变量
        //需要开启线程监听实现TCP/IP协议通讯
        private Thread mythread;
        //标记监听是否已停止
        private volatile bool _stopping;
        //定义Socket连接
        private Socket socket;
        private Socket AcceptSocket;

        /// <summary>
        /// 可以增加一个公共变量ClientSocket，将原先私有属性Socket的连接共享出去
        /// </summary>
        public Socket ClientSocket;

        //声明返回的数据
        private string _returnData;

        /// <summary>
        /// TCPSocket通讯过程出错使用该变量记录错误信息（如数据发送失败、链接发送错误等）
        /// </summary>
        private string _tcpServerError;

        /// <summary>
        /// 该变量用于记录下位机传送上来的数据
        /// </summary>
        private byte[] _revMessage;
        #endregion


        #region 定义可读写属性、方法

        /// <summary>
        /// 该属性代表下位机传送上来的数据
        /// </summary>
        public byte[] RevMessage
        {
            get { return _revMessage; }
            set { _revMessage = value; }
        }


        /// <summary>
        /// TCPSocket通讯过程出错属性（如数据发送失败、链接发送错误等）
        /// </summary>
        public string TcpServerError
        {
            get { return _tcpServerError; }
            set { _tcpServerError = value; }
        }


        /// <summary>
        /// 返回数据接收到的上位机数据
        /// </summary>
        public string ReturnData
        {
            get { return _returnData; }
            set { _returnData = value; }
        } 
        #endregion


        #region 定义主要逻辑函数方法
        /// <summary>
        /// 初始化TCP/IP连接，包括设置服务器IP、协议、端口等参数
        /// </summary>
        public CServerTCPIP()
        {
            try
            {
                IPAddress ServerIp = GetServerIP();                
                IPEndPoint iPEnd = new IPEndPoint(ServerIp, 1000);                //创建Socket连接地址对象（IP+PORT）
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);//定义Socket网络连接属性
                // Bind runs inside the try, so if the address or port 1000 cannot be bound, the
                // error is stored in TcpServerError and nothing is thrown to the caller.
                if (!socket.Connected)
                    socket.Bind(iPEnd);
            }
            catch (Exception exp)
            {
                _tcpServerError = exp.Message;
            }
        }


        /// <summary>
        /// 获取服务器IP地址（应用程序配置文件appSettings中的ServerIP）
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetServerIP()
        {           
            return IPAddress.Parse(ConfigurationManager.AppSettings["ServerIP"]);
        }

        
        /// <summary>
        /// 启动线程监听
        /// </summary>
        public void StartListen()
        {
            // The listener runs on its own thread because Accept and Receive block until data
            // arrives. After EndListen, which closed the listening socket, it is bound again as
            // in the constructor.
            if (_stopping)
            {
                _stopping = false;
                try
                {
                    socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    socket.Bind(new IPEndPoint(GetServerIP(), 1000));
                }
                catch (Exception exp)
                {
                    _tcpServerError = exp.Message;
                }
            }
            mythread = new Thread(new ThreadStart(BeginListen));//创建线程对象
            mythread.Start();
        }

        
        /// <summary>
        /// 释放线程
        /// </summary>
        public void EndListen()
        {
            // Closing the listening socket and any accepted socket ends the listener thread and
            // releases the port.
            _stopping = true;
            Socket accepted = AcceptSocket;
            if (accepted != null)
                accepted.Close();
            socket.Close();//释放线程资源
        }

        
        /// <summary>
        /// *开启线程监听函数*一直监听连接请求
        /// </summary>
        private void BeginListen()
        {
            // The parser reads up to index 8, so each message must be at least 9 bytes. A 12-byte
            // buffer covers that.
            byte[] buffer = new byte[12];
            if (!socket.IsBound)
                return;
            while (!_stopping)
            {
                try
                {
                    // Listen is called again on every pass of the loop, including after each
                    // message is handled.
                    socket.Listen(50);
                    // Only one client is served at a time. A new Accept happens only after the
                    // current connection has been closed and cleared.
                    if (AcceptSocket == null)
                    {
                        AcceptSocket = socket.Accept();//*连接上后，会返回一个Socket*
                        ClientSocket = AcceptSocket;
                    }
                    // The buffer is reused across reads; the bytes after those received in this
                    // read are cleared, and a zero-byte read means the client closed the connection.
                    int count = AcceptSocket.Receive(buffer);//接收Client通讯资料保存在buffer变量中，有接收到通讯则往下执行（在此之前都是等待状态）
                    if (count == 0)
                    {
                        AcceptSocket.Close();
                        AcceptSocket = null;
                        continue;
                    }
                    Array.Clear(buffer, count, buffer.Length - count);
                    DealWithReceive(buffer, AcceptSocket);
                }
                catch (ObjectDisposedException)
                {
                    if (_stopping)
                        break;
                    throw;
                }
                catch (SocketException ers)
                {
                    //释放资源
                    if (AcceptSocket != null)
                        AcceptSocket.Close();
                    // Clearing the field lets the next loop pass accept a new connection.
                    AcceptSocket = null;
                    _tcpServerError = ers.Message;//记录错误原因
                }
            }
        }


        /// <summary>
        /// 接受指令，处理加工结果。
        /// </summary>
        /// <param name="byteMessage"></param>
        /// <param name="newSocket"></param>
        private void DealWithReceive(byte[] byteMessage, Socket newSocket)
        {
            //接收数据
            try
            {
                byte[] b = new byte[6];
                // Length field is little-endian in bytes 2 and 3: for byteMessage[2]=0xA2 and
                // byteMessage[3]=0x1D, nread = 29*256 + 162 = 7586.
                int nread = byteMessage[3] * 256 + byteMessage[2];

                if (byteMessage[0] == 'H')
                {
                    b[0] = (byte)'R';
                    b[1] = 0x00;
                    b[2] = byteMessage[2];
                    b[3] = byteMessage[3];
                    b[4] = 0x00;
                    b[5] = 0x00;
                    newSocket.Send(b); // 相当于报见
                    // Short pause between the acknowledgement frame and the processing frame, so
                    // the controller receives them as two separate sends.
                    Thread.Sleep(10);


                    b[0] = (byte)'G';//加工指令
                    b[1] = 0x00;
                    b[2] = byteMessage[2];
                    b[3] = byteMessage[3];
                    // When byte 8 is 255, the reply code comes from nread instead. An nread
                    // outside the four listed values leaves b[4] at 0, the value it got from the
                    // acknowledgement frame.
                    if (byteMessage[8] == 255)
                    {
                        if (nread == 7586)
                        {
                            b[4] = 9;//左侧头罩尾部打孔失败
                        }
                        if (nread == 7574)
                        {
                            b[4] = 8;//左前侧围焊接不合格
                        }
                        if (nread == 7580)
                        {
                            b[4] = 7;//右侧头罩尾部打孔失败
                        }
                        if (nread == 7592)
                        {
                            b[4] = 6;//右前侧围焊接不合格
                        }
                    }
                    else
                    {
                        b[4] = byteMessage[8];//其他状况
                    }
                    b[5] = 0x00;
                    newSocket.Send(b);//发送指令
                    Thread.Sleep(10);

                }
                //更新数据
                _returnData = Encoding.ASCII.GetString(byteMessage);//获得总的接收到的数据
            }
            catch (Exception erc)
            {
                _tcpServerError = erc.Message;
            }
        }


        #endregion
    }
}
