/*
 * Wraps one OPC DA client connection in static state. It finds a server by ProgID on a host,
 * connects, and keeps three standing groups (read, write and temp), plus optional per-device
 * groups, for reading and writing PLC items. Most read, write and group methods first reconnect
 * through ConnectOPCServer when _IfConnectOPCServer is false, and their catch blocks clear that
 * flag, so the next call rebuilds the connection and its groups. Item names are a PLC connection
 * prefix followed by a DB2 address, taken either from the caller or from T_Base_Device rows
 * through the shared dbo. Most methods report trouble by returning null or false with a message
 * left in OpcError, while ErrorCount and ConnectCount stop further reads after repeated
 * bad-quality results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Opc;
using Opc.Da;
using System.Data;

namespace OPCClient
{
    public static class CCommonOPCClient
    {
        /// <summary>
        /// Shared database object; CGetDeviceState takes this same instance, and the device lookups
        /// in this class run through it.
        /// </summary>
        public static DBFactory.DBOperator dbo = new DBFactory.DBOperator();//创建数据库对象       
        private static int _connectCount = 0;
        /// <summary>
        /// Bad-read counter that SyncReadAllItems() and both SyncWriteAllItemValue overloads use as
        /// a gate: above 1 they refuse to contact the server. Setting it to 0 also empties
        /// OpcError, so resetting the counter clears the last message too.
        /// </summary>
        public static int ConnectCount
        {
            set
            {
                if (value == 0) _opcError = "";
                _connectCount = value;
            }
            get
            {
                return _connectCount;
            }
        }
       

        /// <summary>
        /// Scratch buffer for the one-character suffix parsed in SyncReadAllItems(string); it is
        /// emptied before each use.
        /// </summary>
        private static StringBuilder sbc=new StringBuilder();
        /// <summary>
        /// Per-connection bad-read counters for SyncReadAllItems(string), indexed by the
        /// connection's suffix character: '1'–'9' map to 0–8, 'A' to 9 and 'B' to 10.
        /// </summary>
        public static int[] ErrorCount = new int [11];
        private static int[] _plcStates = null;
        public static int[] PlcStates
        {
            get
            {
                return _plcStates;
            }
        }

        /// <summary>
        /// Connection prefix for item names; SyncReadItemValue, SyncReadItemValues and both writes
        /// prepend it, and CGetDeviceState.GetStringData replaces it through PlcConnectionID before
        /// reading.
        /// </summary>
        private static string _PLCconnectionID="S7:[S7 connection_1]";
        /// <summary>
        /// Attached to each per-device subscription's DataChanged event in CreateSubscriptionGroup.
        /// </summary>
        public static void OnDataChange(object subscriptionHandle, object requestHandle, ItemValueResult[] values)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _opcError = "获取OPC服务器时：" + ex.Message;
            }
        }
        public static void OnWriteComplete(object requestHandle, IdentifiedResult[] values) { }

        //连接信息
        private static bool _IfConnectOPCServer = false;

        /// <summary>
        /// Set by ConnectOPCServer from the enumerated server list and used by every
        /// CreateSubscription call in this class.
        /// </summary>
        private static Opc.Da.Server m_server = null;         //OPC服务器
        private static Opc.IDiscovery m_discovery = new OpcCom.ServerEnumerator();//枚举对象

        //组：用来存放订阅到的组名。
        public static Opc.Da.SubscriptionCollection SubscriptionGroup = new Opc.Da.SubscriptionCollection();
        /// <summary>
        /// Each CreateItemGroup overload that takes a group name overwrites these two fields, so
        /// they hold only the most recently created caller-owned group.
        /// </summary>
        private static Opc.Da.Subscription subscription = null;
        private static Opc.Da.SubscriptionState state = null;
        /// <summary>
        /// Standing groups made by CreateItemGroup() after each connect; the read, write and temp
        /// methods add items to them, use them and remove the items again.
        /// </summary>
        private static Opc.Da.Subscription _readSubscription = null;
        private static Opc.Da.SubscriptionState _readstate = null;
        private static Opc.Da.Subscription _writeSubscription = null;
        private static Opc.Da.SubscriptionState _writestate = null;
        private static Opc.Da.Subscription _tempSubscription = null;
        private static Opc.Da.SubscriptionState _tempstate = null;
 
        public static string PlcConnectionID
        {
            get { return _PLCconnectionID; }
            set { _PLCconnectionID = value; }
        }
        private static string _hostname;
        public static string Hostname
        {
            get { return _hostname; }
            set { _hostname = value; }
        }
        private static string _progID;
        public static string ProgID
        {
            get { return _progID; }
            set { _progID = value; }
        }
        /// <summary>
        /// Holds the last error text; each failing method overwrites it rather than appending, and
        /// it is cleared by setting ConnectCount to 0 or by assignment through OpcError.
        /// </summary>
        private static string _opcError;
        public static string OpcError
        {
            get { return _opcError; }
            set { _opcError = value; }
        }

        /// <summary>
        /// Connects with HostName and OPCProgID from AppSettings if needed, then builds one active
        /// subscription per T_Base_Device row that has a non-negative address and a positive
        /// length, in device-index order. It returns quietly when the connection fails; database or
        /// server errors propagate, because this method has no try block.
        /// </summary>
        public static void CreateSubscriptionGroup()
        {
            if (!_IfConnectOPCServer)
            {
                _hostname = CommonClassLib.AppSettings.GetValue("HostName");
                _progID = CommonClassLib.AppSettings.GetValue("OPCProgID");
                if (!ConnectOPCServer(_hostname, _progID)) return;
            }
            DataView devviw = dbo.ExceSQL("SELECT F_DeviceIndex, F_DBW2Address, F_DBWGetLength, F_S7Connection FROM T_Base_Device where F_DBW2Address >=0 and F_DBWGetLength>0 order by F_DeviceIndex asc").Tables[0].DefaultView;
            //读取数据
            for (int j = 0; j < devviw.Count; j++)
            {
                // Each group is named and client-handled by its device index and updates every 100
                // ms, against 50 ms for the other groups. The loop also reassigns the shared
                // _tempstate and _tempSubscription, so afterwards they refer to the last device's
                // group, which SyncReadItemValues then uses.
                _tempstate = new Opc.Da.SubscriptionState();
                _tempstate.Name = devviw[j]["F_DeviceIndex"].ToString();
                _tempstate.ServerHandle = null;
                _tempstate.ClientHandle = devviw[j]["F_DeviceIndex"].ToString();
                _tempstate.Active = true;
                _tempstate.UpdateRate = 100;
                _tempstate.Deadband = 0;
                _tempstate.Locale = null;
                _tempSubscription = (Opc.Da.Subscription)m_server.CreateSubscription(_tempstate);

                //添加组成员
                Opc.Da.Item[] items = new Opc.Da.Item[1];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    // One item per device, covering a byte range of DB2. Connection "S7:[S7
                    // connection_1]", address 10 and length 20 give "S7:[S7
                    // connection_1]DB2,byte10,20". Convert.ToInt32 writes the length as a plain
                    // integer whatever the column's numeric type.
                    items[i].ItemName = devviw[j]["F_S7Connection"].ToString() +"DB2,byte"+ devviw[j]["F_DBW2Address"].ToString() + "," + Convert.ToInt32(devviw[j]["F_DBWGetLength"]).ToString();
                }
                ItemResult[] results = _tempSubscription.AddItems(items);
                _tempSubscription.DataChanged += new DataChangedEventHandler(OnDataChange);
                SubscriptionGroup.Add(_tempSubscription);
            }
        }

        /// <summary>
        /// Enumerates OPC DA 2.0 servers on the host and caches the array in the static servers
        /// field, which ConnectOPCServer iterates right after calling this. Returns the server
        /// names; returns null when discovery yields null, or null with OpcError set when discovery
        /// throws, in which case servers keeps whatever an earlier call stored.
        /// </summary>
        public static List<string> GetOpcServers(string hostname)
        {
            try
            {
				servers= m_discovery.GetAvailableServers(Opc.Specification.COM_DA_20, hostname, null);

                if (servers != null)
                {
                    List<string> list = new List<string>();
                    foreach (Opc.Da.Server server in servers)
                    {
                        list.Add(server.Name);     //输入OPC服务器列表
                    }
                    return list;
                }
                else
                {
                    return null;
                }
            }
            catch(Exception ex)
            {
                _opcError="获取OPC服务器时："+ex.Message;
                return null;
            }
        }

        private static Opc.Server[] servers;
        public static bool ConnectOPCServer(string hostname, string ProgID)
        {
            try
            {
                // A live connection is dropped first, and disconnect errors are swallowed so that
                // a failed disconnect does not stop the reconnect.
                if (m_server != null && m_server.IsConnected)
                {
                    try
                    {
                        m_server.Disconnect();
                    }
                    catch
                    {
                    }
                }
                // The returned list is ignored; the loop below reads the servers field that this
                // call refreshes. Names are compared with ProgID ignoring case, and the first
                // match wins.
                GetOpcServers(hostname);
                foreach (Opc.Da.Server server in servers)
                {
                    if (String.Compare(server.Name, ProgID, true) == 0)       //忽略大小写比较字符串：s=ProgID
                    {
                        m_server = server;
                        break;
                    }
                }
                if (m_server != null)
                {
                    // CreateItemGroup() catches its own errors, so this still returns true when
                    // group creation fails; the flag that method clears then makes the next
                    // operation reconnect.
                    m_server.Connect();                          //连接OPC服务器
                    _IfConnectOPCServer = true;
                    CreateItemGroup();
                    return true;
                }
                else 
                {
                    _IfConnectOPCServer = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                _opcError = "连接OPC数据存取服务器时：" + ex.Message;
                _IfConnectOPCServer = false;
                return false;
            }

        }


		/// <summary>
		/// Creates a caller-owned active group that updates every 50 ms and holds the item names
		/// exactly as passed, with no connection prefix, reconnecting first if needed. Returns null
		/// when the reconnect fails or on any exception, and the exception case also clears the
		/// connected flag.
		/// </summary>
		public static Opc.Da.Subscription CreateItemGroup(String groupname, string[] itemnames)
		{
			try
			{
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID))return null;
                }
				//以下创建组
				state = new Opc.Da.SubscriptionState();
				state.Name = groupname;             //组名
				state.ServerHandle = null;
				state.ClientHandle = Guid.NewGuid().ToString();
				state.Active = true;
				state.UpdateRate = 50;
				state.Deadband = 0;
				state.Locale = null;
				subscription = (Opc.Da.Subscription)m_server.CreateSubscription(state);          //创建订阅服务器组

				Opc.Da.Item[] items = new Opc.Da.Item[itemnames.Length];
				for (int i = 0; i < items.Length; i++)
				{
					items[i] = new Opc.Da.Item();
					items[i].ClientHandle = Guid.NewGuid().ToString();
					items[i].ItemPath = null;
					items[i].ItemName = itemnames[i];
				}
				Opc.Da.ItemResult[] results = subscription.AddItems(items);

				return subscription;
			}
			catch (Exception ex)
			{
                _IfConnectOPCServer = false;
                _opcError = "创建OPC组时：" + ex.Message;
				return null;
			}
		}
		/// <summary>
		/// CreateItemGroup   创建一个组，将需要读写的数据全部加入缓冲  
		/// </summary>
		/// <param name="groupname"></param>
		/// <returns></returns>
		public static Opc.Da.Subscription CreateItemGroup(String groupname)
		{
			try
			{
                // Takes the same reconnect-then-create path as the overload with item names, but
                // returns the group empty for the caller to fill.
                if (!_IfConnectOPCServer)
                {
                    if(!ConnectOPCServer(_hostname, _progID))return null;
                }
				//以下创建组
				state = new Opc.Da.SubscriptionState();
				state.Name = groupname;             //组名
				state.ServerHandle = null;
				state.ClientHandle = Guid.NewGuid().ToString();
				state.Active = true;
				state.UpdateRate = 50;
				state.Deadband = 0;
				state.Locale = null;
				subscription = (Opc.Da.Subscription)m_server.CreateSubscription(state);          //创建订阅服务器组

				
				return subscription;
			}
			catch (Exception ex)
			{
                _IfConnectOPCServer = false;
                _opcError = "创建OPC组时：" + ex.Message;
				return null;
			}
		}
        /// <summary>
        /// 创建用来读、写、temp列表
        /// </summary>
        public static void CreateItemGroup()
        {         
                // Runs right after Connect in ConnectOPCServer and replaces the three standing
                // groups with new ones named readopc, writeopc and opctemp. If one creation
                // throws, the groups created before it stay assigned, and the cleared flag makes
                // the next operation reconnect.
                try
                {
                    //以下创建组
                    _readstate = new Opc.Da.SubscriptionState();
                    _readstate.Name = "readopc";             //组名
                    _readstate.ServerHandle = null;
                    _readstate.ClientHandle = Guid.NewGuid().ToString();
                    _readstate.Active = true;
                    _readstate.UpdateRate = 50;
                    _readstate.Deadband = 0;
                    _readstate.Locale = null;
                    _readSubscription = (Opc.Da.Subscription)m_server.CreateSubscription(_readstate);          //创建订阅服务器组

                    _writestate = new Opc.Da.SubscriptionState();
                    _writestate.Name = "writeopc";             //组名
                    _writestate.ServerHandle = null;
                    _writestate.ClientHandle = Guid.NewGuid().ToString();
                    _writestate.Active = true;
                    _writestate.UpdateRate = 50;
                    _writestate.Deadband = 0;
                    _writestate.Locale = null;
                    _writeSubscription = (Opc.Da.Subscription)m_server.CreateSubscription(_writestate);          //创建订阅服务器组

                    _tempstate = new Opc.Da.SubscriptionState();
                    _tempstate.Name = "opctemp";             //组名
                    _tempstate.ServerHandle = null;
                    _tempstate.ClientHandle = Guid.NewGuid().ToString();
                    _tempstate.Active = true;
                    _tempstate.UpdateRate = 50;
                    _tempstate.Deadband = 0;
                    _tempstate.Locale = null;
                    _tempSubscription = (Opc.Da.Subscription)m_server.CreateSubscription(_tempstate);          //创建订阅服务器组

                }
                catch (Exception ex)
                {
                    _IfConnectOPCServer = false;
                    _opcError = "创建OPC组时：" + ex.Message;
                }
        }
        /// <summary>
        /// 创建组，组名随机字符串
        /// </summary>
        /// <param name="plcConnectionID">PLC的连接状态</param>
        /// <param name="groupname">连接组名</param>
        /// <param name="itemnames">项目数组</param>
        /// <returns></returns>
        public static Opc.Da.Subscription CreateItemGroup(String plcConnectionID,String groupname, string[] itemnames)
        {
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }
                //以下创建组
                state = new Opc.Da.SubscriptionState();
                state.Name = groupname;             //组名
                state.ServerHandle = null;
                state.ClientHandle = Guid.NewGuid().ToString();
                state.Active = true;
                state.UpdateRate = 50;
                state.Deadband = 0;
                state.Locale = null;
                subscription = (Opc.Da.Subscription)m_server.CreateSubscription(state);          //创建订阅服务器组

                Opc.Da.Item[] items = new Opc.Da.Item[itemnames.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    // Unlike the two-argument overload, each name gets the connection prefix:
                    // "S7:[S7 connection_1]" plus "DB2,byte5" becomes "S7:[S7
                    // connection_1]DB2,byte5".
                    items[i].ItemName = plcConnectionID + itemnames[i];
                }
                Opc.Da.ItemResult[] results = subscription.AddItems(items);
                return subscription;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "创建OPC组时：" + ex.Message;
                return null;
            }
        }
        /// <summary>
        /// 同步方式读取存储项集合中定义的信息监视并返回读取结果
        /// </summary>
        /// <param name="subscription"></param>
        /// <returns></returns>
        public static List<string> SyncReadAllItems(Opc.Da.Subscription subscription)
        {
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }

                List<string> list = new List<string>();
                // Reads every item in the given group in one synchronous call and builds one
                // string per result, in result order.
                Opc.Da.ItemValueResult[] values = subscription.Read(subscription.Items);
                foreach (Opc.Da.ItemValueResult value in values)      //遍历订阅项的各个对象
                {
                    // A null value gives "ItemName:" because of the null-conditional call.
                    list.Add(value.ItemName + ":" + value.Value?.ToString());

                }
                return list;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步读数据时：" + ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Reads one device's DB2 byte block through the standing read group and returns it as a
        /// byte array, or null with OpcError set. The device is the first kind-28 row whose
        /// F_S7Connection equals S7Connection; single quotes are doubled to keep the SQL literal
        /// intact. Bad-quality reads are counted per connection in ErrorCount.
        /// </summary>
        public static byte[] SyncReadAllItems(string S7Connection)
        {
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }
                // Emptying the group first also removes an item left behind when an earlier call
                // returned before reaching its final RemoveItems.
                _readSubscription.RemoveItems(_readSubscription.Items);
                string[] itemname = new string[1];
                DataView devviw = dbo.ExceSQL("SELECT F_DBW2Address,F_DBWGetLength  FROM T_Base_Device WHERE (F_DeviceKindIndex = 28 and F_S7Connection='" + S7Connection.Replace("'", "''") + "')").Tables[0].DefaultView;

                // Only the first matching row is used; when no row matches, the method returns
                // null without touching OpcError.
                if (devviw.Count > 0)
                {
                    itemname[0] = S7Connection + "DB2,byte" + devviw[0]["F_DBW2Address"].ToString() + "," + Convert.ToInt32(devviw[0]["F_DBWGetLength"]).ToString();
                }
                else
                { return null; }


                Opc.Da.Item[] items = new Opc.Da.Item[itemname.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    items[i].ItemName = itemname[i];

                }
                Opc.Da.ItemResult[] results = _readSubscription.AddItems(items);
                sbc.Remove(0, sbc.Length);
                // The second-to-last character of the connection ID selects the counter. For
                // "S7:[S7 connection_3]" it is "3", so QueeID = 3 − 1 = 2, while "A" and "B" go to
                // slots 9 and 10. Any other character makes Convert.ToInt32 throw or gives an
                // index outside 0–10, which ends in the catch.
                sbc = sbc.Append(S7Connection.Substring(S7Connection.Length - 2, 1));
                int QueeID=0;
                switch(S7Connection.Substring(S7Connection.Length - 2, 1))
                {
                    case "A":
                        QueeID = 9;
                        break;
                    case "B":
                        QueeID = 10;
                    break;
                    default:
                        QueeID = Convert.ToInt32(sbc.ToString()) - 1;
                        break;
                }

                // After two Bad reads on this connection (counter 0→1→2), later calls return here
                // before reading. The array is public; within this method only a Good-quality read
                // sets the slot back to 0.
                if (ErrorCount[QueeID] > 1) 
                {
                    _opcError = "同步数据时：OPC Server没连接到PLC，并且超过重复连接次数!请先关闭命令开关，检查通讯线路，确认后重新打开命令开关！";
                    return null;
                }
                Opc.Da.ItemValueResult[] values = _readSubscription.Read(_readSubscription.Items);
                if (values.Length == 0)
                {
                    _opcError = "同步读数据时：OPC Server没连接到PLC!";
                    return null;
                }
                // A quality that is neither Bad nor Good leaves the counter unchanged, and the
                // value is still returned.
                if (values[0].Quality == Opc.Da.Quality.Bad)
                {
                    ErrorCount[QueeID]++;
                    _opcError = "同步读数据时：OPC Server没连接到PLC!";
                    return null;
                }
                else if(values[0].Quality == Opc.Da.Quality.Good)
                {
                    ErrorCount[QueeID]=0;
                }
                // The value is cast to Array and copied into a new byte array of the same length;
                // a value that is not an array throws and ends in the catch.
                Array wt = (Array)(values[0].Value);
                byte[] Bytes = new byte[wt.GetLength(0)];
                Array.Copy(wt, Bytes, wt.GetLength(0));
                //将OPC组中的以读项目删除
                _readSubscription.RemoveItems(_readSubscription.Items);

                return Bytes;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步读数据时：" + ex.Message;
                return null;
            }
        }

        public static string SyncReadItemValue(string itemname)
        {
            // Reads one item, prefixed with PlcConnectionID, through a throwaway group with a GUID
            // name, then removes its items and disposes the group. Returns null when the group
            // cannot be created, an empty string when no value or a null value comes back, and the
            // value's text otherwise.
            string[] itemnames = new string[] {itemname} ;
            Opc.Da.Subscription subscription = CreateItemGroup(_PLCconnectionID,Guid.NewGuid().ToString(), itemnames);
            if (subscription == null) return null;
            string valueString = "";
            Opc.Da.ItemValueResult[] values = subscription.Read(subscription.Items);
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }

                if (values.Length != 0)
                {
                    if (values[0].Value != null)
                    {
                        valueString = values[0].Value.ToString();
                    }

                }
                subscription.RemoveItems(subscription.Items);
                subscription.Dispose();
                return valueString;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步读数据时：" + ex.Message;
                return null;
            }
        }

        public static byte[] SyncReadAllItems() 
        {
            // Reads every item currently in the standing read group, which this method never fills
            // itself, and converts the first value to bytes. An empty group yields no values and
            // returns null with OpcError set.
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }
                // Uses the global ConnectCount instead of the per-connection ErrorCount: more than
                // one earlier Bad read blocks the call until ConnectCount is set back to 1 or
                // less.
                if (ConnectCount > 1) 
                {
                    _opcError = "同步数据时：OPC Server没连接到PLC，并且超过重复连接次数!请先关闭命令开关，检查通讯线路，确认后重新打开命令开关！";
                    return null;
                }
                Opc.Da.ItemValueResult[] values = _readSubscription.Read(_readSubscription.Items);
                if (values.Length == 0)
                {
                    _opcError = "同步读数据时：OPC Server没连接到PLC!";
                    return null;
                }
                if (values[0].Quality == Opc.Da.Quality.Bad)
                {
                    // The increment goes through the ConnectCount setter; the new value is at
                    // least 1, so it never clears OpcError here.
                    ConnectCount++;
                    _opcError = "同步读数据时：OPC Server没连接到PLC!";
                    return null;
                }
                Array wt = (Array)(values[0].Value);
                byte[] Bytes = new byte[wt.GetLength(0)];
                Array.Copy(wt, Bytes, wt.GetLength(0));

                return Bytes;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步读数据时：" + ex.Message;
                return null;
            }
        }
        /// <summary>
        /// 同步写入项目值，项目存储项列表为define TagList 
        /// </summary>
        /// <returns>操作成功(true),操作失败(false)</returns>
        public static bool SyncWriteAllItemValue(string[] itemnames, string[] itemvalue)
        {
            try
            {
                // Writes itemvalue[i] to itemnames[i], each name prefixed with PlcConnectionID,
                // through the standing write group. itemvalue must have at least as many entries
                // as itemnames, and each value is sent as a string.
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return false;
                }
                // Shares the ConnectCount gate with SyncReadAllItems(), so repeated bad reads
                // block writes as well.
                if (ConnectCount > 1)
                {
                    _opcError = "同步数据时：OPC Server没连接到PLC，并且超过重复连接次数!请先关闭命令开关，检查通讯线路，确认后重新打开命令开关！";
                    return false;
                }

                Opc.Da.Item[] items = new Opc.Da.Item[itemnames.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    items[i].ItemName = _PLCconnectionID + itemnames[i];

                }

                // Emptying the write group before adding ensures that only this call's items are
                // written.
                _writeSubscription.RemoveItems(_writeSubscription.Items);
                Opc.Da.ItemResult[] added = _writeSubscription.AddItems(items);
                Opc.Da.ItemValue[] values = new Opc.Da.ItemValue[added.Length];
                for (int i = 0; i < added.Length; i++)
                {
                    // The first item the server rejects on AddItems aborts the call before
                    // anything is written, after the group is emptied again.
                    if (added[i].ResultID.Failed())
                    {
                        _writeSubscription.RemoveItems(_writeSubscription.Items);
                        _opcError = "同步写数据时：" + added[i].ItemName + " " + added[i].ResultID.ToString();
                        return false;
                    }
                    values[i] = new Opc.Da.ItemValue(added[i]);
                    values[i].Value = itemvalue[i];
                }

                // Items are removed right after Write and before the results are checked, so the
                // group is empty on both the success and the failure return; only the first
                // failing result is reported.
                Opc.IdentifiedResult[] results = _writeSubscription.Write(values);
                _writeSubscription.RemoveItems(_writeSubscription.Items);
                foreach (Opc.IdentifiedResult r in results)
                {
                    if (r.ResultID.Failed())
                    {
                        _opcError = "同步写数据时：" + r.ItemName + " " + r.ResultID.ToString();
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步写数据时：" + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 同步写入项目值，项目存储项列表为define TagList 
        /// </summary>
        /// <returns>操作成功(true),操作失败(false)</returns>
        public static bool SyncWriteAllItemValue(StringBuilder[] itemnames, StringBuilder[] itemvalue)
        {
            try
            {
                // Follows the same path as the string[] overload, with names and values converted
                // through ToString; itemvalue must be at least as long as itemnames.
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return false;
                }
                if (ConnectCount > 1)
                {
                    _opcError = "同步数据时：OPC Server没连接到PLC，并且超过重复连接次数!请先关闭命令开关，检查通讯线路，确认后重新打开命令开关！";
                    return false;
                }

                Opc.Da.Item[] items = new Opc.Da.Item[itemnames.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    items[i].ItemName = _PLCconnectionID + itemnames[i].ToString();

                }

                _writeSubscription.RemoveItems(_writeSubscription.Items);
                Opc.Da.ItemResult[] added = _writeSubscription.AddItems(items);
                Opc.Da.ItemValue[] values = new Opc.Da.ItemValue[added.Length];
                for (int i = 0; i < added.Length; i++)
                {
                    if (added[i].ResultID.Failed())
                    {
                        _writeSubscription.RemoveItems(_writeSubscription.Items);
                        _opcError = "同步写数据时：" + added[i].ItemName + " " + added[i].ResultID.ToString();
                        return false;
                    }
                    values[i] = new Opc.Da.ItemValue(added[i]);
                    values[i].Value = itemvalue[i].ToString();
                }

                Opc.IdentifiedResult[] results = _writeSubscription.Write(values);
                _writeSubscription.RemoveItems(_writeSubscription.Items);
                foreach (Opc.IdentifiedResult r in results)
                {
                    if (r.ResultID.Failed())
                    {
                        _opcError = "同步写数据时：" + r.ItemName + " " + r.ResultID.ToString();
                        return false;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步写数据时：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 用来短暂的读特定点信息，读完后该点即从列表中删除
        /// </summary>
        /// <param name="itemnames">需要读的数据项</param>
        /// <returns></returns>
        public static object[] SyncReadItemValues(string[] itemnames)
        {
            try
            {
                if (!_IfConnectOPCServer)
                {
                    if (!ConnectOPCServer(_hostname, _progID)) return null;
                }

                // Adds the prefixed names to the standing temp group, reads it, and returns the
                // values as objects in read order. An empty itemnames array ends in the catch
                // because values[0] does not exist, returning null and clearing the connected
                // flag.
                Opc.Da.Item[] items = new Opc.Da.Item[itemnames.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = new Opc.Da.Item();
                    items[i].ClientHandle = Guid.NewGuid().ToString();
                    items[i].ItemPath = null;
                    items[i].ItemName = _PLCconnectionID + itemnames[i];
                }

                Opc.Da.ItemResult[] results = _tempSubscription.AddItems(items);
                // Read covers every item in the group, not just those added here, so an item
                // already in the group appears in the results too.
                Opc.Da.ItemValueResult[] values = _tempSubscription.Read(_tempSubscription.Items);
                // Only the first result's quality is checked: Bad removes the items and returns
                // null, and any other quality returns all values, whatever their own quality.
                if (values[0].Quality == Opc.Da.Quality.Bad)
                {
                    _tempSubscription.RemoveItems(_tempSubscription.Items);
                    _opcError = "同步读数据时：OPC Server没连接到PLC!";
                    return null;
                }
                object[] reslutObjects = new object[values.Length];
                int q = 0;
                //将返回值结果转成object数组
                foreach (Opc.Da.ItemValueResult value in values)
                {
                    reslutObjects[q] = value.Value;
                    q++;
                }
                //将OPC组中的以读项目删除
                _tempSubscription.RemoveItems(_tempSubscription.Items);
                return reslutObjects;
            }
            catch (Exception ex)
            {
                _IfConnectOPCServer = false;
                _opcError = "同步读数据时：" + ex.Message;
                return null;
            }
        }

	}


}
