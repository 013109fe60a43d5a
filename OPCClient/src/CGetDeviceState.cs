/*
 * Implements IGetDeviceState by reading PLC data through the static CCommonOPCClient. Device
 * parameters come from CGetInfo.GetDeviceInfo, and the OPC host and ProgID are reloaded from
 * AppSettings before each read, so a reconnect inside CCommonOPCClient uses the current settings.
 * GetDeviceState returns a device's DB2 byte block as ints, while GetStringData reads a flag byte
 * plus text bytes and sets the flag to 2 after a good read. Failures return null and leave a
 * message in CommLayerError, usually ending with CCommonOPCClient.OpcError.
 */
using System;
using ICommLayer;
using OPCClient;
using DBFactory;
using Model;
using CommonClassLib;
using System.Data;

namespace OPCClient
{
    public class CGetDeviceState : IGetDeviceState
    {
        //通讯方式错误信息
        private string _commLayerError;
        public string CommLayerError
        {
            get { return _commLayerError; }
            set { _commLayerError = value; }
        }

        //获取数据库对象
        private DBOperator dbo = CCommonOPCClient.dbo;
        

        /// <summary>
        /// Opens the DBOperator shared with CCommonOPCClient; each new instance opens that same
        /// object again.
        /// </summary>
        public CGetDeviceState() { dbo.Open();}


        /// <param name="DeviceIndex">设备索引</param>
        /// <param name="TaskIndex">任务索引</param>
        /// <returns>如果发生错误，返回null；正常返回是整型数组</returns>

        public int[] GetDeviceState(int DeviceIndex, int TaskIndex)
        {
            // Device kinds other than 28 get this array of 20 zeros back, not null.
            int[] tempint = new int[20];
            MDevice deviceinfo = CGetInfo.GetDeviceInfo(DeviceIndex);   //获取设备参数信息

            try
            {
                // A DeviceIndex of 0 is how a device missing from the table shows up here.
                if (deviceinfo.DeviceIndex == 0)
                {
                    _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState发生错误：在设备表中没找到设备所引！";
                    return null;
                }
                CCommonOPCClient.Hostname = AppSettings.GetValue("HostName");
                CCommonOPCClient.ProgID = AppSettings.GetValue("OPCProgID");

                switch (deviceinfo.DeviceKind.ToString())
                {
                    case "28":
                        // The result length is Dbw2Getlength, the same count the OPC item
                        // requests. Array.Copy widens each byte to an int (0xFF becomes 255); if
                        // fewer bytes come back, Array.Copy throws and the catch returns null.
                        tempint = new int[(int)deviceinfo.Dbw2Getlength];
                        byte[] bv = CCommonOPCClient.SyncReadAllItems(deviceinfo.S7Connection);
                        if (bv == null)
                        {
                            _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState：" + deviceinfo.S7Connection + CCommonOPCClient.OpcError;
                            return null;
                        }
                        Array.Copy(bv, tempint, (int)deviceinfo.Dbw2Getlength);
                        return tempint;
                    default:
                        return tempint;
                }
            }

            catch (Exception ex)
            {
                _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState发生错误：" + ex.Message;
                return null;
            }

        }

        /// <summary>
        /// Returns the device's text message when its flag byte reads 1, and null otherwise. A null
        /// with CommLayerError unchanged means the flag was not 1 or the device kind is neither 7
        /// nor 21.
        /// </summary>
        public string GetStringData(int DeviceIndex, int TaskIndex)
        {
            string tempstr = "";
            string[] itemname;
            string tempMsg="";
            string[] itemnameread;

            MDevice deviceinfo = CGetInfo.GetDeviceInfo(DeviceIndex);   //获取设备参数信息
            try
            {
                if (deviceinfo.DeviceIndex == 0)
                {
                    _commLayerError = "OPCClient.CGetDeviceState.GetStringData发生错误：在设备表中没找到设备所引！";
                    return null;
                }
                CCommonOPCClient.Hostname = AppSettings.GetValue("HostName");
                CCommonOPCClient.ProgID = AppSettings.GetValue("OPCProgID");
                // This static prefix stays in effect for later CCommonOPCClient reads and writes,
                // whoever makes them.
                CCommonOPCClient.PlcConnectionID = deviceinfo.S7Connection;
                itemnameread = new string[]{"DB2,byte" + Convert.ToString(deviceinfo.Dbw2Address)};
                switch (deviceinfo.DeviceKind.ToString())
                {
                    case "7":
                        // Kind 7 reads 11 consecutive single-byte items: with address 100 that is
                        // DB2,byte100 to DB2,byte110. Byte 100 is the flag, and bytes 101–110
                        // become a 10-character string with one char per byte value.
                        itemname = new string[11];
                        itemname[0] = "DB2,byte" + Convert.ToString(deviceinfo.Dbw2Address);
                        for (int i = 1; i < 11; i++)             //预留读取的设备状态个数控制在10个以内，暂时读10个
                        {
                            itemname[i] = "DB2,byte" + Convert.ToString(deviceinfo.Dbw2Address + i);
                        }
                        object[] bv = CCommonOPCClient.SyncReadItemValues(itemname);
                        if (bv == null)
                        {
                            _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState：" + CCommonOPCClient.OpcError;
                            return null;
                        }
                        // bv[0] is compared as text, so the flag must read exactly 1.
                        if (bv[0].ToString() != "1") return null;
                        byte[] Bytes = new byte[bv.Length];
                        // Array.Copy unboxes each object into a byte; a value that is not a boxed
                        // byte throws and lands in the catch.
                        Array.Copy(bv, Bytes, bv.Length);
                        tempMsg = Bytes[0].ToString();
                        for (int j = 1; j <= 10; j++)
                        {
                            tempstr = tempstr + Convert.ToChar(Bytes[j]);
                        }
                        break;
                    case "21":
                        // Kind 21 uses the same layout with 32 text bytes after the flag, 33 items
                        // in all.
                        itemname = new string[33];
                        itemname[0] = "DB2,byte" + Convert.ToString(deviceinfo.Dbw2Address);
                        for (int i = 1; i < 33; i++)             //预留读取的设备状态个数控制在32个以内，暂时读32个
                        {
                            itemname[i] = "DB2,byte" + Convert.ToString(deviceinfo.Dbw2Address + i);
                        }
                         bv = CCommonOPCClient.SyncReadItemValues(itemname);
                        if (bv == null)
                        {
                            _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState：" + CCommonOPCClient.OpcError;
                            return null;
                        }
                        if (bv[0].ToString() != "1") return null;
                        Bytes = new byte[bv.Length];
                        Array.Copy(bv, Bytes, bv.Length);
                        tempMsg = Bytes[0].ToString();
                        for (int j = 1; j <= 32; j++)
                        {
                            tempstr = tempstr + Convert.ToChar(Bytes[j]);
                        }
                        break;
                    default:
                        break;
                }
                //设定已经读过,只有当放大器通过SGLIB返回正确状态数据时才能写控制字，否则读完状态后进入死循环
                if (tempMsg == "1") 
                {
                    // itemnameread holds only the flag address, so only that byte is set to 2.
                    string[] itemvalue = new string[] { "2" };
                    if (!CCommonOPCClient.SyncWriteAllItemValue(itemnameread, itemvalue))
                    {
                        _commLayerError = "OPCClient.CGetDeviceState.GetDeviceState：" + CCommonOPCClient.OpcError;
                        return null;
                    }
                    return tempstr;
                }
                else
                {
                    return null;
                }
            }

            catch (Exception ex)
            {
                _commLayerError = "OPCClient.CGetDeviceState.GetStringData发生错误：" + ex.Message;
                return null;
            }

        }

    }
}
