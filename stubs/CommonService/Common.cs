// Replacement of the CommonService library: JSON, HTTP, interface log and RSA helpers (CommonService.Utils.Common).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace CommonService.Utils.Common
{
    public class JsonHelper
    {
        private static JsonSerializerSettings Settings(bool ignoreNull)
        {
            // Date-looking strings stay strings, so request text reaches the service as it was sent.
            return new JsonSerializerSettings
            {
                NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include,
                DateParseHandling = DateParseHandling.None,
            };
        }

        public static string ToJson(object obj, bool ignoreNull = false)
        {
            return JsonConvert.SerializeObject(obj, Settings(ignoreNull));
        }

        public static T FromJson<T>(string json, bool ignoreNull = false)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings(ignoreNull));
        }
    }

    public class NetUtils
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Posts the JSON text; true with the reply text, false with the error text.
        /// </summary>
        public static bool PostTrans_Json(string url, string data, ref string response)
        {
            try
            {
                HttpResponseMessage reply = client.PostAsync(url, new StringContent(data, Encoding.UTF8, "application/json")).Result;
                response = reply.Content.ReadAsStringAsync().Result;
                return true;
            }
            catch (Exception ex)
            {
                response = ex.GetBaseException().Message;
                return false;
            }
        }
    }

    public class CommonUtils
    {
        /// <summary>
        /// Writes one row of the interface log; the rows of one call share gid.
        /// </summary>
        public static void SaveIntetfaceInfo(string storeId, string jlbh, string interfaceId, string name, string sendData, string recvData, string val1, string val2, int status, string gid)
        {
            try
            {
                Dal.DbHelper.InsertOrUpdateSqlWithTran(
                    "insert into POS_INTERFACE_LOG(GID,STOREID,JLBH,INTERFACEID,NAME,SENDDATA,RECVDATA,VAL1,VAL2,STATUS) " +
                    "values (:GID,:STOREID,:JLBH,:INTERFACEID,:NAME,:SENDDATA,:RECVDATA,:VAL1,:VAL2,:STATUS)",
                    new { GID = gid, STOREID = storeId, JLBH = jlbh, INTERFACEID = interfaceId, NAME = name, SENDDATA = sendData, RECVDATA = recvData, VAL1 = val1, VAL2 = val2, STATUS = status });
            }
            catch (Exception ex)
            {
                LogHelper.Info("接口日志保存异常:" + gid, ex.Message);
            }
        }
    }

    public class RSAConverter
    {
        /// <summary>
        /// Java-style public key (Base64 X.509 SubjectPublicKeyInfo, PEM armour allowed) to a .NET XML key.
        /// </summary>
        public static string RSAPublicKeyJava2DotNet(string publicKey)
        {
            StringBuilder body = new StringBuilder();
            foreach (string line in publicKey.Split('\n'))
            {
                if (!line.StartsWith("-----"))
                {
                    body.Append(line.Trim());
                }
            }
            using (RSA rsa = RSA.Create())
            {
                rsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(body.ToString()), out _);
                return rsa.ToXmlString(false);
            }
        }
    }

    public class RSAUtil
    {
        /// <summary>
        /// PKCS#1 v1.5 over the UTF-8 text in blocks of (key bytes - 11); the blocks are joined and Base64 encoded.
        /// </summary>
        public static string Encrypt(string xmlPublicKey, string content)
        {
            using (RSA rsa = RSA.Create())
            {
                rsa.FromXmlString(xmlPublicKey);
                byte[] data = Encoding.UTF8.GetBytes(content);
                int block = rsa.KeySize / 8 - 11;
                List<byte> result = new List<byte>();
                for (int i = 0; i < data.Length; i += block)
                {
                    result.AddRange(rsa.Encrypt(data.AsSpan(i, Math.Min(block, data.Length - i)).ToArray(), RSAEncryptionPadding.Pkcs1));
                }
                return Convert.ToBase64String(result.ToArray());
            }
        }
    }
}

namespace CommonService.Utils.Common.ConfigData
{
    /// <summary>
    /// One CUSTOMSPORT row.
    /// </summary>
    public class FREETAX_ConfigInfo
    {
        public int lx;
        public long id;
        public string name;
        public string cname;
        public string content;
        public string content1;
        public string content3;
        public string content4;
        public string content5;
        public string content6;
    }
}
