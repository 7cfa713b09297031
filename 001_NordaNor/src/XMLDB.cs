/*
 * Reads the XML catalogue into a DataInfo array with XmlSerializer, reporting any failure in a
 * message box and then returning null.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace NordaNor
{
    /// <summary>
    /// 实现由XML文件的数据反序列化出对象
    /// </summary>
    public class XMLDB
    {
        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="XmlFile">XML文件路径</param>
        /// <returns></returns>
        public DataInfo[] XMLDeserialize(string XmlFile)
        {
            Stream reader = null;
            try
            {
                // FileShare.None opens the file exclusively while it is read.
                reader = new FileStream(XmlFile, FileMode.Open, FileAccess.Read, FileShare.None);
                XmlSerializer xml = new XmlSerializer(typeof(DataInfo[]));
                DataInfo[] rp = (DataInfo[])xml.Deserialize(reader);
                if (rp == null)
                {
                    MessageBox.Show("配置文件反序列化失败", "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    // Application.Exit only asks the message loops to end, so this method still
                    // goes on and returns null.
                    Application.Exit();
                }
                // Not reached when Deserialize throws; the catch closes the stream on that path.
                reader.Close();

                return rp;
            }
            catch (Exception Expt)
            {
                // Any exception, from opening the file or from parsing, ends here.
                if (reader != null) reader.Close();
                MessageBox.Show("反序列化失败:" + XmlFile + "<" + Expt.Message + ">", "电子相册开发");
                return null;
            }
        }
    }
}
