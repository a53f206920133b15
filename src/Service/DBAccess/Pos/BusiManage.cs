/*
 * Issues Weixin pay refunds and saves POS sale, payment, deposit and waiting-for-outbound sheets.
 * CreateWeixinRefund loads the organisation's merchant settings into the static WeiXinPayConfig
 * under a lock. It signs the sorted parameters with MD5 through GetSing, wraps them with GetXml,
 * posts them with a client certificate and flattens the XML reply into a key/value DataTable
 * through HashTableToDataTable. The save methods take a List<object> of DataTables by position and
 * stamp sheet codes, sequence FLOW_IDs and timestamps on non-deleted rows. They then save each
 * table as an Entity between dba.Open(true) and dba.Complete, and the OD methods also append a
 * status log row.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web.Security;
using TWays.Core;
using TWays.Data;
using Soldafen.Service;
using Soldafen.Service.DBAccess;
namespace Soldafen.Service.DBAccess.Pos
{
	public class BusiManage
	{
		/// <summary>
		/// Guards the static WeiXinPayConfig fields, which WeixinConfig overwrites for each OrgId.
		/// Reading them for a request inside the same lock keeps one refund from picking up the Key
		/// or Mch_id that another organisation's call has just loaded.
		/// </summary>
		private static readonly object weixinConfigLock = new object();

		/// <summary>
		/// Returns a FieldKey/FieldValue table. On success it holds RESULT_CODE, TRANSACTION_ID and
		/// ACCT_ID. On a business failure it holds RESULT_CODE plus ERR_CODE/ERR_CODE_DES when
		/// present. On a communication failure it holds RESULT_CODE "FAIL" and ERR_CODE_DES from
		/// return_msg. A missing account gives ERROR_CODE "-1". The fee strings are passed to the
		/// service as they are.
		/// </summary>
		public static DataTable CreateWeixinRefund(string outTradeNo,string outRefundNo,string totalFee, string refundFee, string OrgId)
		{
			Hashtable htResult = new Hashtable();
			// The whole exchange, network wait included, runs inside the lock, so refunds are
			// handled one at a time across all organisations.
			lock (weixinConfigLock)
			{


			#region
			// With no account row for OrgId, the method returns from inside the lock, which
			// releases it, and nothing is sent.
			if (!WeixinConfig(OrgId))
			{
				htResult.Add("ERROR_CODE", "-1");
				htResult.Add("ERROR_DES", "账号配置错误");
				htResult.Add("RESULT_CODE", "FAIL");
				return HashTableToDataTable(htResult);
			}
			// A Guid formatted without hyphens gives a 32-character hex nonce for each request.
			string strNonce = System.Guid.NewGuid().ToString().Replace("-", "");
			string strKey = WeiXinPayConfig.Key;//商户秘钥
			Hashtable ht = new Hashtable();
			ht.Add("appid", WeiXinPayConfig.Appid);
			ht.Add("device_info", WeiXinPayConfig.Device_info);
			ht.Add("mch_id", WeiXinPayConfig.Mch_id);
			// The operator id sent is the merchant id itself.
			ht.Add("op_user_id", WeiXinPayConfig.Mch_id);
			ht.Add("nonce_str", strNonce);
			ht.Add("out_refund_no", outRefundNo);
			ht.Add("out_trade_no", outTradeNo);
			ht.Add("total_fee", totalFee);
			ht.Add("refund_fee", refundFee);
			// The signature covers every entry added above, so any parameter added later must be
			// put into ht before this line. ht must not already contain a "sign" key.
			var sing = GetSing(strKey, ht);
			var xmlResult = GetXml(sing, ht) ;
			// The certificate is read from this local file, and the merchant id on the next line
			// serves as its password.
			string SecurityUrl = "D:\\cert\\apiclient_cert.p12";//切换到网站服务器上证书所在本地文件路径
			string strPassword = WeiXinPayConfig.Mch_id;
			byte[] requestData = System.Text.Encoding.UTF8.GetBytes(xmlResult);
			// MachineKeySet puts the certificate's private key in the machine key store rather
			// than the user profile, so the call works under a service account with no loaded
			// profile.
			X509Certificate2 cert = new X509Certificate2(SecurityUrl, strPassword, X509KeyStorageFlags.MachineKeySet);
			// The endpoint is whatever the RET_SERVICE column held for this organisation.
			HttpWebRequest myReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(WeiXinPayConfig.CreateRefundService);
			CookieContainer cookieContainer = new CookieContainer();
			myReq.CookieContainer = cookieContainer;
			myReq.AllowAutoRedirect = true;
			myReq.Method = "POST";
			myReq.ContentType = "text/xml";
			myReq.ClientCertificates.Add(cert);
			// ContentLength is the UTF-8 byte count, not the string length, so multi-byte
			// characters in values are counted correctly.
			myReq.ContentLength = requestData.Length;
			// The body must be fully written and the stream closed before GetResponse sends the
			// request.
			Stream stream_requestData = myReq.GetRequestStream();
			stream_requestData.Write(requestData, 0, requestData.Length);
			stream_requestData.Close();
			XmlDocument xmlDoc = new XmlDocument();
			// An HTTP error status makes GetResponse throw a WebException. It is not caught here,
			// so it leaves the method, and the lock is still released by the lock statement.
			using (HttpWebResponse WebResponse = (HttpWebResponse)myReq.GetResponse())
			using (Stream res_stream = WebResponse.GetResponseStream())
			using (StreamReader sr = new StreamReader(res_stream, Encoding.UTF8))
			{
				XmlTextReader Reader = new XmlTextReader(sr);
				Reader.Read();
				xmlDoc.Load(Reader);
				Reader.Close();
			}
			string strMsgTmp = string.Empty;
			// A reply without return_code leaves strMsgTmp empty, which sends control to the
			// failure branch below.
			XmlNode node = xmlDoc.SelectSingleNode("xml/return_code");
			if (node != null)
			{
				// ToUpper lets a lowercase "success" pass. result_code below is compared
				// case-sensitively.
				strMsgTmp = node.InnerText.ToUpper();
			}
			if (strMsgTmp.Equals("SUCCESS"))
			{
				string resultCode = xmlDoc.SelectSingleNode("xml/result_code").InnerText;
				if (resultCode == "SUCCESS")
				{
					htResult.Add("RESULT_CODE", resultCode);
					htResult.Add("TRANSACTION_ID", xmlDoc.SelectSingleNode("xml/transaction_id").InnerText);//微信支付单号
					// ACCT_ID comes from the loaded account configuration, not from the reply.
					htResult.Add("ACCT_ID", WeiXinPayConfig.AcctId);//账户编号
				}
				else
				{
					htResult.Add("RESULT_CODE", resultCode);
					// ERR_CODE_DES is added only when err_code exists and is non-empty.
					node = xmlDoc.SelectSingleNode("xml/err_code");
					if (node != null)
					{
						var errorCode = node.InnerText;
						if (!string.IsNullOrEmpty(errorCode))
						{
							htResult.Add("ERR_CODE", errorCode);
							node = xmlDoc.SelectSingleNode("xml/err_code_des");
							if (node != null)
							{
								htResult.Add("ERR_CODE_DES", node.InnerText);//错误代码描述
							}
						}
					}
				}
			}
			else
			{
				// Here the call itself failed, so return_msg, when non-empty, is the only reason
				// given.
				node = xmlDoc.SelectSingleNode("xml/return_msg");
				if (node != null)
				{
					var msg = node.InnerText;
					if (!string.IsNullOrEmpty(msg))
					{
						htResult.Add("ERR_CODE_DES", msg);//返回信息，如非空，为错误原因
					}
				}
				htResult.Add("RESULT_CODE", "FAIL");
			}
			#endregion
			}

			// Hashtable enumeration order is not defined, so callers must look rows up by FieldKey
			// rather than by position.
			return HashTableToDataTable(htResult);
		}
		/// <summary>
		/// hashtable转datatable
		/// </summary>
		/// <param name="ht"></param>
		/// <returns></returns>
		public static DataTable HashTableToDataTable(Hashtable ht)
		{
			// Each key and value is cast to string. A non-string entry throws
			// InvalidCastException, which the catch passes on.
			try
			{
				DataTable dt = new DataTable("Hastable");
				DataColumn dc1 = dt.Columns.Add("FieldKey", typeof(string));
				DataColumn dc2 = dt.Columns.Add("FieldValue", typeof(string));
				foreach (DictionaryEntry de in ht)
				{
					DataRow dr = dt.NewRow();
					// The key is unique in the source Hashtable, so each FieldKey appears in one
					// row only.
					dr["FieldKey"] = (string)de.Key;
					dr["FieldValue"] = (string)de.Value;
					dt.Rows.Add(dr);
				}
				return dt;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// datatable转hashtable
		/// </summary>
		/// <param name="dt"></param>
		/// <returns></returns>
		public static Hashtable GetHashTable(DataTable dt)
		{
			// Reverses HashTableToDataTable for a table with FieldKey and FieldValue columns.
			try
			{
				Hashtable ht = new Hashtable();
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					// A repeated FieldKey makes Hashtable.Add throw. That error, a missing column
					// or a null table all end in the catch, so the method returns null instead of
					// throwing.
					ht.Add(dt.Rows[i]["FieldKey"].ToString(), dt.Rows[i]["FieldValue"].ToString());
				}
				return ht;
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 验证微信配置是否正确
		/// </summary>
		/// <param name="OrgId">OrgId</param>
		/// <returns></returns>
		private static bool WeixinConfig(string OrgId)
		{
			// The SQL text is upper-cased before OrgId is formatted in, so the id keeps its case.
			// Single quotes in it are doubled to stay inside the literal, and a null OrgId formats
			// as an empty string.
			DataSet dsTmp = TWays.Core.DBAccess.DataAdapter.Query(String.Format(SqlText.selectGeneralGmPayAccountWeixinpay.ToUpper(), OrgId == null ? OrgId : OrgId.Replace("'", "''")));
			if (dsTmp.Tables[0].Rows.Count > 0)
			{
				// Only the first matching row is used when several match.
				DataRow dr = dsTmp.Tables[0].Rows[0];
				// The columns map onto the shared static config: PARTNER becomes Mch_id,
				// SELLER_EMAIL becomes Appid, and RET_SERVICE becomes the refund endpoint. The
				// values stay in place for the process until the next call replaces them.
				WeiXinPayConfig.Mch_id = TWays.Utils.ToString(dr["PARTNER"]);
				WeiXinPayConfig.Appid = TWays.Utils.ToString(dr["SELLER_EMAIL"]);
				WeiXinPayConfig.Subject = TWays.Utils.ToString(dr["SUBJECT"]);
				WeiXinPayConfig.CreatePayService = TWays.Utils.ToString(dr["CRT_SERVICE"]);
				WeiXinPayConfig.QueryPayService = TWays.Utils.ToString(dr["QRY_SERVICE"]);
				WeiXinPayConfig.CreateRefundService = TWays.Utils.ToString(dr["RET_SERVICE"]);
				WeiXinPayConfig.Key = TWays.Utils.ToString(dr["AUTH_KEY"]);
				WeiXinPayConfig.AcctId = TWays.Utils.ToString(dr["ACCT_ID"]);
				return true;
			}
			return false;
		}


		/// <summary>
		/// 证书验证
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="certificate"></param>
		/// <param name="chain"></param>
		/// <param name="errors"></param>
		/// <returns></returns>
		private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			if (errors == SslPolicyErrors.None)
			{ return true; }
			else { return false; }//注意：此处为False
		}
		/// <summary>
		/// 获取包括签名的 xml文档
		/// </summary>
		/// <param name="sign">签名</param>
		/// <param name="ht">hashtable</param>
		/// <returns></returns>
		public static string GetXml(string sign, Hashtable ht)
		{
			// Produces <xml><k1>v1</k1>...<sign>S</sign></xml>, with keys in the same sorted order
			// the signature used. Values are concatenated as they are, so they must not contain
			// XML markup characters.
			string XmlStr = GetXmlByOrder(ht); //取得xml文档格式（升序排列）
			XmlStr += "<sign>" + sign + "</sign>";
			XmlStr = "<xml>" + XmlStr + "</xml>";//拼接节点
			return XmlStr;
		}
		/// <summary>
		/// 获取 当前参数的 md5加密
		/// </summary>
		/// <param name="sKey">支付商城的key</param>
		/// <param name="ht">hashtable</param>
		/// <returns></returns>
		public static string GetSing(string sKey, Hashtable ht)
		{
			// Example: ht {total_fee=100, appid=A} with key K gives "appid=A&total_fee=100&key=K",
			// and its MD5 digest in uppercase hex is the signature.
			string str = GetParmByOrder(ht); ; //取得参数格式（升序排列）
			str += "key=" + sKey;//拼接商户key
			str = Md5(str);//MD5算法（大写）
			return str;
		}
		/// <summary>
		/// MD5 算法
		/// </summary>
		/// <param name="strOrg">原始字符串</param>
		/// <returns>MD5结果</returns>
		public static string Md5(string strOrg)
		{
			// HashPasswordForStoringInConfigFile returns a hex digest. ToUpper guarantees
			// uppercase whatever case that digest has.
			return FormsAuthentication.HashPasswordForStoringInConfigFile(strOrg, "MD5").ToUpper();
		}
		/// <summary>
		/// 取得hash中的参数列表(拼接)
		/// </summary>
		/// <param name="ht">hashtable</param>
		/// <returns>参数列表</returns>
		public static string GetParmByOrder(Hashtable ht)
		{
			string str = String.Empty;
			// The keys are copied into an ArrayList so they can be sorted with the default
			// comparer without touching the Hashtable.
			ArrayList strArray = new ArrayList(ht.Keys);
			strArray.Sort();//字段排序

			foreach (string key in strArray)
			{
				// Every pair, even one with an empty value, ends with "&". The trailing "&" lets
				// GetSing append "key=" directly.
				str += key + "=" + ht[key] + "&";//拼接
			}
			return str;

		}
		/// <summary>
		/// 取得hash中参数排序的xml格式
		/// </summary>
		/// <param name="ht">hashtable</param>
		/// <returns>xml</returns>
		public static string GetXmlByOrder(Hashtable ht)
		{
			string str = String.Empty;
			ArrayList strArray = new ArrayList(ht.Keys);
			strArray.Sort();//字段排序

			foreach (string key in strArray)
			{
				// Each value becomes a child element named after its key, so keys must be valid
				// XML element names.
				str += "<" + key + ">" + ht[key] + "</" + key + ">";//拼接
			}
			return str;

		}

#region 销售管理
		/// <summary>
		/// 保存存包
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns>单据号</returns>
		public static string SaveDepositIn(List<object> lsData)
		{
			// Uses the configured default database type and connection.
			return SaveDepositIn(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 保存存包
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns>单据号</returns>
		public static string SaveDepositIn(List<object> lsData, string DbType, string DbConn)
		{
			// lsData[0] is the master table, whose rows take pay flow ids. lsData[1] is the detail
			// table, whose rows take deposit flow ids. The returned sheet code is the one written
			// into every non-deleted row of both tables.
			string sheetCode = string.Empty;
			string userId = string.Empty;
			string currentDate = string.Empty;
			string strPosId = string.Empty;

			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				DataTable dtMaster = (DataTable)lsData[0];
				DataTable dtDetail = (DataTable)lsData[1];

				Sequence s = new Sequence();
				
				// One DB2 system date is read once and written to every row, so all rows of the
				// sheet carry the same timestamp.
				SysDate sysDate = new SysDate(Db.DB2);
				currentDate = sysDate.Value;

				// POS_ID and CREATE_BY for the sheet code come from the last master row. An empty
				// master table makes this index -1 and throws.
				DataRow drEncrypt = dtMaster.Rows[dtMaster.Rows.Count - 1];
				strPosId = drEncrypt["POS_ID"].ToString();
				userId = drEncrypt["CREATE_BY"].ToString();
				sheetCode = DBAccess.BusiUtils.GetPosSheetCode(strPosId, userId);				

				for (int i = 0; i < dtMaster.Rows.Count; i++)
				{
					DataRow dr = dtMaster.Rows[i];
					// Fields of a deleted row cannot be read or written, so such rows are skipped
					// here and only the table is handed to Entity.
					if (dr.RowState == DataRowState.Deleted) { continue; }
					// Rows that already carry a FLOW_ID keep it, so resending a row does not give
					// it a new id.
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_PAY_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_DATE"] = currentDate;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_DATE"] = currentDate;
				}


				for (int i = 0; i < dtDetail.Rows.Count; i++)
				{
					DataRow dr = dtDetail.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_DEPOSIT_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_DATE"] = currentDate;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_DATE"] = currentDate;
				}
				// Sheet codes and sequence values are fetched before the connection opens. The
				// saves then run between Open(true) and Complete, and an exception before Complete
				// leaves Complete uncalled when dba is disposed.
				dba.Open(true);

				Entity eMaster = new Entity(dtMaster);
				eMaster.Save(dba);

				Entity eDetail = new Entity(dtDetail);
				eDetail.Save(dba);
				dba.Complete();

				eMaster = null;
				eDetail = null;

				dtMaster = null;
				dtDetail = null;
			}
			return sheetCode;

		}
		/// <summary>
		/// 存包出库
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns>单据号</returns>
		public static string SaveDepositOut(List<object> lsData)
		{
			return SaveDepositOut(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}

		/// <summary>
		/// 存包出库
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">数据库类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns>单据号</returns>
		public static string SaveDepositOut(List<object> lsData, string DbType, string DbConn)
		{
			// Stamps the master and detail tables the same way SaveDepositIn does. It also takes
			// the payment table in lsData[2], whose rows get the sheet code in PAY_SHEET_CODE and
			// the current date, but keep whatever FLOW_ID they arrive with.
			string sheetCode = string.Empty;
			string userId = string.Empty;
			string currentDate = string.Empty;
			string strPosId = string.Empty;

			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				DataTable dtMaster = (DataTable)lsData[0];
				DataTable dtDetail = (DataTable)lsData[1];
				DataTable dtPayMaster = (DataTable)lsData[2];

				Sequence s = new Sequence();
				SysDate sysDate = new SysDate(Db.DB2);
				currentDate = sysDate.Value;

				DataRow drEncrypt = dtMaster.Rows[dtMaster.Rows.Count - 1];
				strPosId = drEncrypt["POS_ID"].ToString();
				userId = drEncrypt["CREATE_BY"].ToString();
				sheetCode = DBAccess.BusiUtils.GetPosSheetCode(strPosId, userId);

				for (int i = 0; i < dtMaster.Rows.Count; i++)
				{
					DataRow dr = dtMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_PAY_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_DATE"] = currentDate;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_DATE"] = currentDate;
				}


				for (int i = 0; i < dtDetail.Rows.Count; i++)
				{
					DataRow dr = dtDetail.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_DEPOSIT_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_DATE"] = currentDate;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_DATE"] = currentDate;
				}

				// Payment rows are stamped with PAY_DATE rather than CREATE_DATE and FLOW_DATE.
				for (int i = 0; i < dtPayMaster.Rows.Count; i++)
				{
					DataRow dr = dtPayMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					dr["PAY_SHEET_CODE"] = sheetCode;
					dr["PAY_DATE"] = currentDate;
					dr["UPDATE_DATE"] = currentDate;
				}
				dba.Open(true);

				Entity eMaster = new Entity(dtMaster);
				eMaster.Save(dba);

				Entity eDetail = new Entity(dtDetail);
				eDetail.Save(dba);

				Entity ePayMaster = new Entity(dtPayMaster);
				// The payment table is saved last, on the same connection and before Complete.
				ePayMaster.Save(dba);

				dba.Complete();

				eMaster = null;
				eDetail = null;
				ePayMaster = null;

				dtMaster = null;
				dtDetail = null;
				dtPayMaster = null;
			}
			return sheetCode;

		}
		/// <summary>
		/// 离线数据保存前检查是否已上传过了
		/// </summary>
		/// <param name="lsEntity">数据</param>
		/// <returns>是否需要保存(单据已上传,则返回FALSE)</returns>
		public static bool CheckBeforeSaveOffline(List<object> lsEntity, string DbType, string DbConn, ref string retMsg)
		{
			// lsEntity[1] is the payment table, and its last row supplies OFFLINE_CODE. When
			// BusiUtils reports that code as already uploaded, retMsg is set to "9" and false is
			// returned. Otherwise retMsg is left unchanged.
			DataTable dtPayMaster = (DataTable)lsEntity[1];
			DataRow dr = dtPayMaster.Rows[dtPayMaster.Rows.Count - 1];
			string offlineCode = dr["OFFLINE_CODE"].ToString();
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				if (BusiUtils.IsExistUploadOffline(offlineCode, dba))
				{
					retMsg = "9";
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// 保存POS离线数据
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns></returns>
		public static string SaveOfflinePosPay(List<object> lsData)
		{
			return SaveOfflinePosPay(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 保存POS离线数据
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string SaveOfflinePosPay(List<object> lsData, string DbType, string DbConn)
		{
			//返回处理结果
			//1：成功 -1：出错 9：离线数据已上传
			string returnResult = "1";
			// returnResult starts as "1" and is passed by ref to the check, which changes it only
			// in the duplicate case.
			string sheetCode = string.Empty;
			string userId = string.Empty;
			string currentDate = string.Empty;
			string strPosId = string.Empty;
			// The duplicate check uses its own connection, opened and disposed before the save
			// connection below.
			if (!CheckBeforeSaveOffline(lsData, DbType, DbConn, ref returnResult))
			{
				lsData = null;
				return "9";
			}
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				// lsData must hold four tables in this order: sale, payment, promotion and split.
				DataTable dtSaleMaster = (DataTable)lsData[0];
				DataTable dtPayMaster = (DataTable)lsData[1];
				DataTable dtPromMaster = (DataTable)lsData[2];
				DataTable dtSplit = (DataTable)lsData[3];

				Sequence s = new Sequence();
				SysDate sysDate = new SysDate(Db.DB2);
				currentDate = sysDate.Value;

				DataRow drPay = dtPayMaster.Rows[dtPayMaster.Rows.Count - 1];
				strPosId = drPay["POS_ID"].ToString();
				userId = drPay["CREATE_BY"].ToString();
				sheetCode = DBAccess.BusiUtils.GetPosSheetCode(strPosId, userId);

				// The encrypt code is derived from the new sheet code. It is written only into
				// sale and payment rows whose ENCRYPT_CODE is empty, so codes already carried by
				// offline rows are kept.
				string encryptCode = DBAccess.BusiUtils.GetPosEncryptCode(sheetCode);
				int iSeq = 0;
				#region
				for (int i = 0; i < dtSaleMaster.Rows.Count; i++)
				{
					DataRow dr = dtSaleMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_OFFLINE_SALE_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					string enCode = TWays.Utils.ToString(dr["ENCRYPT_CODE"]);
					if (string.IsNullOrEmpty(enCode))
					{
						dr["ENCRYPT_CODE"] = encryptCode;
					}
					// Offline rows get only FLOW_DATE from the server. Their create and update
					// fields stay as the device sent them.
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				#region
				// ORDER_ID numbers the non-deleted payment rows 1, 2, ... in table order. For rows
				// [A, deleted, B], A gets 1 and B gets 2.
				iSeq = 0;
				for (int i = 0; i < dtPayMaster.Rows.Count; i++)
				{
					DataRow dr = dtPayMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_OFFLINE_PAY_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					string enCode = TWays.Utils.ToString(dr["ENCRYPT_CODE"]);
					if (string.IsNullOrEmpty(enCode))
					{
						dr["ENCRYPT_CODE"] = encryptCode;
					}
					dr["FLOW_DATE"] = currentDate;
					iSeq++;
					dtPayMaster.Rows[i]["ORDER_ID"] = iSeq;
				}
				#endregion

				#region
				// Promotion and split rows get the sheet code and FLOW_DATE but no encrypt code.
				for (int i = 0; i < dtPromMaster.Rows.Count; i++)
				{
					DataRow dr = dtPromMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_OFFLINE_PROM_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				#region
				for (int i = 0; i < dtSplit.Rows.Count; i++)
				{
					DataRow dr = dtSplit.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_OFFLINE_SPLIT_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;  
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				dba.Open(true);

				Entity eSaleMaster = new Entity(dtSaleMaster);
				eSaleMaster.Save(dba);

				Entity ePayMaster = new Entity(dtPayMaster);
				ePayMaster.Save(dba);

				Entity ePromMaster = new Entity(dtPromMaster);
				ePromMaster.Save(dba);

				Entity eSplitMaster = new Entity(dtSplit);
				eSplitMaster.Save(dba);

				// Runs after all four entity saves on the same connection, before Complete, so its
				// writes belong to the same Open/Complete span.
				BusiUtils.DOSaveOfflinePosPay(dtPayMaster, dba);

				dba.Complete();

				eSaleMaster = null;
				ePayMaster = null;
				ePromMaster = null;
				eSplitMaster = null;

				dtSaleMaster = null;
				dtPayMaster = null;
				dtPromMaster = null;
				dtSplit = null;
			}
			lsData = null;
			// Reaching this point always returns "1", because the duplicate case already returned
			// "9".
			return returnResult;
		}

		/// <summary>
		/// 保存POS交易数据
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns></returns>
		public static string SavePosPay(List<object> lsData)
		{
			return SavePosPay(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 保存POS交易数据
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string SavePosPay(List<object> lsData, string DbType, string DbConn)
		{
			// Uses the same four-table layout as SaveOfflinePosPay. Unlike it, the method
			// overwrites ENCRYPT_CODE and the create, update and flow user and date fields on
			// every non-deleted row.
			string sheetCode = string.Empty;
			string userId = string.Empty;
			string currentDate = string.Empty;
			string createDate = string.Empty;
			string strPosId = string.Empty;
			string encryptCode = string.Empty;
			string saleDate = string.Empty;
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				DataTable dtSaleMaster = (DataTable)lsData[0];
				DataTable dtPayMaster = (DataTable)lsData[1];
				DataTable dtPromMaster = (DataTable)lsData[2];
				DataTable dtSplit = (DataTable)lsData[3];

				Sequence s = new Sequence();
				
				SysDate sysDate = new SysDate(Db.DB2);
				currentDate = sysDate.Value;
				// CREATE_DATE defaults to the server time. UPDATE_DATE and FLOW_DATE always use
				// the server time.
				createDate = currentDate;

				DataRow drPay = dtPayMaster.Rows[dtPayMaster.Rows.Count - 1];
				strPosId = drPay["POS_ID"].ToString();
				userId = drPay["CREATE_BY"].ToString();

				// SALE_DATE is read from the last payment row. When set, CREATE_DATE takes the day
				// from SALE_DATE and the time from the server clock: a sale day D with server time
				// 14:05:09 gives "D 14:05:09". A SALE_DATE that Convert.ToDateTime cannot parse
				// throws FormatException.
				saleDate = TWays.Utils.ToString(drPay["SALE_DATE"]);
				if (!string.IsNullOrEmpty(saleDate))
				{
					createDate = Convert.ToDateTime(saleDate).ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(currentDate).ToString("HH:mm:ss");
				}

				sheetCode = DBAccess.BusiUtils.GetPosSheetCode(strPosId, userId);

				encryptCode = DBAccess.BusiUtils.GetPosEncryptCode(sheetCode);
				int iSeq = 0;
				#region 设置表头字段的值
				for (int i = 0; i < dtSaleMaster.Rows.Count; i++)
				{
					DataRow dr = dtSaleMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_SALE_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["ENCRYPT_CODE"] = encryptCode;
					dr["CREATE_BY"] = userId;
					dr["CREATE_DATE"] = createDate;
					dr["UPDATE_BY"] = userId;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_BY"] = userId;
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				#region 设置表身2的交易相关字段
				// Numbers the non-deleted payment rows 1, 2, ... exactly as the offline save does.
				iSeq = 0;
				for (int i = 0; i < dtPayMaster.Rows.Count; i++)
				{
					DataRow dr = dtPayMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_PAY_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["ENCRYPT_CODE"] = encryptCode;
					dr["CREATE_BY"] = userId;
					dr["CREATE_DATE"] = createDate;
					dr["UPDATE_BY"] = userId;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_BY"] = userId;
					dr["FLOW_DATE"] = currentDate;
					iSeq++;
					dtPayMaster.Rows[i]["ORDER_ID"] = iSeq;
				}
				#endregion

				#region 设置表身3的赠送相关字段
				for (int i = 0; i < dtPromMaster.Rows.Count; i++)
				{
					DataRow dr = dtPromMaster.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_PROM_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_BY"] = userId;
					dr["CREATE_DATE"] = createDate;
					dr["UPDATE_BY"] = userId;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_BY"] = userId;
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				#region 设置表身4的品类拆分相关字段
				for (int i = 0; i < dtSplit.Rows.Count; i++)
				{
					DataRow dr = dtSplit.Rows[i];
					if (dr.RowState == DataRowState.Deleted) { continue; }
					if (dr["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["FLOW_ID"])))
					{
						dr["FLOW_ID"] = s["S_LT_POS_SPLIT_FLOW"].NextValue;
					}
					dr["SHEET_CODE"] = sheetCode;
					dr["CREATE_BY"] = userId;
					dr["CREATE_DATE"] = createDate;
					dr["UPDATE_BY"] = userId;
					dr["UPDATE_DATE"] = currentDate;
					dr["FLOW_BY"] = userId;
					dr["FLOW_DATE"] = currentDate;
				}
				#endregion

				dba.Open(true);

				Entity eSaleMaster = new Entity(dtSaleMaster);
				eSaleMaster.Save(dba);

				Entity ePayMaster = new Entity(dtPayMaster);
				ePayMaster.Save(dba);

				Entity ePromMaster = new Entity(dtPromMaster);
				ePromMaster.Save(dba);

				Entity eSplitMaster = new Entity(dtSplit);
				eSplitMaster.Save(dba);

				// 保存赠送票券信息表
				BusiUtils.DOSavePosGift(dtPromMaster, dba);
				// 保存卡操作信息表
				BusiUtils.DOSavePosPay(dtPayMaster, dba);
				// The gift and card helpers above run after the entity saves and before Complete.
				dba.Complete();

				eSaleMaster = null;
				ePayMaster = null;
				ePromMaster = null;
				eSplitMaster = null;

				dtSaleMaster = null;
				dtPayMaster = null;
				dtPromMaster = null;
				dtSplit = null;

			}
			lsData = null;
			// Returns the sheet code and encrypt code joined by "|".
			sheetCode = sheetCode + "|" + encryptCode;
			return sheetCode;

		}
		/// <summary>
		/// 审核保存等待出库单
		/// </summary>
		/// <param name="lsData">参数(目前为单据头信息)</param>
		/// <returns></returns>
		public static string AuditOD(List<object> lsData)
		{
			return AuditOD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 审核保存等待出库单
		/// </summary>
		/// <param name="lsData">参数(目前为单据头信息)</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string AuditOD(List<object> lsData, string DbType, string DbConn)
		{
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				// Only the first row of lsData[0] is read and changed. The audit user and date are
				// copied from that row's update fields rather than taken from the server clock.
				DataTable dtMaster = (DataTable)lsData[0];
				DataRow dr = dtMaster.Rows[0];
				dr["OPER_STATUS"] = "2";
				dr["AUDIT_BY"] = dr["UPDATE_BY"];
				dr["AUDIT_DATE"] = dr["UPDATE_DATE"];
				Entity eMaster = new Entity(dtMaster);

				dba.Open(true);
				eMaster.Save(dba);
				// The two status arguments mirror the change made here: SaveOD leaves OPER_STATUS
				// at "0", and this method sets "2".
				dba.Execute(SqlText.insertLtDepositOrgStatusLog.ToUpper(), new object[] { dr["MASTER_ID"], "0", "2", dr["UPDATE_BY"], dr["UPDATE_BY"] });

				// Runs after the master save and the log insert, before Complete.
				BusiUtils.DOODAudit(dtMaster, dba);

				dba.Complete();

				eMaster = null;
				dtMaster = null;
			}
			lsData = null;
			return "1";
		}
		/// <summary>
		/// 保存等待出库单
		/// </summary>
		/// <param name="lsData">参数</param>
		/// <returns></returns>
		public static string SaveOD(List<object> lsData)
		{
			return SaveOD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 保存等待出库单
		/// </summary>
		/// <param name="lsData">参数</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string SaveOD(List<object> lsData, string DbType, string DbConn)
		{
			string sheetCode = string.Empty;
			string sheetType = string.Empty;
			string userId = string.Empty;
			string currentDate = string.Empty;
			string masterId = string.Empty;
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				// dtDetail stays an empty table when lsData holds only the master. The detail loop
				// and the detail save then do nothing.
				DataTable dtMaster = new DataTable();
				DataTable dtDetail = new DataTable();

				dtMaster = (DataTable)lsData[0];
				if (lsData.Count > 1)
				{
					dtDetail = (DataTable)lsData[1];
				}
				DataRow dr = dtMaster.Rows[0];
				dr["OPER_STATUS"] = "0";
				// The sheet type is fixed, and the sheet-code lookup below uses it.
				dr["SHEET_TYPE"] = "10061076";
				// Detail rows take their user and timestamp from the master's UPDATE_BY and
				// UPDATE_DATE, not from the server clock.
				userId = dr["UPDATE_BY"].ToString();
				currentDate = dr["UPDATE_DATE"].ToString();
				#region 主表ID
				// A new sheet gets its MASTER_ID from the sequence. An existing one keeps its id.
				if (dr["MASTER_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(dr["MASTER_ID"])))
				{
					Sequence s = new Sequence("S_LT_DEPOSIT_ORG_MASTER");
					dr["MASTER_ID"] = s.NextValue;
				}

				#region 售货单号
				// The sheet code is generated only when empty. Otherwise the existing code is
				// reused and returned.
				if (dr["SHEET_CODE"] == null || string.IsNullOrEmpty(dr["SHEET_CODE"].ToString()))
				{
					sheetType = dr["SHEET_TYPE"].ToString();
					sheetCode = DBAccess.BusiUtils.GetSheetCode(sheetType, userId);
					dr["SHEET_CODE"] = sheetCode;
				}
				else
				{
					sheetCode = dr["SHEET_CODE"].ToString();
				}
				#endregion
				#endregion
				dba.Open(true);

				Entity eMaster = new Entity(dtMaster);
				eMaster.Save(dba);

				// MASTER_ID is read after the master save and written into every added detail row.
				masterId = dr["MASTER_ID"].ToString();
				#region 从表ID
				int iRow = 0;
				for (int i = 0; i < dtDetail.Rows.Count; i++)
				{
					DataRow drTemp = dtDetail.Rows[i];
					if (drTemp.RowState == DataRowState.Deleted) { continue; }
					// Added rows get MASTER_ID and all create and update fields. Writing to an
					// Added row keeps it Added, so the Modified branch below does not run for it.
					if (drTemp.RowState == DataRowState.Added)
					{
						drTemp["MASTER_ID"] = masterId;
						drTemp["CREATE_BY"] = userId;
						drTemp["CREATE_DATE"] = currentDate;
						drTemp["UPDATE_BY"] = userId;
						drTemp["UPDATE_DATE"] = currentDate;
					}
					if (drTemp.RowState == DataRowState.Modified)
					{
						drTemp["UPDATE_BY"] = userId;
						drTemp["UPDATE_DATE"] = currentDate;
					}
					// Each missing detail FLOW_ID builds a new Sequence object and takes its next
					// value.
					if (drTemp["FLOW_ID"] == null || string.IsNullOrEmpty(TWays.Utils.ToString(drTemp["FLOW_ID"])))
					{
						Sequence sf = new Sequence("S_LT_DEPOSIT_ORG_DETAIL");
						drTemp["FLOW_ID"] = sf.NextValue;
					}

					// ORDER_ID is renumbered 1, 2, ... over the non-deleted detail rows on every
					// save, so gaps left by deletions close up.
					iRow++;
					drTemp["ORDER_ID"] = iRow;
				}
				// Rows.Count includes deleted rows, so a table that holds only deletions is still
				// saved.
				if (dtDetail.Rows.Count > 0)
				{
					Entity genDetail = new Entity(dtDetail);
					genDetail.Save(dba);
					genDetail = null;
				}
				#endregion

				// Both status arguments are "0", matching the OPER_STATUS this method sets on the
				// master.
				dba.Execute(SqlText.insertLtDepositOrgStatusLog.ToUpper(), new object[] { masterId, "0", "0", userId, userId });
				dba.Complete();

				eMaster = null;
				dtMaster = null;
				dtDetail = null;
			}
			lsData = null;
			return sheetCode;
		}
		/// <summary>
		/// 删除等待出库信息
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns></returns>
		public static string DeleteOD(List<object> lsData)
		{
			return DeleteOD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 删除等待出库信息
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string DeleteOD(List<object> lsData, string DbType, string DbConn)
		{
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				DataTable dtMaster = (DataTable)lsData[0];
				DataRow dr = dtMaster.Rows[0];
				// The sheet is kept and marked with status "1". Here the log arguments run from
				// "0" to "1".
				dr["OPER_STATUS"] = "1";
				Entity eMaster = new Entity(dtMaster);
				dba.Open(true);
				eMaster.Save(dba);
				dba.Execute(SqlText.insertLtDepositOrgStatusLog.ToUpper(), new object[] { dr["MASTER_ID"], "0", "1", dr["UPDATE_BY"], dr["UPDATE_BY"] });

				dba.Complete();

				eMaster = null;
				dtMaster = null;
			}
			lsData = null;
			return "1";
		}
		/// <summary>
		/// 等待出库单回退
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <returns></returns>
		public static string ReturnOD(List<object> lsData)
		{
			return ReturnOD(lsData, Config._DefaultDbType, Config._DefaultDbConn);
		}
		/// <summary>
		/// 等待出库单回退
		/// </summary>
		/// <param name="lsData">List数据</param>
		/// <param name="DbType">DB类型</param>
		/// <param name="DbConn">数据库连接</param>
		/// <returns></returns>
		public static string ReturnOD(List<object> lsData, string DbType, string DbConn)
		{
			using (IDataAccess dba = DbFactory.GetDbAccess(DbType, DbConn))
			{
				DataTable dtMaster = (DataTable)lsData[0];
				DataRow dr = dtMaster.Rows[0];
				// Puts the sheet back to status "0" and clears the audit fields that AuditOD
				// filled.
				dr["OPER_STATUS"] = "0";
				dr["AUDIT_BY"] = DBNull.Value;
				dr["AUDIT_DATE"] = DBNull.Value;
				Entity eMaster = new Entity(dtMaster);
				dba.Open(true);
				eMaster.Save(dba);
				// Uses a separate log statement. Its status arguments run from "2" back to "0",
				// the reverse of AuditOD.
				dba.Execute(SqlText.insertLtDepositOrgStatusLogReturn.ToUpper(), new object[] { dr["MASTER_ID"], "2", "0", dr["UPDATE_BY"], dr["UPDATE_BY"] });
				// Runs after the master save and the log insert, before Complete.
				BusiUtils.DOODRetrun(dtMaster, dba);
				dba.Complete();

				eMaster = null;
				dtMaster = null;
			}
			lsData = null;
			return "1";
		}

#endregion
	}
}
