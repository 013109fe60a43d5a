/*
 * Reads and writes key/value entries of the appSettings section by loading the executable's
 * .config file as plain XML. GetValue and SetValue each get the path from AppConfig, load the
 * whole file and look for an add element whose key attribute matches. GetValue turns every failure
 * into an empty string. SetValue lets exceptions through, and after updating or appending the
 * entry it saves the file back.
 */
namespace CommonClassLib
{
    /// <summary>
    /// 配置文件操作
    /// </summary>
    public static class AppSettings
    {
        /// <summary>
        /// 路径
        /// </summary>
        public static string AppConfig()
        {

            // The config path is the full executable path with ".config" appended, e.g.
            // C:\App\Tool.exe becomes C:\App\Tool.exe.config; the Substring spans the whole
            // string.
            return System.Windows.Forms.Application.ExecutablePath.Substring(0, System.Windows.Forms.Application.ExecutablePath.Length) + ".config";

        }

        /// <summary>
        /// 读取属性
        /// </summary>
        /// <param name="appKey">属性名</param>
        /// <returns></returns>
        public static string GetValue(string appKey)
        {
            System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
            try
            {
                xDoc.Load(AppConfig());

                System.Xml.XmlNode xNode;
                System.Xml.XmlElement xElem1;

                xNode = xDoc.SelectSingleNode("//appSettings");

                // The XPath begins with //, so it searches the whole document rather than only the
                // appSettings node, and the first matching add element wins.
                xElem1 = (System.Xml.XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
                if (xElem1 != null) return xElem1.GetAttribute("value");
                return "";
            }
            catch (System.Exception)
            {
                // A missing file, malformed XML or a missing appSettings node all end here, so
                // callers cannot tell a missing key from an empty value.
                return "";
            }
        }

        /// <summary>
        /// 写属性节点
        /// </summary>
        /// <param name="AppKey">属性名称</param>
        /// <param name="AppValue">属性值</param>
        public static void SetValue(string AppKey, string AppValue)
        {
            try
            {
                System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
                xDoc.Load(AppConfig());

                System.Xml.XmlNode xNode;
                System.Xml.XmlElement xElem1;

                xNode = xDoc.SelectSingleNode("//appSettings");

                xElem1 = (System.Xml.XmlElement)xNode.SelectSingleNode("//add[@key='" + AppKey + "']");
                // An existing entry keeps its place and only its value changes; otherwise a new
                // add element is appended as the last child of appSettings.
                if (xElem1 != null) { xElem1.SetAttribute("value", AppValue); }
                else
                { 
                    System.Xml.XmlElement xElem2;
                    xElem2 = xDoc.CreateElement("add");
                    xElem2.SetAttribute("key", AppKey);
                    xElem2.SetAttribute("value", AppValue);
                    xNode.AppendChild(xElem2);
                }
                xDoc.Save(AppConfig());
                xDoc = null;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
