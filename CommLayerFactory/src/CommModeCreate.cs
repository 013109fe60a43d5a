using System;
using System.Reflection;

using System.Runtime.Remoting.Messaging;
using System.Net.Configuration;

using Model;
using ICommLayer;

using System.Net.Sockets;
using System.Timers;

namespace CommLayerFactory
{
    /// <summary>
    /// Sealed with a private constructor, so it is used only through its static factory methods.
    /// </summary>
    public sealed class CommModeCreate
    {
        private CommModeCreate()
        {

        }

        /// <summary>
        /// Shared static state: concurrent calls overwrite path and devinfo, so a caller may build
        /// from another device's module.
        /// </summary>
        static string path = "";
        static MDevice devinfo;
        /// 創建查詢設備(niaq_getstate)的通訊類別
        /// <summary>
        /// 創建查詢設備(niaq_getstate)的通訊類別
        /// </summary>
        /// <param name="Devices">設備編號
        /// 1.主機 A1HOST
        /// 2.運輸 AMR
        /// 3.前端掃描器 FrontScaner
        /// 4.PLC PLC
        /// 5.雷射測距儀 Laser
        /// 6.序列埠 RS232
        /// 7.模內無傷記號機 Marker
        /// 8.讀IC卡
        /// 9.SQLServer資料庫
        /// 10.WMS
        /// 11.MES
        /// 12.掛號機
        /// 13.模內品檢QA</param>
        /// <returns></returns>
        public static IGetDeviceState CreateGetDeviceState(int Devices)
        {
            string TypeName = "";

            try
            {
                path = GetPath(Devices);


                TypeName = path + ".CGetDeviceState";



                // The assembly name and the namespace of the created type are both the device's
                // CommType, e.g. CommType "X" loads assembly "X" and creates "X.CGetDeviceState";
                // CreateInstance returns null if that type is absent, so the cast yields null
                // rather than throwing.
                return (IGetDeviceState)Assembly.Load(path).CreateInstance(TypeName);

            }
            catch (Exception e)
            {
                // "throw e" resets the stack trace to this method, hiding where the load or lookup
                // failed.
                throw e;
            }
        }

        /// 創建發送設備命令(niaq_rs232)的通訊類別
        /// <summary>
        /// 創建發送設備命令(niaq_rs232)的通訊類別
        /// </summary>
        /// <param name="Devices">設備編號 
        /// 1.主機 A1HOST
        /// 2.運輸 AMR
        /// 3.前端掃描器 FrontScaner
        /// 4.PLC PLC
        /// 5.雷射測距儀 Laser
        /// 6.序列埠 RS232
        /// 7.模內無傷記號機 Marker
        /// 8.讀IC卡
        /// 9.SQLServer資料庫
        /// 10.WMS
        /// 11.MES
        /// 12.掛號機
        /// 13.模內品檢QA</param>
        /// <returns></returns>
        public static ISendDeviceOrder CreateSendDeviceOrder(int Devices)
        {

            string TypeName = "";

            try
            {
                path = GetPath(Devices);



                TypeName = path + ".CSendDeviceOrder";


                // Same naming rule as the state query: the module must expose CSendDeviceOrder in
                // a namespace equal to its assembly name.
                return (ISendDeviceOrder)Assembly.Load(path).CreateInstance(TypeName);


            }
            catch (Exception e)
            {
                throw e;
            }


        }


        /// 讀取儲存介面及實體DLL檔路徑
        /// <summary>
        /// 讀取儲存介面及實體DLL檔路徑
        /// </summary>
        /// <param name="Devices">設備編號 
        /// 1.主機 A1HOST
        /// 2.運輸 AMR
        /// 3.前端掃描器 FrontScaner
        /// 4.PLC PLC
        /// 5.雷射測距儀 Laser
        /// 6.序列埠 RS232
        /// 7.模內無傷記號機 Marker
        /// 9.SQLServer資料庫
        /// 10.WMS
        /// 11.MES
        /// 12.掛號機
        /// 13.模內品檢QA</param>
        /// <returns>儲存介面及實體DLL檔路徑</returns>
        private static string GetPath(int Devices)
        {
            try
            {
                devinfo = CGetInfo.GetDeviceInfo(Devices);

                if (devinfo.CommType!=null)
                {
                    return devinfo.CommType;
                }
                else
                {                    
                    // A null CommType makes the caller build ".CGetDeviceState" or
                    // ".CSendDeviceOrder" and then fail inside Assembly.Load.
                    return null;
                }

            }
            catch (Exception e)
            {
                throw e;
            }


        }
    }
}
