using System;
using System.Text;
using ICommLayer;
using Model;
using CommonClassLib;

namespace OPCClient
{
    /// <summary>
    /// Sends orders and data to an S7 PLC through the shared static OPC client.
    /// An order is written to the device's send block DB1 from F_DBW1Address, F_DBWSendLength bytes
    /// long, one "DB1,byte&lt;address&gt;" item per byte, in the layout that the replies are read in
    /// from DB2 (CParsePLCData.GetDeviceState, CStaticClass.GetDeviceState), words high byte first:
    ///   byte 0      MessageIndex                     (reply byte 0: first status byte)
    ///   byte 1      Order                            (reply byte 1: state/error code)
    ///   bytes 2-3   TaskIndex, word                  (reply bytes 2-3: task number)
    ///   bytes 4-15  StartX, StartY, StartZ, EndX, EndY, EndZ, one word each (0 to 65535);
    ///               the 5-argument order has ArrowDeviceIndex at bytes 4-5.
    ///               (The reply's X and Y are read as 4 bytes each; the order has one word each.)
    /// The rest of the block is written as 0; fields beyond F_DBWSendLength are not written.
    /// </summary>
    public class CSendDeviceOrder : ISendDeviceOrder
    {
        //通讯方式错误信息
        private string _commLayerError;
        public string CommLayerError
        {
            get { return _commLayerError; }
            set { _commLayerError = value; }
        }

        #region ISendDeviceOrder 成员

        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ)
        {
            return WriteOrder(MessageIndex, Order, DeviceIndex, new int[] { TaskIndex, StartX, StartY, StartZ, EndX, EndY, EndZ });
        }

        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int ArrowDeviceIndex)
        {
            return WriteOrder(MessageIndex, Order, DeviceIndex, new int[] { TaskIndex, ArrowDeviceIndex });
        }

        public bool SendDeviceOrder(int MessageIndex, int TaskIndex, int Order, int DeviceIndex, int StartX, int StartY, int StartZ, int EndX, int EndY, int EndZ, string DoubleFork)
        {
            return true;
        }

        public bool SendDeviceOrder(int DeviceIndex, string TobaccoCode, bool HaveFirstProjectCode, bool IfSmallTobacco, int Count)
        {
            return true;
        }

        /// <summary>
        /// Writes the items on the S7 connection of the given device.
        /// </summary>
        public bool WriteDBData(StringBuilder[] ItemNames, StringBuilder[] ItemValues, int deviceindex)
        {
            try
            {
                CCommonOPCClient.Hostname = AppSettings.GetValue("HostName");
                CCommonOPCClient.ProgID = AppSettings.GetValue("OPCProgID");
                CCommonOPCClient.PlcConnectionID = CGetInfo.GetDeviceInfo(deviceindex).S7Connection;
                if (!CCommonOPCClient.SyncWriteAllItemValue(ItemNames, ItemValues))
                {
                    _commLayerError = "OPCClient.CSendDeviceOrder.WriteDBData：" + CCommonOPCClient.OpcError;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _commLayerError = "OPCClient.CSendDeviceOrder.WriteDBData发生错误：" + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Writes the items on the S7 connection that was set last (CCommonOPCClient.PlcConnectionID).
        /// </summary>
        public bool WriteDBData(string[] ItemNames, string[] ItemValues)
        {
            try
            {
                CCommonOPCClient.Hostname = AppSettings.GetValue("HostName");
                CCommonOPCClient.ProgID = AppSettings.GetValue("OPCProgID");
                if (!CCommonOPCClient.SyncWriteAllItemValue(ItemNames, ItemValues))
                {
                    _commLayerError = "OPCClient.CSendDeviceOrder.WriteDBData：" + CCommonOPCClient.OpcError;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                _commLayerError = "OPCClient.CSendDeviceOrder.WriteDBData发生错误：" + ex.Message;
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Builds the DB1 block in the layout above and writes it on the device's S7 connection.
        /// </summary>
        private bool WriteOrder(int MessageIndex, int Order, int DeviceIndex, int[] words)
        {
            try
            {
                MDevice deviceinfo = CGetInfo.GetDeviceInfo(DeviceIndex);   //获取设备参数信息
                byte[] fields = new byte[2 + 2 * words.Length];
                fields[0] = Convert.ToByte(MessageIndex);
                fields[1] = Convert.ToByte(Order);
                for (int i = 0; i < words.Length; i++)
                {
                    fields[2 + 2 * i] = Convert.ToByte(words[i] >> 8);//高8位
                    fields[3 + 2 * i] = Convert.ToByte(words[i] & 0xFF);//低8位
                }
                byte[] block = new byte[deviceinfo.Dbw1SendLength];
                Array.Copy(fields, block, Math.Min(fields.Length, block.Length));
                string[] itemnames = new string[block.Length];
                string[] itemvalues = new string[block.Length];
                for (int i = 0; i < block.Length; i++)
                {
                    itemnames[i] = CGeneralFunction.DBSend + ",byte" + Convert.ToString(deviceinfo.Dbw1Address + i);
                    itemvalues[i] = block[i].ToString();
                }
                CCommonOPCClient.PlcConnectionID = deviceinfo.S7Connection;
                return WriteDBData(itemnames, itemvalues);
            }
            catch (Exception ex)
            {
                _commLayerError = "OPCClient.CSendDeviceOrder.SendDeviceOrder发生错误：" + ex.Message;
                return false;
            }
        }
    }
}
