/*
 * Two blocking HTTP helpers that return the response body as UTF-8 text. Get sends a GET request
 * with no proxy and no keep-alive, and accepts gzip-compressed replies. Post sends Data as a
 * form-encoded body with the given Referer header. Both read the whole body, close the reader and
 * the response, then abort the request object.
 */
using System.Text;
using System.Net;
using System.IO;
using System.IO.Compression;

namespace QuameVex.Utils
{
    public class HttpUtils
    {
        public static string Get(string Url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Proxy = null;
            request.KeepAlive = false;
            request.Method = "GET";
            request.ContentType = "application/json; charset=UTF-8";
            request.AutomaticDecompression = DecompressionMethods.GZip;
            // GetResponse throws WebException for error statuses, so callers receive an exception
            // instead of the error body.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream myResponseStream = response.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.UTF8);
            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();

            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }

            return retString;
        }

        public static string Post(string Url, string Data, string Referer)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            request.Method = "POST";
            request.Referer = Referer;

            // ContentLength must be the UTF-8 byte count, not the string length, because one
            // character can take several bytes.
            byte[] paramBytes = Encoding.UTF8.GetBytes(Data);
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = paramBytes.Length;
            Stream writer = request.GetRequestStream();
            writer.Write(paramBytes, 0, paramBytes.Length);

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
            string retString = sr.ReadToEnd();
            sr.Close();
            writer.Close();
            if (response != null)
            {
                response.Close();
            }
            if (request != null)
            {
                request.Abort();
            }
            return retString;
        }
    }
}
