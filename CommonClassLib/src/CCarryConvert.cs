/*
 * Groups number-base conversions, bit and byte helpers, and a rolling daily text log. Every log
 * writer uses one naming scheme: a yyyy-MM-dd stem, a two-digit sequence 01 to 99 and ".log". A
 * writer walks that sequence, appends to the first file not over the size limit or creates the
 * first missing one, and deletes all of the day's files to restart at 01 once all 99 are full. The
 * WriteDarkCasket overloads build a timestamped record and pass it to WriteCommLog, ReadCommLog
 * joins one day's files back in the same order, and NeatenDarkCasket trims three folders by file
 * count.
 */
using System;
using System.Configuration;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
namespace CommonClassLib
{
    /// <summary>
    /// 项目里所有转换方法。包括进制转换，写日志，清理黑匣子
    /// </summary>
    public static class CCarryConvert
    {

        /// <summary>
        /// 十进制转换为十六进制
        /// </summary>
        /// <param name="dec">十进制byte</param>
        public static string DecimalToHex(byte dec)
        {
            // Digits are lowercase, with no padding or prefix, e.g. 10 gives "a" and 255 gives
            // "ff".
            return Convert.ToString(dec, 16);
        }
        /// <summary>
        /// 十进制转换为十六进制
        /// </summary>
        /// <param name="dec">十进制int</param>
        public static string DecimalToHex(int dec)
        {
            // Negative values come out as 32-bit two's complement, e.g. -1 gives "ffffffff".
            return Convert.ToString(dec, 16);
        }
        /// <summary>
        /// 十进制转换为八进制
        /// </summary>
        /// <param name="dec">十进制byte</param>
        public static string DecimalToOct(byte dec)
        {
            // E.g. 8 gives "10" and 255 gives "377".
            return Convert.ToString(dec, 8);
        }
        /// <summary>
        /// 二进制串转换为十进制
        /// </summary>
        /// <param name="bin">二进制</param>
        /// <returns></returns>
        public static int BinToDecimal(string bin)
        {
            // Characters outside 0 and 1 raise FormatException; a 32-digit string with a leading 1
            // yields a negative int, the two's-complement reading.
            return Convert.ToInt32(bin, 2);
        }
        /// <summary>
        /// 八进制串转换为十进制
        /// </summary>
        /// <param name="Oct">八进制</param>
        /// <returns></returns>
        public static int OctToDecimal(string Oct)
        {
            return Convert.ToInt32(Oct, 8);
        }
        /// <summary>
        /// 十六进制转换为十进制
        /// </summary>
        /// <param name="hex">十六进制</param>
        /// <returns></returns>
        public static int HexToDecimal(string hex)
        {
            // E.g. "1A" gives 26; characters that are not hex digits raise FormatException.
            return Convert.ToInt32(hex, 16);
        }
        /// <summary>
        /// 十六进制转换为Byte
        /// </summary>
        /// <param name="hex">十六进制代码</param>
        /// <returns></returns>
        public static byte HexToByte(string hex)
        {
            // Text above "ff", e.g. "100", raises OverflowException.
            return Convert.ToByte(hex, 16);
        }
        /// <summary>
        /// 取出bit
        /// </summary>
        /// <param name="Int">整数</param>
        /// <param name="bitno">需要取出第几位</param>
        /// <returns></returns>
        public static byte GetBitFromInteger(int Int, int bitno)
        {
            // Bits count from 0 at the least significant end, and the mask is 2 to the power
            // bitno, e.g. Int 6 with bitno 1 uses mask 2, 6 & 2 = 2, so 1 is returned, while bitno
            // 0 gives 0.
            if ((Int & Convert.ToInt32(Math.Pow(2, Convert.ToDouble(bitno)))) == (Convert.ToInt32(Math.Pow(2, Convert.ToDouble(bitno)))))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 把Int16分解为2个Byte数据，高字节在前，低字节在后
        /// </summary>
        /// <param name="_int16"></param>
        /// <returns></returns>
        public static byte[] GetByteFromInt16(int _int16)
        {
            char[] delimiterChars = { '.' };
            string[] getstring;
            byte[] getbytes = new byte[2];

            // The high byte is the input shifted right by 8, turned into decimal text, cut at any
            // '.' and parsed back, e.g. 4660 (0x1234) gives 18 (0x12); inputs below 0 or above
            // 65535 give a high part outside 0..255 and Convert.ToByte throws OverflowException.
            getstring = Convert.ToString(_int16 >> 8).Split(delimiterChars);
            getbytes[0] = Convert.ToByte(getstring[0]);
            // Masking keeps the low 8 bits, e.g. 4660 & 0xFF = 52 (0x34), so the result is {18,
            // 52}.
            getbytes[1] = Convert.ToByte(_int16 & 0xFF);
            return getbytes;
        }

        /// <summary>
        /// 把两个Byte数据连接成一个int16数据，第一个字节为高八位
        /// </summary>
        /// <param name="_bytes">Byte串</param>
        /// <returns></returns>
        public static UInt16 GetInt16FromBytes(byte[] _bytes)
        {
            // Element 0 is the high byte, e.g. {18, 52} gives 18*256 + 52 = 4660; the maximum
            // 255*256 + 255 = 65535 always fits UInt16, elements past index 1 are ignored, and
            // fewer than two elements throw IndexOutOfRangeException.
            UInt16 _int16 = Convert.ToUInt16(_bytes[1] + _bytes[0] * 256);
            return _int16;

        }

        /// <summary>
        /// 读取指定日期的文本
        /// </summary>
        /// <param name="mydate">指定日期</param>
        /// <returns></returns>
        public static string ReadCommLog(string mydate)
        {
            // The assembly display name is treated as a relative file name, so after
            // GetDirectoryName the base is the process's current working directory, the same base
            // the DarkCasket writers use.
            string filepath = Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString());
            filepath = Path.GetDirectoryName(filepath);
            filepath = Path.Combine(filepath, "DarkCasket");
            // Any text Convert.ToDateTime accepts under the current culture is reduced to the
            // yyyy-MM-dd stem the writers use; unreadable text throws FormatException.
            mydate = Convert.ToDateTime(mydate).ToString("yyyy-MM-dd");
            string text = "";
            // Reads the date's files in the writers' order, 01 to 99; throws if the first is missing.
            for (int i = 1; i <= 99; i++)
            {
                // The date stem and the two-digit sequence are joined with no separator, e.g. the
                // stem followed by "07.log".
                string file = Path.Combine(filepath, mydate + (i < 10 ? "0" : "") + i.ToString() + ".log");
                // Reading stops at the first missing sequence number after 01, so files after a
                // gap are not read.
                if (i > 1 && !File.Exists(file))
                    break;
                using (StreamReader sr = new StreamReader(file))
                {
                    // File contents are joined with no separator; each written line already ends
                    // in a newline.
                    text += sr.ReadToEnd();
                }
            }
            return text;
        }

        /// <summary>
        /// 通讯日志记录到D:\RFIDLOG文件夹的txt文本,适合于高频率写入后关闭文件流。1.每日记录一个文件，文件最大2M
        /// 2.如果文件超过2M，自动按序号增加新文件。3.同一天最多99个文件，写满后删除当天所有记录文件并重新开始
        /// </summary>
        /// <param name="textline"></param>
        /// <returns></returns>
        public static bool WriteCommLog(string textline)
        {
            try
            {
                // Today's date becomes the file-name stem.
                string mydate = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
                string path = @"D:\RFIDLOG\";
                // GetDirectoryName on a path ending in a separator drops only that separator,
                // leaving D:\RFIDLOG.
                path = Path.GetDirectoryName(path);
                // Each line is prefixed with the current culture's short time and "***".
                textline = DateTime.Now.ToShortTimeString() + "***" + textline;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string count = string.Empty;
                string filepath = string.Empty;
                for (int i = 1; i <= 99; i++)
                {
                    // The sequence is padded to two digits, 7 becoming "07" and 12 staying "12",
                    // so the names sort in sequence order.
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    // The first missing number is created with the line, so files fill in order
                    // and a new file starts only when every earlier one is over the limit.
                    if (!File.Exists(filepath))
                    {
                        using (StreamWriter sw = File.CreateText(filepath))
                        {
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;
                    }
                    FileInfo fi = new FileInfo(filepath);
                    AppSettingsReader appreader = new AppSettingsReader();
                    // Fixed limit of 2097152 bytes, which is 2 × 1024 × 1024.
                    long filesize = 2097152;
                    // The test is strictly greater, so a file at or under the limit takes another
                    // line and can end up one line past it.
                    if (fi.Length > filesize)  //指定文件尺寸
                    {
                        continue;
                    }
                    else
                    {
                        using (StreamWriter sw = File.AppendText(filepath))
                        {
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;//写入结束
                    }
                }
                // Reached only when all 99 files exceed the limit: every file of the day is
                // deleted, so that day's earlier lines are lost and writing restarts at 01.
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    if (File.Exists(filepath))  //清理主体记录
                        File.Delete(filepath);
                }
                filepath = Path.Combine(path, mydate + "01.log");
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    sw.WriteLine(textline);
                    sw.Close();
                    sw.Dispose();
                }
                return true;
            }
            catch
            {
                // Any exception, such as a missing drive or a file held open elsewhere, ends in
                // false rather than reaching the caller.
                return false;
            }

            
        }
        /// <summary>
        /// 通讯日志记录到txt文本(应用环境在debug文件夹里),适合于高频率写入后关闭文件流。同系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理。1.每日记录一个文件，文件大小上限由配置项DarkCasketSize指定
        /// 2.如果文件超过上限，自动按序号增加新文件。3.同一天最多99个文件，写满后删除当天所有记录文件并重新开始
        /// </summary>
        /// <param name="mydate">日期命名</param>
        /// <param name="textline">写的文字内容</param>
        /// <returns></returns>
        public static bool WriteCommLog(string mydate, string textline)
        {
            try
            {
                // The caller's date text is parsed and reformatted; text Convert.ToDateTime cannot
                // read throws, and the method returns false.
                mydate = Convert.ToDateTime(mydate).ToString("yyyy-MM-dd");
                string path = Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString());
                path = Path.GetDirectoryName(path);
                // Files go to a DarkCasket folder under the current working directory, the folder
                // ReadCommLog reads.
                path = Path.Combine(path, "DarkCasket");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string count = string.Empty;
                string filepath = string.Empty;
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    if (!File.Exists(filepath))
                    {
                        using (StreamWriter sw = File.CreateText(filepath))
                        {
                            // The header is written only when a file is created; its five columns
                            // match the five "**"-separated fields that WriteDarkCasket builds.
                            sw.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;
                    }
                    FileInfo fi = new FileInfo(filepath);
                    AppSettingsReader appreader = new AppSettingsReader();
                    // DarkCasketSize is read from the application config for each existing file
                    // probed; a missing or non-numeric key makes AppSettingsReader throw, so false
                    // is returned before anything is written.
                    long filesize = (long)appreader.GetValue("DarkCasketSize", typeof(long));
                    if (fi.Length > filesize)  //指定文件尺寸
                    {
                        continue;
                    }
                    else
                    {
                        using (StreamWriter sw = File.AppendText(filepath))
                        {
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;//写入结束
                    }
                }
                // All 99 files exceed DarkCasketSize: the day's files are deleted and the record
                // starts a fresh 01 file with its header.
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    if (File.Exists(filepath))  //清理主体记录
                        File.Delete(filepath);
                }
                filepath = Path.Combine(path, mydate + "01.log");
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    sw.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                    sw.WriteLine(textline);
                    sw.Close();
                    sw.Dispose();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 通讯日志记录到txt文本(应用环境debug在文件夹里),适合于高频率写入后关闭文件流。带有自定义文件夹功能，同系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理。1.每日记录一个文件，文件大小上限由配置项DarkCasketSize指定
        /// 2.如果文件超过上限，自动按序号增加新文件。同一天的记录文件量最多不超过99个
        /// </summary>
        /// <param name="DarkCasketFolder">子文件夹名前缀如：ReceiveAGV</param>
        /// <param name="mydate">日期命名</param>
        /// <param name="textline">写的文字内容</param>
        /// <returns></returns>
        public static bool WriteCommLog(string DarkCasketFolder, string mydate, string textline)
        {
            try
            {
                mydate = Convert.ToDateTime(mydate).ToString("yyyy-MM-dd");
                string path = Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString());
                path = Path.GetDirectoryName(path);
                // The prefix is joined to "DarkCasket" with no separator, e.g. "ReceiveAGV" gives
                // a ReceiveAGVDarkCasket folder.
                path = Path.Combine(path, DarkCasketFolder+"DarkCasket");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                string count = string.Empty;
               string filepath = string.Empty;
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    if (!File.Exists(filepath))
                    {
                        using (StreamWriter sw = File.CreateText(filepath))
                        {
                            sw.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;
                    }
                    FileInfo fi = new FileInfo(filepath);
                    AppSettingsReader appreader = new AppSettingsReader();
                    // The size rule is the same as in the two-argument overload and is read again
                    // for each probed file.
                    long filesize = (long)appreader.GetValue("DarkCasketSize", typeof(long));
                    if (fi.Length > filesize)  //指定文件尺寸
                    {
                        continue;
                    }
                    else
                    {
                        using (StreamWriter sw = File.AppendText(filepath))
                        {
                            sw.WriteLine(textline);
                            sw.Close();
                            sw.Dispose();
                        }
                        return true;//写入结束
                    }
                }
                // The wrap-around works as in the other overloads but deletes only the files in
                // this prefixed folder.
                for (int i = 1; i <= 99; i++)
                {
                    if (i.ToString().Length < 2)
                    {
                        count = '0' + i.ToString();
                    }
                    else
                    {
                        count = i.ToString();
                    }
                    filepath = Path.Combine(path, mydate + count + ".log");
                    if (File.Exists(filepath))  //清理主体记录
                        File.Delete(filepath);
                }
                filepath = Path.Combine(path, mydate + "01.log");
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    sw.WriteLine("通讯时间**********接口类型**********命令**********地址/端口**********报文内容");
                    sw.WriteLine(textline);
                    sw.Close();
                    sw.Dispose();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// //App应用环境在debug文件夹里面的每日DarkCasket文件中记录写日志，  
        /// 同系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理
        /// </summary>
        /// <param name="interfacename">接口名称</param>
        /// <param name="ordername">指令名</param>
        /// <param name="addr_port">IP地址：端口</param>
        /// <param name="message">报文内容</param>
        public static void WriteDarkCasket(string interfacename, string ordername, string addr_port, byte[] message)
        {
            string msg = "";
            // A null message gives an empty content field; otherwise each byte becomes its decimal
            // value preceded by "-", e.g. {1, 255} gives "-1-255".
            if (message == null)
            {
                msg = "";
            }
            else
            {
                for (int i = 0; i < message.GetLength(0); i++)
                {
                    msg = msg + "-" + message[i].ToString();
                }
            }
            // The fields are long time, interface, command, address and content, joined by "**" in
            // the header's column order.
            string s = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + msg;
            // Today's date travels as short-date text in the current culture, and WriteCommLog
            // parses it back under the same culture before reformatting it.
            WriteCommLog(DateTime.Today.ToShortDateString(), s);
        }
        /// <summary>
        /// //App应用环境在debug文件夹里面的每日DarkCasket文件中记录写日志，log文件。  
        /// 创建子文件夹，不同于系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理
        /// </summary>
        /// <param name="DarkCasketFolder">子文件夹名前缀如：ReceiveAGV</param>
        /// <param name="interfacename">接口名称</param>
        /// <param name="ordername">指令名</param>
        /// <param name="addr_port">IP地址：端口</param>
        /// <param name="message">报文内容</param>
        public static void WriteDarkCasket(string DarkCasketFolder,string interfacename, string ordername, string addr_port, byte[] message)
        {
            string msg = "";
            if (message == null)
            {
                msg = "";
            }
            else
            {
                for (int i = 0; i < message.GetLength(0); i++)
                {
                    msg = msg + "-" + message[i].ToString();
                }
            }
            string s = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + msg;
            // Formatting is the same as in the byte overload, but the record goes to the prefixed
            // folder through the three-argument WriteCommLog.
            WriteCommLog(DarkCasketFolder,DateTime.Today.ToShortDateString(), s);
        }
        /// <summary>
        /// //App应用环境在debug文件夹里面的每日DarkCasket文件中记录写日志，log文件。  
        /// 创建子文件夹，不同于系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理
        /// </summary>
        /// <param name="DarkCasketFolder">子文件夹名前缀如：ReceiveAGV</param>
        /// <param name="interfacename">接口名称</param>
        /// <param name="ordername">指令名</param>
        /// <param name="addr_port">IP地址：端口</param>
        /// <param name="message">报文内容</param>
        public static void WriteDarkCasket(string DarkCasketFolder, string interfacename, string ordername, string addr_port, ushort[] message)
        {
            string msg = "";
            if (message == null)
            {
                msg = "";
            }
            else
            {
                for (int i = 0; i < message.GetLength(0); i++)
                {
                    // Each ushort is written in decimal, e.g. {1000, 7} gives "-1000-7".
                    msg = msg + "-" + message[i].ToString();
                }
            }
            string s = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + msg;
            WriteCommLog(DarkCasketFolder, DateTime.Today.ToShortDateString(), s);
        }
        /// <summary>
        /// //App应用环境在debug文件夹里面的每日DarkCasket文件中记录写日志，log文件。  
        /// 同系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理
        /// </summary>
        /// <param name="interfacename">接口名称</param>
        /// <param name="ordername">指令名</param>
        /// <param name="addr_port">IP地址：端口</param>
        /// <param name="message">报文内容</param>
        public static void WriteDarkCasket(string interfacename, string ordername, string addr_port, string message)
        {
            
            // String content is written unchanged, without the "-" separators used for arrays.
            string s = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + message ;
            WriteCommLog(DateTime.Today.ToShortDateString(), s);
        }
        /// <summary>
        /// //App应用环境在debug文件夹里面的每日DarkCasket文件中记录写日志，  
        /// 创建子文件夹，不同于系统参数中数据处理类型设置【定时清理】参数，WriteCommLog个WriteDarkCasket函数必须统一清理
        /// </summary>
        /// <param name="DarkCasketFolder">子文件夹名前缀如：ReceiveAGV</param>
        /// <param name="interfacename">接口名称</param>
        /// <param name="ordername">指令名</param>
        /// <param name="addr_port">IP地址：端口</param>
        /// <param name="message">报文内容</param>
        public static void WriteDarkCasket(string DarkCasketFolder, string interfacename, string ordername, string addr_port, string message)
        {

            string s = DateTime.Now.ToLongTimeString() + "**" + interfacename + "**" + ordername + "**" + addr_port + "**" + message;
            WriteCommLog(DarkCasketFolder,DateTime.Today.ToShortDateString(), s);
        }

        /// <summary>
        /// 通讯记录只保留指定数量文件：各DarkCasket文件夹中文件数超过配置项DarkCasketSum时，按文件名升序删除较旧的文件
        /// </summary>
        public static void NeatenDarkCasket()
        {
            // Keeps each log folder to at most DarkCasketSum files by deleting the names that sort
            // first.
            try
            {
                AppSettingsReader appreader = new AppSettingsReader();
                // DarkCasketSum is the number of files kept per folder; a missing or non-numeric
                // key throws, and the catch below passes it on to the caller.
                long fileamount = (long)appreader.GetValue("DarkCasketSum", typeof(long));
                string path = string.Empty;
                // Only these three folders are trimmed; records written under any other prefix are
                // left alone.
                string[] dir = new string[3] { "DarkCasket", "ReceiveAGVDarkCasket", "LoginDarkCasket" };
                for (int i = dir.GetLowerBound(0); i <= dir.GetUpperBound(0); i++)
                {
                    path = Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().GetName().ToString());
                    path = Path.GetDirectoryName(path);
                    path = Path.Combine(path, dir[i]);
                    // A folder that does not exist yet is skipped.
                    if (!Directory.Exists(path))
                    {

                    }
                    else
                    {
                        string[] dirs = Directory.GetFiles(path);
                        // Names start with yyyy-MM-dd and a two-digit sequence, so ascending order
                        // puts the oldest day and its lowest sequence first, and those are deleted
                        // first.
                        Array.Sort(dirs);//升序
                        int files = dirs.GetLength(0);
                        // E.g. with DarkCasketSum 10 and 13 files, 13 - 10 = 3, so indexes 0 to 2
                        // are deleted and 10 files remain; 10 or fewer files leave the folder
                        // untouched.
                        if (files - fileamount < 1) continue;
                        for (long j = 0; j <= files - fileamount - 1; j++)
                        {
                            File.Delete(dirs[j]);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
