// Stand-in for the AGV controller (调度台): the TCP peer of device 1001 (T_Base_Device.F_RemoteIP /
// F_RemotePort). It takes the order frames that SocketsTCPIP.CSendDeviceOrder sends and answers
// each carry order with the messages that ControlSystem.CListenAGVState reads.
//
//   mono AgvController.exe [ip] [port] [agvNo] [runMilliseconds]
//   defaults: 127.0.0.1 1001 1 1000
//
// Frames received (bytes, 16-bit words low byte first):
//   'H',0, task, address, order type, agvNo   carry order (10 bytes); agvNo 65535 = not chosen
//   'K',0, task, 0xFF,0xFF                    stop order, or the acknowledgement of a message 70
//   '>',0 / '=',0                             end / start of the connection
//   order,0, task                             short order (4 bytes), any other first byte
// Messages sent for every carry order, each three words:
//   75, task, agvNo                           the task is in the queue
//   70, task, agvNo                           after runMilliseconds: the task is done by vehicle agvNo
// agvNo is the frame's vehicle number, or the vehicle of the command line when the frame has 65535.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace AgvController
{
    class Program
    {
        static int agvNo = 1;
        static int runMilliseconds = 1000;

        static void Main(string[] args)
        {
            string ip = args.Length > 0 ? args[0] : "127.0.0.1";
            int port = args.Length > 1 ? Convert.ToInt32(args[1]) : 1001;
            if (args.Length > 2) agvNo = Convert.ToInt32(args[2]);
            if (args.Length > 3) runMilliseconds = Convert.ToInt32(args[3]);

            Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            listener.Bind(new IPEndPoint(IPAddress.Parse(ip), port));
            listener.Listen(5);
            Console.WriteLine("AGV controller listening on " + ip + ":" + port);
            while (true)
            {
                Socket client = listener.Accept();
                Console.WriteLine("connected: " + client.RemoteEndPoint);
                Thread t = new Thread(delegate () { Serve(client); });
                t.IsBackground = true;
                t.Start();
            }
        }

        static void Serve(Socket client)
        {
            byte[] buffer = new byte[8192];
            int count = 0;
            try
            {
                while (true)
                {
                    int n = client.Receive(buffer, count, buffer.Length - count, SocketFlags.None);
                    if (n == 0) break;
                    count += n;
                    int used = 0;
                    while (count - used >= 2)
                    {
                        int length = FrameLength(buffer[used]);
                        if (count - used < length) break;
                        byte[] frame = new byte[length];
                        Array.Copy(buffer, used, frame, 0, length);
                        used += length;
                        Console.WriteLine("received: " + BitConverter.ToString(frame));
                        if (frame[0] == 'H')
                            CarryOrder(client, frame);
                    }
                    Array.Copy(buffer, used, buffer, 0, count - used);
                    count -= used;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("connection error: " + ex.Message);
            }
            Console.WriteLine("disconnected");
            client.Close();
        }

        static int FrameLength(byte first)
        {
            switch ((char)first)
            {
                case 'H': return 10;
                case 'K': return 6;
                case '>':
                case '=': return 2;
                default: return 4;
            }
        }

        static void CarryOrder(Socket client, byte[] frame)
        {
            int task = frame[2] + (frame[3] << 8);
            int vehicle = frame[8] + (frame[9] << 8);
            if (vehicle == 65535) vehicle = agvNo;
            Send(client, 75, task, vehicle);
            Thread t = new Thread(delegate ()
            {
                Thread.Sleep(runMilliseconds);
                Send(client, 70, task, vehicle);
            });
            t.IsBackground = true;
            t.Start();
        }

        static void Send(Socket client, int code, int task, int vehicle)
        {
            byte[] msg = new byte[] { (byte)code, 0, (byte)(task & 0xFF), (byte)(task >> 8), (byte)(vehicle & 0xFF), (byte)(vehicle >> 8) };
            try
            {
                lock (client)
                {
                    client.Send(msg);
                }
                Console.WriteLine("sent: " + BitConverter.ToString(msg));
            }
            catch (Exception ex)
            {
                Console.WriteLine("send error: " + ex.Message);
            }
        }
    }
}
