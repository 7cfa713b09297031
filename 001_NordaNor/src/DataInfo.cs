/*
 * Holds one album as read from and written to the XML catalogue: its Text, Count, titles, picture
 * paths and cover path are serialized in that declared order, while the XmlIgnore members carry
 * the loaded images and paging position at run time.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NordaNor
{
    public class DataInfo//当前数据类
    {
        public string Text = "";//图片类型
        public int Count = 0;//此相册标题数目
        public string[] mlstTitle=null;
        public string[] mlstImagePath = null;//图片相对路径
        public string bmpPath = "";//缩略图路径

        #region 不需要序列化的属性

        /// <summary>
        /// 转化图片相对路径
        /// </summary>
        [XmlIgnore]
        public List<string> lstImagePath
        {
            get
            {
                // Returns a new copy on every call, empty when the array is null, so changing the
                // list leaves the stored paths unchanged and each call costs a copy.
                List<string> _lst = new List<string>();
                if (mlstImagePath != null)
                {
                    foreach (string s in mlstImagePath)
                    {
                        _lst.Add(s);
                    }
                }
                return _lst;
            }
        }

        /// <summary>
        /// 转化图片标题
        /// </summary>
        [XmlIgnore]
        public List<string> lstTitle
        {
            get
            {
                List<string> _lst = new List<string>();
                if (mlstTitle != null)
                {
                    foreach (string s in mlstTitle)
                    {
                        _lst.Add(s);
                    }
                }
                return _lst;
            }
        }
        
        [XmlIgnore]
        public int Index = 0;//图片标题索引
        [XmlIgnore]
        public Image bmp = null;//缩略图
        [XmlIgnore]
        public List<Image> lstBmp = new List<Image>();//图片集合
        #endregion




    }
}
