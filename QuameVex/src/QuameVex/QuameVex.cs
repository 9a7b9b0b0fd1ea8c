using System.Collections.Generic;

namespace QuameVex
{
    public class TemplateDetail
    {
        /// <summary>
        /// Newtonsoft reads and writes public fields as well as properties, so Success and Message
        /// map like the property below.
        /// </summary>
        public bool Success;

        public string Message;

        /// <summary>
        /// Stays null when the payload has no matching key.
        /// </summary>
        public TemplateDetailData DetailData { get; set; }
    }

    /// <summary>
    /// Width and height arrive as strings, and flag members such as is_del, is_hot and is_private
    /// are ints, so callers parse or compare the values themselves. The array members stay null
    /// when their key is absent.
    /// </summary>
    public class TemplateDetailData
    {
        /// <summary>
        /// 模板id
        /// </summary>
        public int id { get; set; }
        
        /// <summary>
        /// 用户id
        /// </summary>
        public int user_id { get; set; }
        
        /// <summary>
        /// 模板名称
        /// </summary>
        public string name { get; set; }
        
        /// <summary>
        /// 模板行业
        /// </summary>
        public int industry_id { get; set; }

        /// <summary>
        /// 模板分类
        /// </summary>
        public int cat_id { get; set; }
        
        /// <summary>
        /// 模板下载次数
        /// </summary>
        public int download_count { get; set; }

        /// <summary>
        /// 模板宽度
        /// </summary>
        public string width { get; set; }
        
        /// <summary>
        /// 模板高度
        /// </summary>
        public string height { get; set; }
        
        /// <summary>
        /// 模板类型
        /// </summary>
        public int type { get; set; }
        
        /// <summary>
        /// 模板数据
        /// </summary>
        public string json { get; set; }
        
        /// <summary>
        /// 模板的位图
        /// </summary>
        public string printImageData { get; set; }
        
        /// <summary>
        /// 模板是否已删除
        /// </summary>
        public int is_del { get; set; }

        /// <summary>
        /// 模板添加的时间
        /// </summary>
        public string add_time { get; set; }
        
        /// <summary>
        /// 模板更新的时间
        /// </summary>
        public string update_time { get; set; }
        
        /// <summary>
        /// 模板缩略图
        /// </summary>
        public string thumb { get; set; }

        /// <summary>
        /// 右旋同时电缆线方向的旋转角度
        /// </summary>
        public int rotate { get; set; }

        /// <summary>
        /// 线缆长度 0为从底部出  单位MM
        /// </summary>
        public int cable_length { get; set; }

        /// <summary>
        /// 线缆方向
        /// </summary>
        public int cable_direction { get; set; }

        /// <summary>
        /// 模板一维码
        /// </summary>
        public string one_code { get; set; }

        /// <summary>
        /// 是否设为热门
        /// </summary>
        public int is_hot { get; set; }

        /// <summary>
        /// 排序ID
        /// </summary>
        public int sort { get; set; }

        /// <summary>
        /// 模板点击量
        /// </summary>
        public int click_num { get; set; }
        
        /// <summary>
        /// 线缆类型
        /// </summary>
        public string excel_id { get; set; }

        /// <summary>
        /// 模板类别(0.EXCEL模板 ,1.自定义文本模板,2.电缆头模板)
        /// </summary>
        public int template_type { get; set; }
        
        /// <summary>
        /// 是否是自己使用模板(0.不是 1.是)
        /// </summary>
        public int is_private { get; set; }

        public string keywords { get; set; }

        /// <summary>
        /// 是否显示打印背景
        /// </summary>
        public string show_background { get; set; }

        /// <summary>
        /// 机器编码id
        /// </summary>
        public string[] machine_id { get; set; }

        public string machine_name { get; set; }

        public string[] phone { get; set; }
    }

    public class IndustryCategory
    {
        public bool Success;

        public string Message;

        /// <summary>
        /// Stays null when the payload has no matching key.
        /// </summary>
        public List<CategoryList> CategoryList { get; set; }
    }

    public class CategoryList
    {
        /// <summary>
        /// 分类ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 分类名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 等级：0：一级分类，1：二级分类
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// Children are the same type, so the tree can nest to any depth. Newtonsoft leaves this
        /// null when the JSON omits it, so check it before recursing.
        /// </summary>
        public List<CategoryList> CategoryLists { get; set; }
    }

    /// <summary>
    /// A C# struct gets sequential layout by default, so X then Y is also the memory order. Keep
    /// the field order if this is handed to native code.
    /// </summary>
    public struct POINT
    {
        public POINT(int x, int y)
        {
            this.X = x;
            this.Y = y;
        } 
        public int X; public int Y;
    }
}
