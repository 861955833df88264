/*
 * Keeps program settings in an XML file under one root element and reads or writes values
 * addressed by XPath keys relative to that root. The filename constructor loads the file, or
 * starts from an empty Settings root if loading fails. Every other member works on that in-memory
 * document, and changes reach disk only when Save is called. Write(key) creates missing key paths
 * element by element, and the three-argument Write and ChildWrite reuse it. ReadNodes and
 * WriteNodes handle a parent that holds repeated children of one name.
 */
#region Using directives

using System;
using System.Xml;

#endregion

namespace System.Configuration.MyConfig
{
    /// <summary>  
    /// 对于用xml 文件保存配置信息的一种类  
    ///   
    /// </summary>  
    /// <remarks>  
    ///  相关Xml 信息请看维基   
    ///  Xpath  请看维基
    /// </remarks>  
    public class ClsConfig  //负责程序的配置文件使用xml类，初始化、读取和保存
    {
        /// <summary>  
        /// Xml 操作的相关类  
        /// </summary>  
        private XmlDocument doc;
        /// <summary>  
        /// 文件名（绝对路径）  
        /// </summary>  
        private string xmlFileName;
        /// <summary>
        /// True only when the constructor loaded the file; false means the in-memory document is
        /// the empty default.
        /// </summary>
        public bool FileIsTrue = false;

        #region 构造函数,供外部调用

        /// <summary>
        /// Leaves doc null, so every other member throws NullReferenceException unless the filename
        /// constructor was used.
        /// </summary>
        public ClsConfig()
        {
        }
        public ClsConfig(string filename)
        {
            //           没有加载成功、就建立一个新的空文档
            xmlFileName = filename;
            doc = new XmlDocument();
            // A null resolver stops the loader from fetching external DTDs or entities referenced
            // in the file.
            doc.XmlResolver = null;
            try
            {
                doc.Load(xmlFileName);
                FileIsTrue = true;
            }
            catch
            {
                // The fallback root is named Settings, and all keys resolve beneath it.
                doc.LoadXml("<?xml version=\"1.0\" encoding=\"gb2312\"?><Settings></Settings>");
                FileIsTrue = false;
            }
        }
        #endregion
        //写入文件
        #region 保存

        public void Save()
        {
            try
            {
                // Any save failure, such as a locked or read-only file, is swallowed, so callers
                // get no sign that nothing was written.
                doc.Save(xmlFileName);
            }
            catch { }
        }
        #endregion
        //读取节点的内容、默认值
        #region 根据键值读取 返回值（字符串型）

        public string Read(string key, string defaultvalue)
        {
            // The key is an XPath evaluated from the root; only the first match is used, and any
            // nested markup is flattened to its text.
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);//查询文档的根节点下的满足key的第一个非批量节点，key是XPath类型的，string型
            if (node != null)
                return node.InnerText;
            else
                return defaultvalue;
        }
        #endregion

        #region 写入子节点和值

        /// <summary>
        /// Creates the key path when absent, splitting it at '/' as the two-argument Write does.
        /// </summary>
        public void Write(string key, string childkey, string defaultvalue)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);

            if (node != null)
            {
                XmlNode node1 = node.SelectSingleNode(childkey);
                if (node1 != null)
                {
                    node1.InnerText = defaultvalue;
                }
                else
                {
                    // CreateNode with an empty namespace makes a plain element named childkey,
                    // appended after the existing children.
                    XmlNode node2 = doc.CreateNode(XmlNodeType.Element, childkey, "");

                    node2.InnerText = defaultvalue;

                    node.AppendChild(node2);
                }
            }
            else
            {
                // Write(key) creates each missing segment of the path, so the lookup that follows
                // finds it.
                Write(key);
                XmlNode node1 = doc.DocumentElement.SelectSingleNode(key);
                XmlNode node2 = doc.CreateNode(XmlNodeType.Element, childkey, "");
                node2.InnerText = defaultvalue;
                node1.AppendChild(node2);
            }
        }

        #endregion
        //写入节点及其节点的值
        //目的是看这个节点是否已经存在、如果存在，直接修改节点的值
        //如果没有，就建立一个节点 下同
        #region 写入

        public void Write(string key, string value)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);

            if (node != null)//文档中存在节点
            {
                node.InnerText = value;
            }
            else//文档中不存在节点
            {
                node = doc.DocumentElement;
                // Each '/'-separated segment is looked up under the current node and created only
                // if absent, so "A/B/C" reuses an existing A and adds B and C under it; the last
                // node receives the value.
                string[] arrKey = key.Split('/');
                foreach (string k in arrKey)
                {
                    XmlNode knode;
                    if ((knode = node.SelectSingleNode(k)) == null)
                    {
                        knode = doc.CreateElement(k);
                        node.AppendChild(knode);
                    }
                    node = knode;
                }
                node.InnerText = value;
            }
        }

        #endregion

        #region 写入



        public void Write(string key)
        {
            
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);

            if (node != null)//文档中存在节点  什么也不做
            {
            }
            else//文档中不存在节点
            {
                node = doc.DocumentElement;
                string[] arrKey = key.Split('/');

                foreach (string k in arrKey)
                {
                    XmlNode knode;
                    if ((knode = node.SelectSingleNode(k)) == null)//节点集中不存在这个子节点
                    {
                        knode = doc.CreateElement(k);
                        node.AppendChild(knode);
                    }
                    node = knode;
                }
            }
        }
        #endregion

        #region 写入

        public void ChildWrite(string key, string Childkey, string value)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);

            // A key missing from the document is created first, as Write(key) does.
            if (node == null)
            {
                Write(key);
                node = doc.DocumentElement.SelectSingleNode(key);
            }
            // Unlike Write, this inserts a new child as the first child instead of the last.
            XmlNode Childnode = node.SelectSingleNode(Childkey);
            if (Childnode != null)//文档中存在子节点
            {
                Childnode.InnerText = value;
            }
            else//文档中不存在子节点
            {
                XmlNode NewChildnode = doc.CreateElement(Childkey);
                node.PrependChild(NewChildnode);
                NewChildnode.InnerText = value;
            }
        }

        #endregion

        #region 读取指定子节点值

        public string Read(string key, string Childkey, string value)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            if (node != null)
            {
                // A missing parent and a missing child both fall back to the caller's default.
                XmlNode Childnode = node.SelectSingleNode(Childkey);
                if (Childnode != null)
                {
                    return Childnode.InnerText;
                }
                else
                {
                    return value;
                }
            }
            else
            {
                return value;
            }
        }
        #endregion

        #region 读取重复节点

        /// <summary>  
        /// 有重复的情况下  读取节点  
        /// </summary>  
        /// <param name="key"></param>  
        /// <param name="childkey"></param>  
        /// <returns></returns>  
        public string[] ReadNodes(string key, string childkey)
        {
            // A missing key returns an empty array, never null.
            string[] arr = new string[0];

            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            if (node != null)
            {
                XmlNodeList xnList = node.SelectNodes(childkey);
                arr = new string[xnList.Count];
                for (int i = 0; i < xnList.Count; i++)
                    arr[i] = xnList[i].InnerText;
            }

            return arr;
        }
        #endregion

        #region 允许写入重复的节点、因为有时给子节点赋不同的值、前提是父节点是相同的
        public void WriteNodes(string key, string childkey, string[] values)
        {
            XmlNode node = doc.DocumentElement.SelectSingleNode(key);
            if (node == null)
            {
                // Unlike Write, a missing key is created as one element named by the whole key,
                // without splitting it on '/'.
                XmlNode node11 = doc.CreateNode(XmlNodeType.Element, key, "");
                doc.DocumentElement.AppendChild(node11);
                node = node11;
            }
            // RemoveAll clears the existing children and the node's attributes, so the stored list
            // is replaced rather than merged; an empty values array leaves the node empty.
            node.RemoveAll();
            for (int i = 0; i < values.Length; i++)
            {
                XmlNode node1 = doc.CreateNode(XmlNodeType.Element, childkey, "");
                node1.InnerText = values[i];
                node.AppendChild(node1);
            }
        }
        #endregion

        #region 读取节点  

        public XmlNodeList NodeRead() //读取文档根节点下的全部子节点
        {
            // The root element is taken whatever declaration or comments come before it.
            XmlNode node = doc.DocumentElement;

            // ChildNodes is a live list, so later writes to the document show up in it.
            XmlNodeList nl = node.ChildNodes;
            return nl;
        }
        #endregion
    }


}
