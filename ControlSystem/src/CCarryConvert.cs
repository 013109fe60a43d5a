/*
 * Converts integers to and from binary, octal, decimal and hexadecimal text, splits and joins
 * 16-bit values as two bytes with the high byte first, and keeps a daily communication log on
 * disk. WriteDarkCasket builds one record from a timestamp, interface, command, address and
 * payload, then passes it to WriteCommLog. WriteCommLog picks a numbered file for the current date
 * in a DarkCasket folder under the process's current directory, and moves to the next number once
 * a file passes the DarkCasketSize app setting. ReadCommLog joins one day's numbered files back
 * into a single string. NeatenDarkCasket deletes old days, using the DarkCasketDays setting, once
 * the folder holds too many files. All of these use one file-name rule: the date text with '/'
 * turned into '-', then a two-digit number from 01 to 99, then ".log".
 */
namespace ControlSystem
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Configuration;

    /// <summary>
    /// 类名：CCarryConvert
    /// 功能：资料进制转换及日志文件操作
    /// </summary>
    public static class CCarryConvert
    {
        /// <summary>
        /// 十进制转成十六进制
        /// </summary>
        /// <param name="dec">指定byte型资料</param>
        /// <returns>回传字符串型资料</returns>
        public static string DecimalToHex(byte dec)
        {
            // The result is lowercase hex with no padding or prefix, so 10 gives "a" and 255 gives
            // "ff".
            return (Convert.ToString(dec, 16));
        }

        /// <summary>
        /// A negative value comes back as its 32-bit two's complement, so -1 gives "ffffffff".
        /// </summary>
        public static string DecimalToHex(int dec)
        {
            return (Convert.ToString(dec, 16));
        }

        /// <summary>
        /// 十进制转成八进制
        /// </summary>
        /// <param name="dec">指定byte型资料</param>
        /// <returns>回传字符串型资料</returns>
        public static string DecimalToOct(byte dec)
        {
            // 8 gives "10" and 255 gives "377".
            return (Convert.ToString(dec, 8));
        }

        /// <summary>
        /// 二进制转成十进制
        /// </summary>
        /// <param name="bin">指定string型资料</param>
        /// <returns>回传int型资料</returns>
        public static int BinToDecimal(string bin)
        {
            // "101" gives 5. A 32-digit string whose first digit is 1 comes back negative, and any
            // character other than 0 or 1 throws FormatException.
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// 八进制转成十进制
        /// </summary>
        /// <param name="Oct">指定string型资料</param>
        /// <returns>回传int型资料</returns>
        public static int OctToDecimal(string Oct)
        {
            return Convert.ToInt32(Oct, 8);
        }

        /// <summary>
        /// 十六进制转成十进制
        /// </summary>
        /// <param name="hex">指定string型资料</param>
        /// <returns>回传int型资料</returns>
        public static int HexToDecimal(string hex)
        {
            // "ff" gives 255; a value needing more than eight hex digits throws OverflowException.
            return Convert.ToInt32(hex, 16);
        }

        /// <summary>
        /// 十六进制转成一字节
        /// </summary>
        /// <param name="hex">指定string型资料</param>
        /// <returns>回传byte型资料</returns>
        public static byte HexToByte(string hex)
        {
            // Only values up to "ff" fit in a byte, so "100" throws OverflowException.
            return Convert.ToByte(hex, 16);
        }

        /// <summary>
        /// Returns 1 when bit bitno of Int is set and 0 otherwise, testing against a mask of 2 to
        /// the power bitno built with Math.Pow. Int = 6 with bitno = 1 gives mask 2, and 6 &amp; 2
        /// = 2, so the result is 1; bitno = 0 gives mask 1, and 6 &amp; 1 = 0, so the result is 0.
        /// bitno must stay within 0 to 30, because 2^31 does not fit an int and Convert.ToInt32
        /// throws OverflowException.
        /// </summary>
        public static byte GetBitFromInteger(int Int, int bitno)
        {
            if ((Int & Convert.ToInt32(Math.Pow(2, Convert.ToDouble(bitno)))) ==
                Convert.ToInt32(Math.Pow(2, Convert.ToDouble(bitno))))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Splits a value into two bytes, high byte first; this is the reverse of
        /// GetInt16FromBytes. 4660 (0x1234) gives {18, 52}, that is {0x12, 0x34}. The input must be
        /// 0 to 65535, because a negative or larger value shifts to something outside a byte and
        /// Convert.ToByte throws OverflowException.
        /// </summary>
        public static byte[] GetByteFromInt16(int _int16)
        {
            char[] anotquinto = new char[] { '.' };
            byte[] rs = new byte[2];

            //先取高位
            string[] kk = Convert.ToString(_int16 >> 8).Split(anotquinto);
            // The shifted int prints with no '.', so the split leaves the whole number in kk[0],
            // which is then parsed into the high byte.
            rs[0] = Convert.ToByte(kk[0]);

            //再取低位
            rs[1] = Convert.ToByte(_int16 & 0xFF);

            return rs;

        }

        /// <summary>
        /// Treats element 0 as the high byte and element 1 as the low byte, so {18, 52} gives 18 *
        /// 256 + 52 = 4660. The array needs at least two elements, and any further elements are
        /// ignored.
        /// </summary>
        public static UInt16 GetInt16FromBytes(byte[] _bytes)
        {
            UInt16 intPar = Convert.ToUInt16(_bytes[1] + _bytes[0] * 256);

            return intPar;
        }

        /// <summary>
        /// 读取暗匣讯息
        /// </summary>
        /// <param name="mydate">指定日志日期</param>
        /// <returns>回传日志讯息</returns>
        public static string ReadCommLog(string mydate)
        {
            // The assembly display name has no directory part. GetFullPath therefore places it
            // under the process's current directory, and GetDirectoryName strips it off again,
            // leaving the current directory as the base of the log folder.
            string DarkCasketFile = Path.GetFullPath(Assembly.GetExecutingAssembly().GetName().ToString());
            DarkCasketFile = Path.GetDirectoryName(DarkCasketFile);
            DarkCasketFile = Path.Combine(DarkCasketFile, "DarkCasket");
            // The '/' to '-' swap matches the names WriteCommLog creates, so pass the same date
            // text here that was used when writing.
            mydate = mydate.Replace('/', '-');
            string result = "";
            // Throws if no log for mydate exists; only empty logs return "".
            for (int i = 1; i <= 99; i++)
            {
                // Sequence 7, for example, becomes the date followed by "07.log".
                string mytest = Path.Combine(DarkCasketFile, mydate + (i < 10 ? "0" : "") + i.ToString() + ".log");
                // Reading stops at the first missing number after 01, so if 01, 02 and 04 exist,
                // only 01 and 02 are returned.
                if (i > 1 && !File.Exists(mytest))
                {
                    break;
                }
                using (StreamReader myDarkCasket = new StreamReader(mytest))
                {
                    // Files are joined in sequence order with nothing between them, and each one
                    // still starts with the header line WriteCommLog writes.
                    if (!myDarkCasket.EndOfStream)
                    {
                        result += myDarkCasket.ReadToEnd();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 写入通讯日志讯息
        /// </summary>
        /// <param name="mydate">指定日志日期</param>
        /// <param name="textline">日志内容</param>
        /// <returns>回传true成功，回传false失败</returns>
        public static bool WriteCommLog(string mydate, string textline)
        {
            // Any failure ends in the catch below with false rather than an exception; this
            // includes a null date, an I/O error, or a DarkCasketSize setting that is missing or
            // not convertible to Int64.
            try
            {
                mydate = mydate.Replace('/', '-');
                //初始化日志
                string DarkCasketFile = Path.GetFullPath(Assembly.GetExecutingAssembly().GetName().ToString());
                DarkCasketFile = Path.GetDirectoryName(DarkCasketFile);
                DarkCasketFile = Path.Combine(DarkCasketFile, "DarkCasket");
                if (!Directory.Exists(DarkCasketFile))
                {
                    Directory.CreateDirectory(DarkCasketFile);
                }

                string mmNo = string.Empty;
                string mytest = string.Empty;
                //查找日志文件
                for (int i = 1; i <= 99; i++)
                {
                    // Pads the number to two digits to match ReadCommLog's names: 1 becomes "01"
                    // and 12 stays "12".
                    if (i.ToString().Length < 2)
                    {
                        mmNo = "0" + i.ToString();
                    }
                    else
                    {
                        mmNo = i.ToString();
                    }
                    mytest = Path.Combine(DarkCasketFile, mydate + mmNo + ".log");

                    //若日志文件不存在则创建新的日志文件
                    #region 若日志档不存则建立新的日志档，时间格式为yyyyMMdd01
                    if (!File.Exists(mytest))
                    {
                        using (StreamWriter DarkCasketFileWriter = File.CreateText(mytest))
                        {
                            DarkCasketFileWriter.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                            DarkCasketFileWriter.WriteLine(textline);
                            DarkCasketFileWriter.Close();
                            DarkCasketFileWriter.Dispose();
                        }
                        return true;
                    }
                    #endregion
                    
                    //若日志文件存在，则判断日志文件大小是否超过指定大小
                    #region 若决定写入的日志档大小超过应用程序设定档内所定义的 DarkCasketSize 设定值，则写到下一个编号的日志档
                    else
                    {
                        //初始化日志相关档案资讯
                        FileInfo myDarkCasket = new FileInfo(mytest);

                        //初始化应用程序设定档相关变量
                        AppSettingsReader AppReader = new AppSettingsReader() ;
                        // The limit is read from app settings again for every existing file it
                        // checks.
                        long myKetSize = (long)(AppReader.GetValue("DarkCasketSize", typeof(Int64)));
                       
                        //如日志档大小不超过 DarkCasketSize 设定值，则写入现有的日志档
                        if (myDarkCasket.Length <= myKetSize)
                        {
                            using (StreamWriter DarkCasketFileWriter = File.AppendText(mytest))
                            {
                                DarkCasketFileWriter.WriteLine(textline);
                                DarkCasketFileWriter.Close();
                                DarkCasketFileWriter.Dispose();
                            }
                            return true;
                        }
                    }
                    #endregion

                }

                //清除当日所有暗匣档
                for (int i = 1; i <= 99; i++)
                {
                    // Control only reaches this loop when all 99 numbers exist and each file is
                    // over the limit. Every file for that day is then deleted and the record
                    // starts a fresh 01 file, so the day's earlier records are lost.
                    if (i.ToString().Length < 2)
                    {
                        mmNo = "0" + i.ToString();
                    }
                    else
                    {
                        mmNo = i.ToString();
                    }
                    mytest = Path.Combine(DarkCasketFile, mydate + mmNo + ".log");
                    if (File.Exists(mytest))
                    {
                        File.Delete(mytest);
                    }
                }

                //若当日识别码 mmNo 已超过 99，清除当日所有的暗匣档，并建立名为当日加01的暗匣档

                mytest = Path.Combine(DarkCasketFile, mydate + "01.log");
                using (StreamWriter DarkCasketFileWriter = File.CreateText(mytest))
                {
                    DarkCasketFileWriter.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                    DarkCasketFileWriter.WriteLine(textline);
                    DarkCasketFileWriter.Close();
                    DarkCasketFileWriter.Dispose();
                }
                return true;
            }
            catch 
            {
                return false;
            }
           
        }

        /// <summary>
        /// Works like the two-argument WriteCommLog except for the folder. DarkCasketFolder is
        /// prefixed to the folder name instead of becoming a subfolder, so "Pump" gives a
        /// PumpDarkCasket folder in the same base directory. ReadCommLog and NeatenDarkCasket only
        /// look in DarkCasket, so files written here are neither read nor pruned by them.
        /// </summary>
        public static bool WriteCommLog(string DarkCasketFolder, string mydate, string textline)
        {
            try
            {
                //初始化日志
                string DarkCasketFile = Path.GetFullPath(Assembly.GetExecutingAssembly().GetName().ToString());
                DarkCasketFile = Path.GetDirectoryName(DarkCasketFile);
                DarkCasketFile = Path.Combine(DarkCasketFile, DarkCasketFolder + "DarkCasket");
                mydate = mydate.Replace('/', '-');
                if (!Directory.Exists(DarkCasketFile))
                {
                    Directory.CreateDirectory(DarkCasketFile);
                }

                string mmNo = string.Empty;
                string mytest = string.Empty;
                //查找日志文件
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        mmNo = "0" + i.ToString();
                    }
                    else
                    {
                        mmNo = i.ToString();
                    }
                    mytest = Path.Combine(DarkCasketFile, mydate + mmNo + ".log");

                    //若日志文件不存在则创建新的日志文件
                    #region 若日志档不存则建立新的日志档，时间格式为yyyyMMdd01
                    if (!File.Exists(mytest))
                    {
                        using (StreamWriter DarkCasketFileWriter = File.CreateText(mytest))
                        {
                            DarkCasketFileWriter.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                            DarkCasketFileWriter.WriteLine(textline);
                            DarkCasketFileWriter.Close();
                            DarkCasketFileWriter.Dispose();
                        }
                        return true;
                    }
                    #endregion
                    
                    //若日志文件存在，则判断日志文件大小是否超过指定大小
                    #region 若决定写入的日志档大小超过应用程序设定档内所定义的 DarkCasketSize 设定值，则写到下一个编号的日志档
                    else
                    {
                        //初始化日志相关档案资讯
                        FileInfo myDarkCasket = new FileInfo(mytest);

                        //初始化应用程序设定档相关变量
                        AppSettingsReader AppReader = new AppSettingsReader();
                        // This overload reads the same DarkCasketSize setting, so every folder
                        // rolls over at the same size.
                        long myKetSize = (long)(AppReader.GetValue("DarkCasketSize", typeof(Int64)));
                       
                        //如日志档大小不超过 DarkCasketSize 设定值，则写入现有的日志档
                        if (myDarkCasket.Length <= myKetSize)
                        {
                            using (StreamWriter DarkCasketFileWriter = File.AppendText(mytest))
                            {
                                DarkCasketFileWriter.WriteLine(textline);
                                DarkCasketFileWriter.Close();
                                DarkCasketFileWriter.Dispose();
                            }
                            return true;
                        }
                    }
                    #endregion

                }

                //清除当日所有暗匣档
                for (int i = 1; i <= 99; i++)
                {
                    // As in the other overload, control gets here only after all 99 files for the
                    // day were found over the limit; they are all removed before 01 is created
                    // again.
                    if (i.ToString().Length < 2)
                    {
                        mmNo = "0" + i.ToString();
                    }
                    else
                    {
                        mmNo = i.ToString();
                    }
                    mytest = Path.Combine(DarkCasketFile, mydate + mmNo + ".log");
                    if (File.Exists(mytest))
                    {
                        File.Delete(mytest);
                    }
                }

                //若当日识别码 mmNo 已超过 99，清除当日所有的暗匣档，并建立名为当日加01的暗匣档

                mytest = Path.Combine(DarkCasketFile, mydate + "01.log");
                using (StreamWriter DarkCasketFileWriter = File.CreateText(mytest))
                {
                    DarkCasketFileWriter.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                    DarkCasketFileWriter.WriteLine(textline);
                    DarkCasketFileWriter.Close();
                    DarkCasketFileWriter.Dispose();
                }
                return true;
            }
            catch
            {
                return false;
            }

        }
    
        /// <summary>
        /// Builds one record and writes it to the default DarkCasket folder. The date text comes
        /// from the current culture's short date format, so the log file names change if the
        /// culture changes. The bool from WriteCommLog is dropped, so the caller is not told when a
        /// write fails.
        /// </summary>
        public static void WriteDarkCasket(string interfacename, string ordername, string addr_port, byte[] message)//写通讯日志
        {
            string tmpLongString = "";
            if (message == null)
            {
                tmpLongString = "";
            }
            else
            {
                // Each byte is written in decimal after a '-', so {1, 255} becomes "-1-255"; a
                // null or empty message leaves the payload field empty.
                for (int tmpi = 0; tmpi < message.GetLength(0); tmpi++)
                {
                    tmpLongString = tmpLongString + "-" + message[tmpi].ToString();
                }
            }

            // Fields are joined with "**", one record per line, in the header's column order:
            // time, interface, command, address or port, then payload.
            string textline = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + tmpLongString;

            string mydate = DateTime.Today.ToShortDateString();

            CCarryConvert.WriteCommLog(mydate, textline);

        }

        /// <summary>
        /// Same as the byte[] overload, but the record goes through the WriteCommLog overload that
        /// prefixes DarkCasketFolder to the folder name.
        /// </summary>
        public static void WriteDarkCasket(string DarkCasketFolder, string interfacename, string ordername, string addr_port, byte[] message)//写通讯日志
        {
            string tmpLongString = "";
            if (message == null)
            {
                tmpLongString = "";
            }
            else
            {
                for (int tmpi = 0; tmpi < message.GetLength(0); tmpi++)
                {
                    tmpLongString = tmpLongString + "-" + message[tmpi].ToString();
                }
            }

            string textline = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + tmpLongString;

            string mydate = DateTime.Today.ToShortDateString();

            CCarryConvert.WriteCommLog(DarkCasketFolder, mydate, textline);

        }

        /// <summary>
        /// UInt16 values are written in decimal after a '-', so {4660, 1} becomes "-4660-1".
        /// </summary>
        public static void WriteDarkCasket(string DarkCasketFolder, string interfacename, string ordername, string addr_port, UInt16[] message)//写通讯日志
        {
            string tmpLongString = "";
            if (message == null)
            {
                tmpLongString = "";
            }
            else
            {
                for (int tmpi = 0; tmpi < message.GetLength(0); tmpi++)
                {
                    tmpLongString = tmpLongString + "-" + message[tmpi].ToString();
                }
            }

            string textline = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + tmpLongString;

            string mydate = DateTime.Today.ToShortDateString();

            CCarryConvert.WriteCommLog(DarkCasketFolder, mydate, textline);

        }

        /// <summary>
        /// The string message is logged exactly as given, with no separators added.
        /// </summary>
        public static void WriteDarkCasket(string interfacename, string ordername, string addr_port, string message)//写通讯日志
        {
            string textline = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + message;

            string mydate = DateTime.Today.ToShortDateString();

            CCarryConvert.WriteCommLog(mydate, textline);

        }

        /// <summary>
        /// Logs the string message as given, in the folder named by DarkCasketFolder followed by
        /// DarkCasket.
        /// </summary>
        public static void WriteDarkCasket(string DarkCasketFolder, string interfacename, string ordername, string addr_port, string message)//写通讯日志
        {
            string textline = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + message;

            string mydate = DateTime.Today.ToShortDateString();

            CCarryConvert.WriteCommLog(DarkCasketFolder, mydate, textline);

        }

        //清除暗匣内指定日期之前的资料
        public static void NeatenDarkCasket()
        {
            // Prunes only the default DarkCasket folder. It deletes nothing until the folder holds
            // more than DarkCasketDays * 99 files, which is the most that many full days can
            // produce; with 7 days, at least 694 files must exist before anything is removed.
            try
            {
                //指定日志存放档案的路径
                string DarkCasketFolder = Path.GetFullPath(Assembly.GetExecutingAssembly().GetName().ToString());
                DarkCasketFolder = Path.GetDirectoryName(DarkCasketFolder);
                DarkCasketFolder = Path.Combine(DarkCasketFolder, "DarkCasket");

                //取值保留日志的天数
                string[] filelist;
                AppSettingsReader AppReader = new AppSettingsReader();
                long myKetDays = (long)(AppReader.GetValue("DarkCasketDays", typeof(Int64)));


                // The setting is read before this check, so a missing DarkCasketDays setting still
                // throws even when the folder does not exist.
                if (!Directory.Exists(DarkCasketFolder))
                {
                  return;
                }
                //获取日志记录
                filelist = Directory.GetFiles(DarkCasketFolder);
                string mydate = null;
                string filepath = null;

                // The count includes every file in the folder, not only .log files.
                int minte = filelist.GetLength(0);
                string mmNo = string.Empty;

                if (minte > myKetDays * 99)
                {
                    //删除保留天数之外的日志
                    for (long k = myKetDays; k <= 100; k++)
                    {
                        filepath = DarkCasketFolder;
                        // Clears the days from DarkCasketDays ago back to 100 days ago. With a
                        // setting of 7, files dated 7 to 100 days ago are removed, while today and
                        // the 6 days before it stay; anything older than 100 days is left alone,
                        // and a setting above 100 deletes nothing. The date text is built the same
                        // way as in WriteDarkCasket, so it only matches if the culture's short
                        // date format has not changed.
                        mydate = DateTime.Today.AddDays(0 - k).ToShortDateString().Replace('/', '-');
                        for (int i = 1; i <= 99; i++)
                        {

                            if (i.ToString().Length < 2)
                            {
                                mmNo = "0" + i.ToString();
                            }
                            else
                            {
                                mmNo = i.ToString();
                            }
                            // All 99 numbers are tried, because a day's files need not run without
                            // gaps.
                            string mytest = Path.Combine(filepath, mydate + mmNo + ".log");
                            if (File.Exists(mytest))
                            {
                                File.Delete(mytest);
                            }
                        }
                    }
                }

            }
            catch (Exception myException)
            {
                 throw myException;
            }

        }

    }
}
