using System.Windows.Forms;

namespace PrintClient.Common
{
    /// <summary>
    /// 列表辅助类
    /// </summary>
    public class ListItem
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strValue"></param>
        public ListItem(string strKey, string strValue)
        {
            // Key is the displayed text, because ToString returns it and ComboBox shows items via
            // ToString.
            Key = strKey;
            Value = strValue;
        }

        /// <summary>
        /// Key
        /// </summary>
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// Value
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// 转换字符
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            //重写ToString方法
            return this.Key.ToString();
        }

        /// <summary>
        /// 根据值查询
        /// </summary>
        /// <param name="cmb"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public static ListItem FindByValue(ComboBox cmb, string strValue)
        {
            // Every item in the combo box must be a ListItem; any other item type makes the cast
            // in this loop throw.
            foreach (ListItem li in cmb.Items)
            {
                // Uses ordinal string equality and returns the first match; null is returned when
                // nothing matches.
                if (li.Value == strValue)
                {
                    return li;
                }
            }
            return null;
        }

        /// <summary>
        /// 根据文本算出查询
        /// </summary>
        /// <param name="cmb"></param>
        /// <param name="strKey"></param>
        /// <returns></returns>
        public static ListItem FindByText(ComboBox cmb, string strKey)
        {
            foreach (ListItem li in cmb.Items)
            {
                if (li.Key == strKey)
                {
                    return li;
                }
            }
            return null;
        }
    }
}
