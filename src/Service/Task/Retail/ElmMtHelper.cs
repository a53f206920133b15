/*
 * Sends a blocking HTTP GET to the given absolute URL and returns the whole response body as text;
 * the scheduled read task uses it to trigger a remote endpoint.
 */
using TWays.Data;
using System;
using System.IO;
using System.Net;

namespace Soldafen.Service.Task.Retail
{
    public class ElmMtHelper
    {

        public static String GetUrl(String url)
        {
            try
            {
                string returnResult = string.Empty;
                //响应内容  
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.ContentType = "application/json";

                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream);
                returnResult = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();

                return returnResult;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception carrying only the message, so callers cannot tell
                // a timeout from an HTTP error status by its type.
                throw new Exception(ex.Message);
            }
        }
    }
}
