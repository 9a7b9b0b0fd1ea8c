/*
 * Finds the address of the upgrade XML list. It posts an empty body to the upgrade endpoint under
 * RemoteService's base URL, sending that base URL as the Referer, and reads data.xml from the JSON
 * reply. Any exception returns a fixed fallback address instead.
 */
using QuameVex.Utils;
using Newtonsoft.Json;
using System;

namespace QuameVex.VersionUpgrade
{
    public class UpdateXmlFileService
    {
        static UpdateXmlFileService single = null;
        private UpdateXmlFileService() { }

        public static UpdateXmlFileService Instance
        {
            get
            {
                if (single == null)
                    single = new UpdateXmlFileService();
                return single;
            }
        }

        public string GetXmlUrl()
        {
            try
            {
                string URL = RemoteService.Instance.GetApiRemoteURL();
                var responseJson = HttpUtils.Post(string.Format("{0}/pc/v1001/resource/upgrade", URL), "", URL);
                object jsonObject = JsonConvert.DeserializeObject(responseJson);
                var xmlUrl = string.Empty;
                // Properties are visited in document order. A "code" other than "100000" ends the
                // loop, so "data" is still read if it comes before "code", and the result
                // otherwise stays empty.
                foreach (var jp in jsonObject as Newtonsoft.Json.Linq.JObject)
                {
                    if (jp.Key.Equals("code") && !((string)jp.Value).Equals("100000"))
                    {
                        break;
                    }

                    if (jp.Key.Equals("data"))
                    {
                        xmlUrl = jp.Value["xml"].ToString();
                    }
                }
                return xmlUrl;
            }
            catch (Exception)
            {
                // Also covers a reply that is not a JSON object, since the null from the "as" cast
                // makes the foreach throw.
                return "http://print-server.example/./file/prints/pc_upgrade/UpdateList.xml";
            }
        }
    }
}
