/*
 * Builds a key=value string from sorted pairs, and posts a JSON body with an app key header,
 * logging what is sent and received. PostTrans_Json passes the reply or an error text back through
 * the ref parameter and reports which one it is with its return value.
 */
using System.Text;
using System.Collections.Generic;
using System;

namespace FenlaRa.Utils
{
    /// <summary>
    /// HTTP(GET/POST)请求调用类
    /// </summary>
    public class WebUtils
    {
        /// <summary>
        /// Keys and values are joined in the dictionary's sorted key order and are not escaped, so
        /// {b:2, a:1} gives "a=1&amp;b=2", and an empty dictionary gives "".
        /// </summary>
        public static string CreateLinkString(SortedDictionary<string, string> dicArray)
        {
            StringBuilder prestr = new StringBuilder();
            foreach (var temp in dicArray)
            {
                prestr.Append(temp.Key + "=" + temp.Value + "&");
            }

            // The loop leaves one trailing "&", which is removed only when at least one pair was
            // written.
            int nLen = prestr.Length;
            if (nLen > 0)
            {
                prestr.Remove(nLen - 1, 1);
            }
            return prestr.ToString();
        }

        /// <summary>
        /// 传入军供参数，返回军供参数，进行调用
        /// </summary>
        public static bool PostTrans_Json(string url, string data,string appkey, ref string response ,string TimeOut="")
        {
            try
            {
                CommonService.LogHelper.InfoInterface("接口发送 ", "[" + url + "]数据:" + data);
                RestSharp.RestClient client = new RestSharp.RestClient(url);
                // A non-empty TimeOut is parsed as milliseconds. A non-numeric value throws before
                // any request is sent and ends in the catch, returning false.
                if (string.IsNullOrEmpty(TimeOut))
                {
                    client.Timeout = -1;
                }
                else
                {
                    client.Timeout = int.Parse(TimeOut);
                }

                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("x-app-key", appkey);

                request.AddParameter("application/json", data, RestSharp.ParameterType.RequestBody);
                RestSharp.IRestResponse irestResponse = client.Execute(request);
                // RestSharp records a transport failure or time-out instead of throwing it; it is
                // thrown here so that it ends in the catch below.
                if (irestResponse.ErrorException != null)
                {
                    throw irestResponse.ErrorException;
                }
                response = irestResponse.Content;
                CommonService.LogHelper.InfoInterface("接口接收 ", "[" + url + "]数据:" + response);
                // True means a reply was received. The HTTP status is not checked.
                return true;
            }
            catch (Exception ex)
            {
                // On failure, response holds this error text rather than a reply, so callers must
                // check the return value first.
                response = "访问失败：" + ex.Message;
                CommonService.LogHelper.InfoInterface("接口访问异常", "[" + url + "]数据:" + response);
                return false;
            }
        }
    }
}
