/*
 * Exercises CommonClassLib from the outside: byte, bit and radix conversions, the communication
 * log that CCarryConvert writes into the DarkCasket folder and then prunes, AppSettings run inside
 * a separately compiled host program, and the painting of tButton onto a bitmap. The two log tests
 * share today's log files, so they check lines counted from the end and delete only the files they
 * create. The AppSettings test builds its own folder, exe and config, and deletes the folder at
 * the end.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using CommonClassLib;
using Xunit;

namespace Tests.Libraries
{
    public class CommonClassLibTests
    {
        [Fact]
        public void Conversions()
        {
            // 4660 is 0x1234, so the high byte 0x12 = 18 comes first and the low byte 0x34 = 52
            // second; the next line rebuilds 4660 from the same byte order.
            Assert.Equal(new byte[] { 18, 52 }, CCarryConvert.GetByteFromInt16(4660));
            Assert.Equal(4660, CCarryConvert.GetInt16FromBytes(new byte[] { 18, 52 }));
            Assert.Equal(1, CCarryConvert.GetBitFromInteger(10, 1));
            Assert.Equal(0, CCarryConvert.GetBitFromInteger(10, 2));
            // The hex form is expected in lower case, with no prefix and no padding.
            Assert.Equal("ff", CCarryConvert.DecimalToHex(255));
            Assert.Equal(255, CCarryConvert.HexToDecimal("ff"));
            Assert.Equal(10, CCarryConvert.BinToDecimal("1010"));
        }

        /// <summary>
        /// The log folder is resolved against the process's current directory, so the tests find
        /// the files wherever the runner starts them.
        /// </summary>
        static string DarkCasket { get { return Path.Combine(Environment.CurrentDirectory, "DarkCasket"); } }

        /// <summary>
        /// Today's log path has the sequence number right after the date with no separator, as in
        /// yyyy-MM-dd01.log; count is a two-digit string such as "01".
        /// </summary>
        static string TodayLog(string count)
        {
            return Path.Combine(DarkCasket, DateTime.Today.ToString("yyyy-MM-dd") + count + ".log");
        }

        [Fact]
        public void DarkCasketIsWrittenAndNeatened()
        {
            // Both writes land in the same first file of the day. A byte array is logged as
            // decimal values each after a dash, so { 1, 255 } ends in "-1-255".
            CCarryConvert.WriteDarkCasket("SocketsTCPIP", "Send", "127.0.0.1:1000", new byte[] { 1, 255 });
            CCarryConvert.WriteDarkCasket("SocketsTCPIP", "Send", "127.0.0.1:1000", new byte[] { 2 });
            string[] lines = File.ReadAllLines(TodayLog("01"));
            Assert.StartsWith("通讯时间", lines[0]);
            // The file may already hold entries from earlier runs that day, so the two new entries
            // are found from the end.
            Assert.EndsWith("**SocketsTCPIP**Send**127.0.0.1:1000**-1-255", lines[lines.Length - 2]);
            Assert.EndsWith("**-2", lines[lines.Length - 1]);

            // DarkCasketSum is 100 (Tests/App.config): the oldest files beyond it go.
            for (int i = 1; i <= 100; i++) File.WriteAllText(Path.Combine(DarkCasket, "2000-01-01" + i.ToString("00") + ".log"), "");
            // Today's file plus the 100 backdated files put the folder one over the limit. The
            // file expected to go is 2000-01-0101.log, which comes first both by name and by write
            // order, which leaves exactly 100 files.
            CCarryConvert.NeatenDarkCasket();
            Assert.Equal(100, Directory.GetFiles(DarkCasket).Length);
            Assert.False(File.Exists(Path.Combine(DarkCasket, "2000-01-0101.log")));
            Assert.True(File.Exists(TodayLog("01")));
            // Removes the remaining backdated files so that later runs count only real logs.
            foreach (string f in Directory.GetFiles(DarkCasket, "2000-01-01*")) File.Delete(f);
        }

        [Fact]
        public void DarkCasketMovesOnWhenTheDaysFileIsFull()
        {
            CCarryConvert.WriteDarkCasket("SocketsTCPIP", "Send", "127.0.0.1:1000", "first");
            // This makes the day's first file larger than 2097152 bytes, so the next write starts
            // sequence 02 instead of appending to 01.
            File.AppendAllText(TodayLog("01"), new string('x', 2097153));
            CCarryConvert.WriteDarkCasket("SocketsTCPIP", "Send", "127.0.0.1:1000", "next");
            // Index 1 because a new file opens with the header line that the first test checks at
            // index 0.
            Assert.EndsWith("**next", File.ReadAllLines(TodayLog("02"))[1]);
            // ReadCommLog gives the day's files in order.
            Assert.EndsWith("**next" + Environment.NewLine, CCarryConvert.ReadCommLog(DateTime.Today.ToString("yyyy-MM-dd")));
            File.Delete(TodayLog("01"));
            File.Delete(TodayLog("02"));
        }

        // AppSettings works on Application.ExecutablePath + ".config", so it runs inside a small program
        // of its own, as it does inside ControlSystem.exe.
        [Fact]
        public void AppSettingsReadsAndWritesAKey()
        {
            string dir = Path.Combine(Path.GetTempPath(), "libs_appsettings");
            Directory.CreateDirectory(dir);
            string lib = typeof(AppSettings).Assembly.Location;
            // A copy of the library sits beside host.exe so the compiled host can load it from its
            // own folder.
            File.Copy(lib, Path.Combine(dir, Path.GetFileName(lib)), true);
            // The compiler references the library at its original path and writes the exe into the
            // temporary folder.
            CompilerParameters cp = new CompilerParameters(new string[] { lib, "System.Windows.Forms.dll" }, Path.Combine(dir, "host.exe"));
            cp.GenerateExecutable = true;
            CompilerResults cr = CodeDomProvider.CreateProvider("CSharp").CompileAssemblyFromSource(cp,
                "class P { static void Main(string[] a) { System.Console.Write(CommonClassLib.AppSettings.GetValue(\"OPCProgID\") + \"|\");"
                + " CommonClassLib.AppSettings.SetValue(a[0], a[1]); System.Console.Write(CommonClassLib.AppSettings.GetValue(a[0])); } }");
            Assert.Empty(cr.Errors);
            string config = Path.Combine(dir, "host.exe.config");
            // host.exe.config is the file AppSettings works on for host.exe. It is seeded with one
            // key so that the read before the write has a known value.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"OPCProgID\" value=\"OPC.SimaticNET\" /></appSettings></configuration>");

            ProcessStartInfo psi = new ProcessStartInfo("mono", "host.exe HostName 127.0.0.1");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal("OPC.SimaticNET|127.0.0.1", output);
            // Confirms that SetValue added the new key to the config file itself.
            Assert.Contains("<add key=\"HostName\" value=\"127.0.0.1\" />", File.ReadAllText(config));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TButtonPaintsItsCurvedShape()
        {
            tButton button = new tButton();
            button.Size = new Size(100, 60);
            Bitmap bmp = new Bitmap(100, 60);
            Graphics g = Graphics.FromImage(bmp);
            // OnPaint is protected, so reflection calls it with a Graphics on the bitmap, and the
            // control is never shown.
            typeof(Control).GetMethod("OnPaint", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(button, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 100, 60)) });
            // A new Bitmap starts fully transparent, so the white pixels checked below can only
            // come from the button's own painting.
            int white = Color.White.ToArgb();
            Assert.Equal(white, bmp.GetPixel(3, 3).ToArgb());      // outside the outer arc
            Assert.Equal(white, bmp.GetPixel(95, 55).ToArgb());    // inside the inner arc
            Assert.NotEqual(white, bmp.GetPixel(30, 36).ToArgb()); // on the curved band
        }
    }
}
