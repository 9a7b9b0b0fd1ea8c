using System;
using System.IO;
using System.Drawing;
using QuameVex;
using System.Drawing.Imaging;

namespace PrintClient.Common
{
    /// <summary>
    /// 图片处理帮助类
    /// </summary>
    public class ImageDataHelper
    {
        /// <summary>
        /// 创建单例实例类
        /// </summary>
        private static ImageDataHelper single = null;

        /// <summary>
        /// 构造方法，私有类型，防止新创建ImageDataHelper实例
        /// </summary>
        private ImageDataHelper()
        {

        }
        /// <summary>
        /// 返回ImageDataHelper单例对象
        /// </summary>
        public static ImageDataHelper Instance
        {
            get
            {
                if (single == null)
                    single = new ImageDataHelper();
                return single;
            }
        }

        /// <summary>
        /// base64转换为图片Image
        /// </summary>
        /// <param name="base64String"></param>
        /// <returns></returns>
        public Image Base64ToImage(string base64String)
        {
            // This stream is replaced in the try block, so the instance created here is never
            // used.
            MemoryStream ms = new MemoryStream();//创建临时Stream对象
            try
            {
                Byte[] imageBytes = Convert.FromBase64String(base64String);//将Base64String转Byte
                // A stream built over the array is fixed-size; writing the same bytes leaves the
                // position at the end while Image.FromStream reads from the data it is given.
                ms = new MemoryStream(imageBytes, 0, imageBytes.Length);
                // 写入内存流并返回   
                ms.Write(imageBytes, 0, imageBytes.Length);
                Image image = Image.FromStream(ms, true);//Image.FromStream()根据指定数据流来创建Image

                // GDI+ needs the source stream for the image's lifetime, so it is left open for
                // the caller's image and closed only on failure.
                return image;
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                ms.Close();
                // null is returned for invalid Base64 or unreadable image data, after logging.
                return null;
            }
        }

        /// <summary>
        /// image转换为base64字符串
        /// </summary>
        /// <param name="fileLocation"> 文件路径</param>
        /// <returns></returns>
        public string ImageToBase64String(string fileLocation)
        {
            MemoryStream ms = new MemoryStream();//创建临时Stream对象
            try
            {
                // Any readable image format is re-encoded as PNG, so the result is always PNG
                // Base64 whatever the file type.
                using (Bitmap b = new Bitmap(fileLocation))
                    b.Save(ms, ImageFormat.Png);

                Byte[] imageBytes = new byte[ms.Length];
                ms.Position = 0;
                ms.Read(imageBytes, 0, (int)ms.Length);

                return Convert.ToBase64String(imageBytes);//将Byte转Base64String
            }
            catch (Exception e)
            {
                LogInfoManager.Log(string.Format("[{0}]:{1}", System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message));
                // An empty string rather than null signals failure here.
                return "";
            }
            finally
            {
                ms.Close();
            }
        }
    }
}
