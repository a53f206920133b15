/*
 * Exposes web methods that take a posted string and, depending on app settings, decrypt and
 * decompress it, check that it parses as a JSON object, pass it to BusiManage.CallApi, then
 * compress and encrypt the reply in the reverse order. Each request gets a new GUID that tags
 * every log entry it writes into one daily log file, so the input, intermediate and output entries
 * of one call can be matched. Early failures return fixed-code responses from
 * BusiManage.ResponseResult, and anything thrown later becomes a code 1009 response.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Services;
using Newtonsoft.Json.Linq;
using TWays.Data;

namespace Soldafen.Service
{
    /// <summary>
    /// ApiService
    /// </summary>
    public class ApiService
    {
        /// <summary>
        /// 接口统一调用
        /// </summary>
        /// <param name="postData">入参发送到第三方加密后传仅出参，密钥以及向量自行定义,详细请查阅加解密编写demo及加解密接口说明</param>
        /// <returns>若是入参未定义则直接返回定义好格式Json,若出参加密则直接返回加密字符串</returns>
        [WebMethod]
        public string CallApi(string postData)
        {
            string outResult = string.Empty;
            string logguid = string.Empty;
            // The date suffix makes all calls on the same day write to one log file.
            string logname = "CallApi" + DateTime.Now.ToString("yyyy-MM-dd");
            try
            {
                //入参数据判null
                if (string.IsNullOrEmpty(postData))
                {
                    // Returns code 1001 before a GUID is created, so nothing is logged for empty
                    // input.
                    return BusiManage.ResponseResult("1001", "入参[postData]不能为空");
                }
                logguid = Guid.NewGuid().ToString();
                // Each switch is active only when the setting equals "1". A missing key makes
                // ToString throw, and the outer catch turns that into a 1009 response.
                string REC_LOCAL_LOG = WebConfigurationManager.AppSettings["REC_LOCAL_LOG"].ToString();
                if (REC_LOCAL_LOG == "1")
                {
                    Utils.SaveLog("ApiServiceLog", logname, "[inparam][" + logguid + "]" + postData);
                }

                string outparam = postData;
                //##参数判断是否加密，加密则需解密2020-07-21
                string PARAM_IS_ENCRYPT = WebConfigurationManager.AppSettings["PARAM_IS_ENCRYPT"].ToString();
                if (PARAM_IS_ENCRYPT == "1")
                {
                    // Decryption runs on the raw postData before decompression. A client using
                    // both options must therefore compress first and then encrypt, which matches
                    // the output order further down.
                    outparam = TWays.Utils.AESDecrypt(postData);
                    if (REC_LOCAL_LOG == "1")
                    {
                        Utils.SaveLog("ApiServiceLog", logname, "[inparam_decrypt][" + logguid + "]" + outparam);
                    }
                }

                //##参数判断是否压缩，压缩则需解压
                string PARAM_IS_COMPRESS = WebConfigurationManager.AppSettings["PARAM_IS_COMPRESS"].ToString();
                if (PARAM_IS_COMPRESS == "1")
                {
                    outparam = TWays.Utils.GZipDecompressString(outparam);
                    if (REC_LOCAL_LOG == "1")
                    {
                        Utils.SaveLog("ApiServiceLog", logname, "[inparam_decompress][" + logguid + "]" + outparam);
                    }
                }

                //##处理第2步定义json格式入接口 任务开始 +2020-03-18
                try
                {
                    //接口入参数据判是否json
                    var postObject = JObject.Parse(outparam);
                }
                catch (Exception ex)
                {
                    // The parsed object is discarded, because the parse only validates the text.
                    // JObject.Parse also rejects JSON arrays and scalars, so those get code 1002
                    // too.
                    return BusiManage.ResponseResult("1002", "入参[postData]json格式无效，请检查");
                }
                //##处理第2步定义json格式入接口 任务结束

                #region 直接处理

                //##调用接口统一处理所有第三方调用统一业务处理方法
                outResult = BusiManage.CallApi(outparam, logguid);
                // The business result is logged before any compression or encryption, so this log
                // entry holds readable text.
                if (REC_LOCAL_LOG == "1")
                {
                    Utils.SaveLog("ApiServiceLog", logname, "[outparam][" + logguid + "]" + outResult);
                }

                //##方法出参判断是否压缩，需要则先压缩 2020-07-21

                string OUT_PARAM_IS_COMPRESS = WebConfigurationManager.AppSettings["OUT_PARAM_IS_COMPRESS"].ToString();
                if (OUT_PARAM_IS_COMPRESS == "1")
                {
                    // Compression comes before encryption here, which mirrors the input side's
                    // decrypt-then-decompress order.
                    outResult = TWays.Utils.GZipCompressString(outResult);
                    if (REC_LOCAL_LOG == "1")
                    {
                        Utils.SaveLog("ApiServiceLog", logname, "[outparam_compress][" + logguid + "]" + outResult);
                    }
                }

                //##方法出参判断是否加密，需要则先加密 2020-07-21
                string OUT_PARAM_IS_ENCRYPT = WebConfigurationManager.AppSettings["OUT_PARAM_IS_ENCRYPT"].ToString();
                if (OUT_PARAM_IS_ENCRYPT == "1")
                {
                    outResult = TWays.Utils.AESEncrypt(outResult);
                    if (REC_LOCAL_LOG == "1")
                    {
                        Utils.SaveLog("ApiServiceLog", logname, "[outparam_encrypt][" + logguid + "]" + outResult);
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                // Catches failures from settings, decryption, decompression and the business call.
                // This error is logged even when REC_LOCAL_LOG is off.
                outResult = BusiManage.ResponseResult("1009", "CallApi系统级别异常:" + ex.ToString());
                Utils.SaveLog("ApiServiceLog", logname, "[errparam][" + logguid + "]" + outResult);
            }
            return outResult;
        }


        /// <summary>
        /// 第三方调用获得签名接口对象
        /// </summary>
        /// <param name="postData">第三方系统提供给平台身份信息（进行调用）</param>
        /// <returns></returns>
        [WebMethod]
        public string CallApiGetSign(string postData)
        {
            string logname = "CallApiGetSign" + DateTime.Now.ToString("yyyy-MM-dd");
            // Unlike CallApi, this method logs unconditionally and applies no decryption,
            // decompression or JSON check to its input.
            Utils.SaveLog("ApiServiceLog", logname, "[InParam]" + postData);
            string outResult = BusiManage.CallApiGetSign(postData);
            Utils.SaveLog("ApiServiceLog", logname, "[OutParam]" + outResult);
            return outResult;
        }

        
        [WebMethod]
        public System.Data.DataSet Query(string SqlText)
        {
            WebService webService = new WebService();
            return webService.Query("", SqlText, null, "", "");

        }


        [WebMethod]
        public int Execute(string SqlText, string[] Params)
        {
            WebService webService = new WebService();
            return webService.Execute(SqlText, Params, "", "");
        }

    }
}
