// Stand-in for the OPC DA .NET API (OpcNetApi.dll with namespaces Opc and Opc.Da, OpcNetApi.Com.dll with
// namespace OpcCom) and for the OPC DA server behind it (an S7 PLC gateway, a device). It holds only the
// members OPCClient calls. It is written from those callers, not from the real API.
// The "server" is in memory: discovery lists the ProgIDs in ServerEnumerator.KnownProgIDs; items named
// "<connection>DB<n>,byte<a>" (one byte) or "<connection>DB<n>,byte<a>,<len>" (a block of len bytes)
// address one byte store per connection and data block, so a write is seen by the next read of either form.
// Written values are converted to bytes; an item name of another form reads with Bad quality, and its
// write fails with the result E_UNKNOWNITEMNAME.
// No update timer runs, so DataChanged is never raised.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Opc
{
    public class Specification
    {
        public static readonly Specification COM_DA_20 = new Specification();
    }

    public class ConnectData
    {
    }

    public interface IDiscovery
    {
        Server[] GetAvailableServers(Specification specification, string host, ConnectData connectData);
    }

    public class Server
    {
        private string _name;
        public Server(string name) { _name = name; }
        public string Name
        {
            get { return _name; }
        }
    }

    public class ItemIdentifier
    {
        public string ItemName { get; set; }
        public string ItemPath { get; set; }
        public object ClientHandle { get; set; }
    }

    // The outcome of one item's add or write; a name starting with "E_" is a failure.
    public struct ResultID
    {
        private string _name;
        public ResultID(string name) { _name = name; }
        public bool Failed() { return _name != null && _name.StartsWith("E_"); }
        public override string ToString() { return _name ?? "S_OK"; }
    }

    public class IdentifiedResult : ItemIdentifier
    {
        public ResultID ResultID { get; set; }
    }
}

namespace Opc.Da
{
    public struct Quality
    {
        private int _code;
        private Quality(int code) { _code = code; }
        public static readonly Quality Good = new Quality(0xC0);
        public static readonly Quality Bad = new Quality(0x00);
        public static bool operator ==(Quality a, Quality b) { return a._code == b._code; }
        public static bool operator !=(Quality a, Quality b) { return a._code != b._code; }
        public override bool Equals(object obj) { return obj is Quality && ((Quality)obj)._code == _code; }
        public override int GetHashCode() { return _code; }
    }

    public class Item : ItemIdentifier
    {
    }

    public class ItemResult : Item
    {
        public Opc.ResultID ResultID { get; set; }
    }

    public class ItemValue : ItemIdentifier
    {
        public ItemValue(ItemIdentifier item)
        {
            ItemName = item.ItemName;
            ItemPath = item.ItemPath;
            ClientHandle = item.ClientHandle;
        }
        public object Value { get; set; }
    }

    public class ItemValueResult : ItemValue
    {
        public ItemValueResult(ItemIdentifier item) : base(item) { }
        public Quality Quality { get; set; }
    }

    public delegate void DataChangedEventHandler(object subscriptionHandle, object requestHandle, ItemValueResult[] values);

    public class SubscriptionState
    {
        public string Name { get; set; }
        public object ServerHandle { get; set; }
        public object ClientHandle { get; set; }
        public bool Active { get; set; }
        public int UpdateRate { get; set; }
        public float Deadband { get; set; }
        public string Locale { get; set; }
    }

    public class SubscriptionCollection : List<Subscription>
    {
    }

    public class Server : Opc.Server
    {
        // One byte store per connection prefix and data block ("S7:[S7 connection_1]DB2"), shared by every
        // server object of the process, as the PLC memory is.
        private static Dictionary<string, byte[]> _blocks = new Dictionary<string, byte[]>();
        private static Regex _itemName = new Regex(@"^(.*DB\d+),byte(\d+)(?:,(\d+))?$", RegexOptions.IgnoreCase);
        private bool _connected;

        public Server(string name) : base(name) { }

        public bool IsConnected
        {
            get { return _connected; }
        }

        /// <summary>
        /// In this stub Connect only sets a flag and succeeds for any server name. The real API
        /// connects to the OPC server over COM and fails when it cannot reach it.
        /// </summary>
        public void Connect()
        {
            _connected = true;
        }

        public void Disconnect()
        {
            _connected = false;
        }

        public Subscription CreateSubscription(SubscriptionState state)
        {
            if (!_connected) throw new InvalidOperationException("Server " + Name + " is not connected.");
            return new Subscription(state);
        }

        internal static ItemValueResult ReadItem(ItemIdentifier item)
        {
            ItemValueResult result = new ItemValueResult(item);
            Match m = _itemName.Match(item.ItemName ?? "");
            if (!m.Success)
            {
                result.Quality = Quality.Bad;
                return result;
            }
            int address = int.Parse(m.Groups[2].Value);
            int length = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 1;
            lock (_blocks)
            {
                byte[] block = Block(m.Groups[1].Value, address + length);
                if (m.Groups[3].Success)
                {
                    byte[] bytes = new byte[length];
                    Array.Copy(block, address, bytes, 0, length);
                    result.Value = bytes;
                }
                else
                {
                    result.Value = block[address];
                }
            }
            result.Quality = Quality.Good;
            return result;
        }

        internal static bool WriteItem(ItemValue value)
        {
            Match m = _itemName.Match(value.ItemName ?? "");
            if (!m.Success) return false;
            int address = int.Parse(m.Groups[2].Value);
            Array values = value.Value as Array;
            if (values == null) values = new object[] { value.Value };
            lock (_blocks)
            {
                byte[] block = Block(m.Groups[1].Value, address + values.Length);
                for (int i = 0; i < values.Length; i++)
                {
                    block[address + i] = Convert.ToByte(values.GetValue(i));
                }
            }
            return true;
        }

        private static byte[] Block(string key, int size)
        {
            byte[] block;
            if (!_blocks.TryGetValue(key, out block)) block = new byte[0];
            if (block.Length < size)
            {
                Array.Resize(ref block, size);
                _blocks[key] = block;
            }
            return block;
        }
    }

    public class Subscription : IDisposable
    {
        private List<Item> _items = new List<Item>();

        /// <summary>
        /// The state is ignored in this stub, so update rate, deadband and Active have no effect,
        /// unlike a real subscription.
        /// </summary>
        public Subscription(SubscriptionState state) { }

        public event DataChangedEventHandler DataChanged;

        public Item[] Items
        {
            get { return _items.ToArray(); }
        }

        /// <summary>
        /// This stub accepts every item with an empty ResultID, even a name the store cannot
        /// address. A real OPC DA server reports an unknown item as a failure when it is added.
        /// </summary>
        public ItemResult[] AddItems(Item[] items)
        {
            ItemResult[] results = new ItemResult[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                Item item = new Item();
                item.ItemName = items[i].ItemName;
                item.ItemPath = items[i].ItemPath;
                item.ClientHandle = items[i].ClientHandle;
                _items.Add(item);
                results[i] = new ItemResult();
                results[i].ItemName = item.ItemName;
                results[i].ItemPath = item.ItemPath;
                results[i].ClientHandle = item.ClientHandle;
            }
            return results;
        }

        public void RemoveItems(ItemIdentifier[] items)
        {
            for (int i = 0; i < items.Length; i++)
            {
                _items.RemoveAll(delegate(Item it) { return Equals(it.ClientHandle, items[i].ClientHandle); });
            }
        }

        public ItemValueResult[] Read(Item[] items)
        {
            ItemValueResult[] results = new ItemValueResult[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                results[i] = Server.ReadItem(items[i]);
            }
            return results;
        }

        public IdentifiedResult[] Write(ItemValue[] values)
        {
            IdentifiedResult[] results = new IdentifiedResult[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                results[i] = new IdentifiedResult();
                if (!Server.WriteItem(values[i])) results[i].ResultID = new ResultID("E_UNKNOWNITEMNAME");
                results[i].ItemName = values[i].ItemName;
                results[i].ClientHandle = values[i].ClientHandle;
            }
            return results;
        }

        public void Dispose()
        {
            _items.Clear();
        }
    }
}

namespace OpcCom
{
    public class ServerEnumerator : Opc.IDiscovery
    {
        // The OPC DA servers this machine offers; 009's App.config names one under OPCProgID.
        public static readonly string[] KnownProgIDs = new string[] { "OPC.SimaticNET" };

        /// <summary>
        /// The host and connectData arguments are ignored in this stub, so it lists the same
        /// ProgIDs for any machine. The real enumerator asks the named host.
        /// </summary>
        public Opc.Server[] GetAvailableServers(Opc.Specification specification, string host, Opc.ConnectData connectData)
        {
            if (specification != Opc.Specification.COM_DA_20) return new Opc.Server[0];
            Opc.Server[] servers = new Opc.Server[KnownProgIDs.Length];
            for (int i = 0; i < KnownProgIDs.Length; i++)
            {
                servers[i] = new Opc.Da.Server(KnownProgIDs[i]);
            }
            return servers;
        }
    }
}
