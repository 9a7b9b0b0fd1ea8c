using System.Xml;

namespace PrintClient.Common
{
    /// <summary>
    /// 配置相关类
    /// </summary>
    public class XmlFiles : XmlDocument
    {
        private string _xmlFileName;
        /// <summary>
        /// xml文件
        /// </summary>
        public string XmlFileName
        {
            get { return _xmlFileName; }
            set { _xmlFileName = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="xmlFile"></param>
        public XmlFiles(string xmlFile)
        {
            this.XmlFileName = xmlFile;
            // Load throws for a missing or malformed file, so construction fails instead of
            // yielding an empty document.
            this.Load(xmlFile);
        }
        /// <summary>
        /// 根据节点取出数据
        /// </summary>
        /// <param name="xPath">节点路径</param>
        public XmlNode FindNode(string xPath)
        {
            XmlNode xNode = this.SelectSingleNode(xPath);
            return xNode;
        }

        /// <summary>
        /// 根据节点名取得节点的值
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns></returns>
        public string GetNodeValue(string xPath)
        {
            XmlNode xNode = this.SelectSingleNode(xPath);
            // Throws NullReferenceException when the path matches no node.
            return xNode.InnerText;
        }

        /// <summary>
        /// 根据节点名取得节点的集合值
        /// </summary>
        /// <param name="xPath"></param>
        /// <returns></returns>
        public XmlNodeList GetNodeList(string xPath)
        {
            // Returns all children of the first matching node, including comments and whitespace
            // if present; throws when the path matches nothing.
            XmlNodeList xNodeList = this.SelectSingleNode(xPath).ChildNodes;
            return xNodeList;
        }
    }
}
