/*
 * Wraps a lazily created label-printing API object in static helpers that print labels from JSON,
 * image files or bitmaps. Each print method follows the same order: open the default printer,
 * start a job of a given size in millimetres, draw, then commit. A false result from opening or
 * starting ends the method with false. JSON text is parsed and each object is passed to the
 * JObject overload. Most bitmap and sized-image methods also make the first online printer from
 * GetAllPrinters the Windows default before starting the job.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Drawing;

namespace TalleFen
{
    public class TalleFen
    {
        /// <summary>
        /// Backing field for Api. It stays null until Api is first read, and because it is public,
        /// outside code can also read or replace it.
        /// </summary>
        public static JCLablePrintAPI _api;
        /// <summary>
        /// 设置默认打印机
        /// </summary>
        /// <param name="Name"></param>
        /// <returns>成功：true， 失败：false</returns>
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinter")]
        public static extern bool SetDefaultPrinter(string Name);
        /// <summary>
        /// Creates the API object on first access and returns that same instance on every later
        /// call.
        /// </summary>
        public static JCLablePrintAPI Api
        {
            get
            {
                if (_api == null)
                    _api = new JCLablePrintAPI();
                return _api;
            }
        }
        /// <summary>
        /// 获取打印机列表；如果online为true 只会获取在线的打印机
        /// </summary>
        /// <param name="online"></param>
        /// <returns></returns>
        public static List<string> GetAllPrinters(bool online = true)
        {
            List<string> list = new List<string>();
            // The API returns all names in one ';'-separated string, so "A;B" becomes ["A", "B"].
            // A null or empty string gives an empty list rather than a list holding one empty
            // name.
            string ps = Api.GetSupportedPrinters(online);
            if (!string.IsNullOrEmpty(ps))
            {
                list.AddRange(ps.Split(';'));
            }
            return list;
        }
        /// <summary>
        /// 打开打印机
        /// </summary>
        /// <param name="printer">目标打印机名称; 如果设为 NULL,则使用默认打印机</param>
        /// <returns></returns>
        public static bool OpenPrinter(string printer)
        {
            return Api.OpenPrinter(printer);
        }
        public static bool PrintLable(string json)
        {
            // Null or empty input returns false without any parsing.
            if (string.IsNullOrEmpty(json))
                return false;
            try
            {
                Object obj = JsonConvert.DeserializeObject(json);
                // A single object prints one label. An array prints its elements in order and
                // stops at the first label that fails, so labels before it have already printed.
                // Any other JSON value, such as a bare number, falls through to false.
                if (obj is Newtonsoft.Json.Linq.JObject)
                {
                    return PrintLable(obj as Newtonsoft.Json.Linq.JObject);
                }
                else if (obj is Newtonsoft.Json.Linq.JArray)
                {
                    foreach (var item in obj as Newtonsoft.Json.Linq.JArray)
                    {
                        // If an array element is not an object, this cast throws, and the catch
                        // below turns that into false.
                        Newtonsoft.Json.Linq.JObject label = (Newtonsoft.Json.Linq.JObject)item;
                        if (PrintLable(label) == false)
                            return false;
                    }
                    return true;
                }                               
            }
            catch (Exception ex)
            {
                // Parse errors and exceptions from the JObject overload end here. The caller only
                // sees false, while the message and stack trace go to Trace.
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
            return false;
        }
        public static bool PrintLable(Newtonsoft.Json.Linq.JObject data)
        {
            if (data == null)
                return false;
            // Passing null opens the default printer, and this happens again for every label.
            if (Api.OpenPrinter(null) == false)
                return false;
           
            //getting values from the JSON object
            string area = data["productArea"].ToString();
            // If a key is missing, the indexer yields null and ToString throws. When this is
            // called through the string overload, that exception is caught and false is returned.
            string name = data["productName"].ToString();
            string price = data["price"].ToString();

            
            // Fixed label size of 54 x 30 mm with orientation 0, regardless of the data.
            double width = 54.00;  //width in mm
            double height = 30;  //height in mm
            int orientation = 0;

            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
                return false;

            // The three fields are drawn at fixed positions chosen for the 54 x 30 label, and the
            // numeric arguments are passed straight to DrawText.
            Api.DrawText(area, 7, 6, 8, 6, null, 3.125, JCLablePrintAPI.LPA_FontStyle.LPA_FS_Regular);
            Api.DrawText(name, 8, 16, 16, 6, null, 6, JCLablePrintAPI.LPA_FontStyle.LPA_FS_Regular);
            Api.DrawText(price, 36, 16, 10, 6, null, 6, JCLablePrintAPI.LPA_FontStyle.LPA_FS_Regular);

            // The label prints only if the commit succeeds, and its result is returned.
            return Api.CommitJob();
        }

        public static bool PrintImage(string imageFilePath)
        {
            if (Api.OpenPrinter(null) == false)
                return false;

            // Fixed 40 x 40 mm job, with the image drawn from the origin over the whole area.
            double width = 40;  //width in mm
            double height = 40;  //height in mm
            int orientation = 0;

            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
                return false;

            Api.DrawImage(imageFilePath, 0, 0, 40, 40, 192);

            return Api.CommitJob();
        }
        public static bool PrintImage(string imageFilePath, double width, double height, int orientation)
        {
            if (Api.OpenPrinter(null) == false)
                return false;

            // This overload needs at least one online printer and makes the first one the Windows
            // default. It returns false when there is none. The result of SetDefaultPrinter is
            // ignored.
            var onlinePrinters = GetAllPrinters(true);
            if (onlinePrinters.Count > 0)
                SetDefaultPrinter(onlinePrinters[0]);
            else
            {
                return false;
            }

            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
                return false;

            Api.DrawImage(imageFilePath, 0, 0, width, height, 192);

            return Api.CommitJob();
        }
        public static bool JCDrawBitmap(Bitmap bitmap, double width, double height, int orientation)
        {
            if (Api.OpenPrinter(null) == false)
            {
                return false;
            }
            var onlinePrinters = GetAllPrinters(true);
            if (onlinePrinters.Count > 0)
                SetDefaultPrinter(onlinePrinters[0]);
            else
            {
                return false;
            }

            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
            {
                return false;
            }
            // The bitmap is drawn from the origin, stretched to the full job size.
            Api.DrawBitmap(bitmap, 0, 0, width, height, 192);
            return Api.CommitJob();
        }
        public static bool JCBatchDrawBitmap(List<Bitmap> bitmaps, double width, double height, int orientation)
        {
            if (Api.OpenPrinter(null) == false)
            {
                return false;
            }
            var onlinePrinters = GetAllPrinters(true);
            if (onlinePrinters.Count > 0)
                SetDefaultPrinter(onlinePrinters[0]);
            else
            {
                return false;
            }
            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
            {
                return false;
            }
            // Every bitmap is drawn at the same origin and size inside one job, and the job is
            // committed once. An empty list still commits a job with nothing drawn.
            for (int i = 0; i < bitmaps.Count; i++)
            {
                Api.DrawBitmap(bitmaps[i], 0, 0, width, height, 192);
            }
            return Api.CommitJob();
        }
        public static bool JCCommitJobDrawBitmap(List<Bitmap> bitmaps, double width, double height, int orientation)
        {
            bool isSuccess = false;
            if (Api.OpenPrinter(null) == false)
            {
                return false;
            }
            var onlinePrinters = GetAllPrinters(true);
            // Unlike the other bitmap methods, having no online printer does not stop this one,
            // and the job goes ahead on the printer already opened.
            if (onlinePrinters.Count > 0)
            {
                SetDefaultPrinter(onlinePrinters[0]);
            }
            if (Api.StartJob(width, height, orientation, "LabelPrintAPI") == false)
            {
                return false;
            }
            // StartJob runs once, but CommitJob runs after each bitmap. Only the last commit's
            // result is returned, and an empty list returns false without committing.
            for (int i = 0; i < bitmaps.Count; i++)
            {
                Api.DrawBitmap(bitmaps[i], 0, 0, width, height, 192);
                isSuccess = Api.CommitJob();
            }
            return isSuccess;
        }
    }
}
