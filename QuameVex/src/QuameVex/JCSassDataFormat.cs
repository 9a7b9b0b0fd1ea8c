using System;
using System.Linq.Expressions;

namespace QuameVex
{
    /// <summary>
    /// 数据传输时所使用的格式
    /// </summary>
    public enum FormatType
    {
        //
        // 摘要:
        //     JSON 格式。
        JsonType = 1,
        //
        // 摘要:
        //     XML 格式。
        XmlType = 2,
    }

    /// <summary>
    /// 服务器处理命令所返回的结果类型
    /// </summary>
    public enum StatusCode
    {
        //
        // 摘要:
        //     正常返回。
        Normal = 100000,
        //
        // 摘要:
        //     数据库相关错误。
        DBError = 1,
        //
        // 摘要:
        //     与服务器交互错误。
        RestError = 2,
        //
        // 摘要:
        //     第三方服务错误。
        ServiceError = 3,
        //
        // 摘要:
        //     接口调用方错误。
        ClientError = 4,
        //
        // 摘要:
        //    未知错误
        Others = 100,
        //
        // 摘要:
        //  未注册
        NoRegister=210006


    }

    /// <summary>
    /// 标签类型
    /// </summary>
    public enum Labletype
    {
        /// <summary>
        /// Values start at 1, so default(Labletype), which is 0, names no paper type. Keep the
        /// numbers as they are wherever they are stored or exchanged.
        /// </summary>
        间隙纸 = 1,
        定孔纸 = 2,
        连续纸 = 3,
        黑标纸 = 4
    }
    //
    // 摘要:
    //     获取或设置与服务器传输数据的格式。
    public interface JCSassDataFormat
    {
        //
        // 摘要:
        //     将对象序列化为 String。
        //
        // 参数:
        //   targetObj:
        //     需序列化到 String 的对象。
        //
        // 返回结果:
        //     序列化对象(包括默认返回结果)的 String 格式。
        string SerializeObject(object targetObj);
        //
        // 摘要:
        //     将对象序列化为包含数据头的 String。
        //
        // 参数:
        //   targetObj:
        //     需序列化到 String 的对象。
        //
        //   resultCount:
        //     真实的结果数量。
        //
        // 返回结果:
        //     序列化对象(包括默认返回结果)的 String 格式。
        string SerializeObjectWithHeader(object targetObj, int resultCount);
        //
        // 摘要:
        //     将对象和实时抓取时间序列化为包含数据头的 String。
        //
        // 参数:
        //   targetObj:
        //     需序列化到 String 的对象。
        //
        //   resultCount:
        //     真实的结果数量。
        //
        //   realDataTime:
        //     抓取数据时间。
        //
        // 返回结果:
        //     序列化对象(包括默认返回结果)的 String 格式。
        string SerializeRealTimeWithHeader(object targetObj, int resultCount, DateTime realDataTime);
        /// <summary>
        /// Turns inputStr, written in this format, back into an instance of T. It is the reverse of
        /// SerializeObject.
        /// </summary>
        T DeserializeObject<T>(string inputStr);
    }
}
