namespace Soldafen.Service
{
    using Soldafen.Service.DBAccess.Common;
    using Soldafen.Service.DBAccess.Delivery;
    using Soldafen.Service.DBAccess.EcSale;
    using Soldafen.Service.DBAccess.OnlineOrder;
    using Soldafen.Service.DBAccess.Payment;
    using Soldafen.Service.DBAccess.Pos;
    using Soldafen.Service.DBAccess.Price;
    using Soldafen.Service.DBAccess.Promo;
    using Soldafen.Service.DBAccess.Purchase;
    using Soldafen.Service.DBAccess.Storage;
    using Soldafen.Service.DBAccess.Sys;
    using Soldafen.Service.DBAccess.Vip;
    using Soldafen.Service.DBAccess.WholeSale;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Web;
    using System.Web.Configuration;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml;
    using TWays.Core;
    using TWays.Data;

    /// <summary>
    /// WebService 的摘要说明
    /// </summary>
    public class WebService
    {
        /// <summary>
        /// Target of every SoapHeader attribute in this class. ASMX binds the header to the field
        /// by this name, so renaming the field means changing each attribute string. Methods marked
        /// InOut can also send the header back in the response.
        /// </summary>
        public MsgSoap msgSoap = new MsgSoap();

        /// <summary>
        /// Fallback database type, read from appSettings when the instance is constructed.
        /// ConfigDbConn substitutes it whenever a request passes a null or empty DbType.
        /// </summary>
        private string _DefaultDbType = WebConfigurationManager.AppSettings["DbType"];
        /// <summary>
        /// Fallback connection string. The setting holds the encrypted form and is decrypted here
        /// at construction, so GetEncryptConnectionString returns the raw setting and never this
        /// decrypted value.
        /// </summary>
        private string _DefaultDbConn = TWays.Utils.AESDecrypt(WebConfigurationManager.AppSettings["ConnectionString"]);
        /// <summary>
        /// Per-call target database. ConfigDbConn writes this field and _DbConn, and the
        /// DbFactory.GetDbAccess call that follows reads them, so ConfigDbConn must run first in
        /// every data-access method.
        /// </summary>
        private string _DbType = string.Empty;
        private string _DbConn = string.Empty;

        #region Test

        /// <summary>
        /// Returns a constant without touching the database or any header, so a reply shows only
        /// that the service is running.
        /// </summary>
        [WebMethod(Description = "Hello World")]
        public string HelloWorld()
        {
            return "Hello World";
        }
        #endregion Test

        #region Common

        /// <summary>
        /// 判断网络是否连接
        /// </summary>
        /// <returns>返回1代表连接</returns>
        [WebMethod(Description = "网络是否连接")]
        public string NetIsConnection()
        {
            // Constant "1" with no database access. A reply proves that the service answered, not
            // that the configured database is reachable.
            return "1";
        }

        /// <summary>
        /// 返回加密的连接字符串
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "数据源连接字符串")]
        public string GetEncryptConnectionString()
        {
            // Returns the appSettings value exactly as stored, still encrypted. The decrypted copy
            // kept in _DefaultDbConn is not what this method sends.
            return WebConfigurationManager.AppSettings["ConnectionString"];
        }

        /// <summary>
        /// 执行一条查询SQL，将结果填入类型化数据集(测试)
        /// </summary>
        /// <param name="SqlText"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL，将结果填入类型化数据集(测试)")]
        public DataSet TestQuery(string SqlText)
        {
            // Passes the two default fields explicitly, so this test method always queries the
            // configured database and takes no client choice of target.
            ConfigDbConn(this._DefaultDbType, this._DefaultDbConn);
            try
            {
                // GetDbAccess builds the provider for the type and connection fixed above. The
                // using block disposes it on every exit, including when an exception leaves for
                // the catch below.
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(_DbType, _DbConn))
                {
                    // Opened without the true flag that the write methods pass when they begin a
                    // transaction.
                    dataAccess.Open();

                    DataSet dsResult = new DataSet();
                    try
                    {
                        // Query receives an empty table name and null parameters, so SqlText must
                        // carry any values literally.
                        return dataAccess.Query(dsResult, "", SqlText, null);
                    }
                    finally
                    {
                        for (int i = 0; i < dsResult.Tables.Count; i++)
                        {
                            dsResult.Tables[i].Dispose();
                        }
                        dsResult.Tables.Clear();
                        dsResult.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, from provider creation through the query, becomes a SoapException
                // with the Server fault code. Only ex.Message survives, placed between the {*[ and
                // ]*} markers; the original exception type and stack trace are dropped.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="InputString"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        [WebMethod(Description = "加密字符串")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.In)]
        public string EncryptString(string InputString, string Key)
        {
            // Encrypts only when Key equals the fixed literal compared here. Any other key returns
            // a plain error message in place of ciphertext, without throwing, so the caller must
            // check the returned text itself.
            if (Key == "YOUR_SECRET_KEY")
                return TWays.Utils.AESEncrypt(InputString);
            else
                return "Key不正确。";
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="InputString"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        [WebMethod(Description = "解密字符串")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.In)]
        public string DecryptString(string InputString, string Key)
        {
            // Mirrors EncryptString: the same literal key check guards AESDecrypt, and a wrong key
            // produces the same message string instead of an exception.
            if (Key == "YOUR_SECRET_KEY")
                return TWays.Utils.AESDecrypt(InputString);
            else
                return "Key不正确。";
        }
        #endregion Common

        #region DbAccess
        /// <summary>
        /// Copies the per-call database type and connection into the instance fields, then falls
        /// back to the configured default separately for each field. Example: DbType "" with DbConn
        /// "X" keeps "X" but takes _DefaultDbType; null for both gives the full default pair.
        /// </summary>
        private void ConfigDbConn(string DbType, string DbConn)
        {
            this._DbType = DbType;
            this._DbConn = DbConn;

            // IsNullOrEmpty treats null and "" alike. A whitespace-only value is kept as given and
            // reaches DbFactory unchanged.
            if (string.IsNullOrEmpty(this._DbType))
            {
                this._DbType = this._DefaultDbType;
            }

            // Checked independently of the type, so a caller may override only the connection and
            // keep the default provider type, or the reverse.
            if (string.IsNullOrEmpty(this._DbConn))
            {
                this._DbConn = this._DefaultDbConn;
            }
        }

        /// <summary>
        /// 执行查询SQL，仅返回第一行第一列值
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行查询SQL，仅返回第一行第一列值")]
        public string QueryScalar(string SqlText, object[] Params, string DbType, string DbConn)
        {
            // DbType and DbConn may both be null or empty to use the configured database; a value
            // given for either one overrides its default.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // QueryScalar returns a string, so the first cell of the first row arrives
                    // already converted by the data layer. No DataSet is built for this call.
                    return dataAccess.QueryScalar(SqlText, Params);
                }
            }
            catch (Exception ex)
            {
                // Same wrapping as the other data-access methods: the client sees only the message
                // text between the markers, with fault code Server.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询SQL,返回DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回DataSet")]
        public DataSet Query(string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Must precede GetDbAccess, which reads the fields this call sets.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // A new DataSet for each call. Query adds its result under TableName, and ASMX
                    // serializes the set into the SOAP response.
                    DataSet dsResult = new DataSet();
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    // Returned from inside the using block. The provider is disposed after the
                    // value is taken, and the filled DataSet is disconnected from the connection.
                    return dsResult;
                }
            }
            catch (Exception ex)
            {
                // A bad TableName, bad SQL or a connection failure all end here as the same kind
                // of Server fault.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询SQL,返回压缩的DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回压缩的DataSet")]
        public byte[] QueryCompress(string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Database selection works as in Query; null or empty arguments fall back to the
            // configured defaults.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    DataSet dsResult = new DataSet();
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    // CompressionDataSet turns the filled set into bytes. The client must decode
                    // them with the matching TWays.Utils routine, not with the Droid helpers,
                    // which use a different encoding.
                    return TWays.Utils.CompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回DataSet")]
        public DataSet QueryMore(string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // The overload used below takes parallel arrays, so the caller keeps SqlText and
            // Params aligned by index.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    DataSet dsResult = new DataSet();
                    // The array overload of Query receives both arrays unchanged and fills the
                    // single dsResult, so every statement's output lands in one returned set.
                    dataAccess.Query(dsResult, SqlText, Params);
                    return dsResult;
                }
            }
            catch (Exception ex)
            {
                // A failure in any one statement ends the whole call; no partial DataSet is
                // returned.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回压缩的DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回压缩的DataSet")]
        public byte[] QueryMoreCompress(string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // Same database resolution as QueryMore.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    DataSet dsResult = new DataSet();
                    dataAccess.Query(dsResult, SqlText, Params);
                    // Same multi-statement fill as QueryMore, then encoded with
                    // CompressionDataSet. The client reverses that with the TWays.Utils
                    // decompression for DataSets.
                    return TWays.Utils.CompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询SQL,返回DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回DataSet,结果存入类型化数据集")]
        public DataSet QueryDataSet(DataSet dsResult, string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // dsResult comes from the client, so a typed schema it carries is filled in place
            // instead of a new set being created.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Rows are added to the caller's own DataSet under TableName, and that same
                    // object is sent back, so tables the caller already defined keep their
                    // columns.
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    return dsResult;
                }
            }
            catch (Exception ex)
            {
                // The caller's partially filled set is not returned on failure; only the fault
                // travels back.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询SQL,返回压缩的DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回压缩的DataSet,结果存入类型化数据集")]
        public byte[] QueryDataSetCompress(DataSet dsResult, string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Database resolution as in QueryDataSet.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    // Fills the caller's set, then compresses the whole of it, including any
                    // tables the caller sent in already populated.
                    return TWays.Utils.CompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回DataSet,结果存入类型化数据集")]
        public DataSet QueryMoreDataSet(DataSet dsResult, string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // Same resolution step. The caller's dsResult must be able to receive every
            // statement's output.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The parallel-array Query fills the caller-supplied set, and that same object
                    // is returned.
                    dataAccess.Query(dsResult, SqlText, Params);
                    return dsResult;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回压缩的DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回压缩的DataSet,结果存入类型化数据集")]
        public byte[] QueryMoreDataSetCompress(DataSet dsResult, string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // Database resolution before the provider is built.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    dataAccess.Query(dsResult, SqlText, Params);
                    // The compressed form covers the whole caller-supplied set after all
                    // statements have run.
                    return TWays.Utils.CompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询Blob数据的SQL,返回byte[]
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询Blob数据的SQL,返回byte[]")]
        public byte[] QueryLob(string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Blob queries use the same database fallback as the other methods.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Returns the raw bytes from the data layer with no compression or
                    // serialization added.
                    return dataAccess.QueryLob(SqlText, Params);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询Blob数据的SQL,返回压缩的byte[]
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询Blob数据的SQL,返回压缩的byte[]")]
        public byte[] QueryLobCompress(string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Same fallback as QueryLob.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // ZipLib.Compress wraps the blob. The client reverses it with
                    // ZipLib.Decompress, the routine DeCompressBytes in this class also calls.
                    return TWays.ZipLib.Compress(dataAccess.QueryLob(SqlText, Params));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条非查询SQL,返回影响的行数")]
        public int Execute(string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Write operations resolve the database the same way as reads.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    //事务开始
                    dataAccess.Open(true);

                    // Runs between Open(true) and Complete. If Execute throws, Complete is skipped
                    // and control moves to the catch, while the using block still disposes the
                    // provider.
                    int retVal = dataAccess.Execute(SqlText, Params);

                    //事务提交
                    dataAccess.Complete();

                    // The affected-row count from the data layer, returned only after Complete has
                    // run.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // The client cannot tell from this fault whether the failure came before or after
                // Execute; only the message text distinguishes them.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行无参的多条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行无参的多条非查询SQL,返回影响的行数")]
        public int ExecuteMore(string[] SqlText, string DbType, string DbConn)
        {
            // No Params argument exists here, so every statement in SqlText must be complete on
            // its own.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open(true);

                    // The single-argument overload runs the whole statement array in one
                    // transaction. retVal is the one int it returns for the batch.
                    int retVal = dataAccess.Execute(SqlText);

                    // Reached only if every statement succeeded, so the batch is committed
                    // together or not at all by this method.
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行带参的多条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行带参的多条非查询SQL,返回影响的行数")]
        public int ExecuteParams(string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // SqlText and Params are parallel arrays; Params[i] belongs to SqlText[i].
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open(true);

                    // The array pair goes to Execute inside the transaction opened with
                    // Open(true), so all statements share one Complete.
                    int retVal = dataAccess.Execute(SqlText, Params);

                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // A failure in any statement skips Complete for the whole set.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条非查询SQL,返回影响的行数")]
        public int ExecuteByte(string SqlText, byte[] Params, string DbType, string DbConn)
        {
            // The parameters arrive as bytes, and the SQL arrives as plain text.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    //事务开始
                    dataAccess.Open(true);

                    // TWays.Utils.ToString converts the byte payload into the parameter form this
                    // Execute overload accepts. The client must encode Params with the matching
                    // TWays routine.
                    int retVal = dataAccess.Execute(SqlText, TWays.Utils.ToString(Params));

                    //事务提交
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // Decoding failures of Params are reported the same way as database failures,
                // since the conversion sits inside the try.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条非查询SQL,压缩参数,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条非查询SQL,压缩参数,返回影响的行数")]
        public int ExecuteByteCompress(string SqlText, byte[] Params, string DbType, string DbConn)
        {
            // Same database resolution as ExecuteByte.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    //事务开始
                    dataAccess.Open(true);

                    // Decompresses first, then converts. The client must apply the reverse order:
                    // convert to bytes, then compress.
                    int retVal = dataAccess.Execute(SqlText, TWays.Utils.ToString(TWays.Utils.DeCompressBytes(Params)));

                    //事务提交
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条非查询SQL,返回影响的行数")]
        public int ExecuteBytes(byte[] SqlText, byte[] Params, string DbType, string DbConn)
        {
            // Both the statements and their parameters arrive as byte arrays.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    //事务开始
                    dataAccess.Open(true);

                    // The SqlText bytes decode to a string array and the Params bytes to a jagged
                    // object array; Params[i] pairs with sqlTexts[i].
                    string[] sqlTexts = TWays.Utils.ToString(SqlText);
                    object[][] paramValues = TWays.Utils.ToObjects(Params);
                    // Decoding happens after Open(true), so a malformed payload fails with the
                    // transaction open, and Complete is never reached.
                    int retVal = dataAccess.Execute(sqlTexts, paramValues);

                    //事务提交
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行压缩的多条非查询SQL,返回影响的行数
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行压缩的多条非查询SQL,返回影响的行数")]
        public int ExecuteBytesCompress(byte[] SqlText, byte[] Params, string DbType, string DbConn)
        {
            // Database resolution as in ExecuteBytes.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    //事务开始
                    dataAccess.Open(true);

                    // Each byte array is decompressed before conversion. Both must have been
                    // compressed by the client, or DeCompressBytes fails first.
                    string[] sqlTexts = TWays.Utils.ToString(TWays.Utils.DeCompressBytes(SqlText));
                    object[][] paramValues = TWays.Utils.ToObjects(TWays.Utils.DeCompressBytes(Params));
                    // The decoded arrays run as one transaction, so all statements are committed
                    // together by the Complete below.
                    int retVal = dataAccess.Execute(sqlTexts, paramValues);

                    //事务提交
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行无参存储过程
        /// </summary>
        /// <param name="SpName"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行无参存储过程")]
        public DataSet SpExecute(string SpName, string DbType, string DbConn)
        {
            // Stored-procedure calls resolve the database the same way.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The procedure is called by name only, and whatever DataSet the data layer
                    // builds from its output is returned directly.
                    return dataAccess.SpExecute(SpName);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行无参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行无参存储过程,返回压缩的数据集")]
        public byte[] SpExecuteCompress(string SpName, string DbType, string DbConn)
        {
            // Same resolution as SpExecute.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The procedure's DataSet is encoded with CompressionDataSet, so the client
                    // uses the TWays.Utils DataSet decompression.
                    return TWays.Utils.CompressionDataSet(dataAccess.SpExecute(SpName));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行有参存储过程,返回数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行有参存储过程,返回数据集")]
        public DataSet SpExecuteParams(ref DataSet Params, string DbType, string DbConn)
        {
            // Params is a DataSet describing the procedure call, supplied by the client.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Because Params is declared ref, ASMX sends its post-call state back with the
                    // result, so any values SpExecute writes into it reach the caller.
                    return dataAccess.SpExecute(Params);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行有参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行有参存储过程,返回压缩的数据集")]
        public byte[] SpExecuteParamsCompress(ref DataSet Params, string DbType, string DbConn)
        {
            // Same resolution as SpExecuteParams.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Params is ref here too, so the caller gets back both the compressed result
                    // and the possibly updated parameter set.
                    return TWays.Utils.CompressionDataSet(dataAccess.SpExecute(Params));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行数组参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行数组参存储过程,返回压缩的数据集")]
        public DataSet SpExecuteArray(DataSet Params, string[][] ParamsValue, string DbType, string DbConn)
        {
            // Params is not ref in this method, so changes the data layer makes to it are not sent
            // back.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The DataSet and the string[][] values go to the two-argument SpExecute
                    // together. Each inner array is passed through as the caller built it.
                    return dataAccess.SpExecute(Params, ParamsValue);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行数组参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行数组参存储过程,返回压缩的数据集")]
        public byte[] SpExecuteArrayCompress(DataSet Params, string[][] ParamsValue, string DbType, string DbConn)
        {
            // Same resolution as SpExecuteArray.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The result of the array-parameter call is compressed with the TWays.Utils
                    // encoding.
                    return TWays.Utils.CompressionDataSet(dataAccess.SpExecute(Params, ParamsValue));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存实体")]
        public int SaveEntity(List<object> lsEntity,string DbType,string DbConn)
        {
            // lsEntity arrives as a plain SOAP list, not compressed.
            ConfigDbConn(DbType, DbConn);

            try
            {
                // Only the first element is used, and it must be a DataTable. An empty list or
                // another type throws here, before any provider exists, and the catch below wraps
                // the error.
                DataTable dt = (DataTable)lsEntity[0];
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    // The Entity is built from the table before the transaction opens, so a table
                    // Entity cannot accept fails without touching the database.
                    Entity en = new Entity(dt);
                    dataAccess.Open(true);
                    // Save runs inside the Open(true) transaction. Its count is returned only
                    // after Complete succeeds.
                    int retVal = en.Save(dataAccess);
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 保存实体,实体参数内容压缩
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int SaveEntityCompress(byte[] lsEntity, string DbType, string DbConn)
        {
            // Compressed counterpart of SaveEntity.
            ConfigDbConn(DbType, DbConn);

            try
            {
                // Decoded with TWays.Utils.DecompressionList, not the Droid format; element 0 must
                // be a DataTable, as in SaveEntity.
                DataTable dt = (DataTable)TWays.Utils.DecompressionList(lsEntity)[0];
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    Entity en = new Entity(dt);
                    dataAccess.Open(true);
                    // Same transactional save as SaveEntity, once the payload has been decoded.
                    int retVal = en.Save(dataAccess);
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion DbAccess

        #region System
        #region 基础管理
        /// <summary>
        /// 保存用户
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存用户")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveUser(byte[] lsData)
        {
            // The request payload is decompressed into a list and handed to the Sys module. This
            // method has no ConfigDbConn and no try block, so exceptions reach the client through
            // ASMX's default fault handling and lack the {*[ ]*} markers.
            return Soldafen.Service.DBAccess.Sys.BusiManage.SaveUser(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存组织
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存组织")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOrg(byte[] lsData)
        {
            // Same decompress-and-forward shape. The Sys module's string result is returned
            // unchanged to the client.
            return Soldafen.Service.DBAccess.Sys.BusiManage.SaveOrg(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存角色功能权限
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存角色功能权限")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveRoleMenuPurview(byte[] lsData)
        {
            // lsData is decompressed before the Sys call is made, so a payload that cannot be
            // decoded fails before any permission logic runs.
            return Soldafen.Service.DBAccess.Sys.BusiManage.SaveRoleMenuPurview(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 上传导入模板
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "上传导入模板")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public int UploadFiles(byte[] lsData)
        {
            // Unlike its neighbours this returns an int, taken straight from the Sys module's
            // UploadFiles.
            return Soldafen.Service.DBAccess.Sys.BusiManage.UploadFiles(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 主数据
        /// <summary>
        /// 保存品牌
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存品牌")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveBrand(byte[] lsData)
        {
            // Forwards to the Common module. Any error propagates unwrapped, unlike the
            // data-access methods above.
            return Soldafen.Service.DBAccess.Common.BusiManage.SaveBrand(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 供应商
        /// <summary>
        /// 保存供应商
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存供应商")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveSup(byte[] lsData)
        {
            // Common-module forwarder. The header binding is InOut, so the msgSoap header can also
            // travel back with the response.
            return Soldafen.Service.DBAccess.Common.BusiManage.SaveSup(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 商品
        /// <summary>
        /// 保存商品
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存商品")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveItem(byte[] lsData)
        {
            // Decompresses the item payload and passes the whole list to Common.SaveItem; the
            // string result is returned untouched.
            return Soldafen.Service.DBAccess.Common.BusiManage.SaveItem(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 更新商品图片
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "更新商品图片")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string UploadItemPicture(byte[] lsData)
        {
            // Picture data travels inside the same compressed list format as the other forwarders.
            return Soldafen.Service.DBAccess.Common.BusiManage.UploadItemPicture(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 批量修改商品
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "批量修改商品")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BatchItemModify(byte[] lsData)
        {
            // Batch changes arrive as a single compressed list, decoded once and forwarded in one
            // call.
            return Soldafen.Service.DBAccess.Common.BusiManage.BatchItemModify(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存订货平台商品款号
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存订货平台商品款号")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOrderStyle(byte[] lsData)
        {
            // Same decode-and-forward pattern as SaveItem, aimed at a different Common method.
            return Soldafen.Service.DBAccess.Common.BusiManage.SaveOrderStyle(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 订货平台商品款号导入
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "订货平台商品款号导入")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOrderStyleImport(byte[] lsEntity)
        {
            // Starts as "0" but is overwritten by the SaveOrderStyleImport result before the
            // return. An exception skips the return altogether, so "0" never reaches the client
            // from this line.
            string rtn = "0";
            // Decoded into a local first, which makes the list available to inspect before
            // forwarding.
            List<object> lstParams = TWays.Utils.DecompressionList(lsEntity);
            rtn = Soldafen.Service.DBAccess.Common.BusiManage.SaveOrderStyleImport(lstParams);
            // Clearing the local reference does not affect the rtn already captured.
            lstParams = null;

            return rtn;
        }
        #endregion

        #region 客户
        /// <summary>
        /// 保存客户
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存客户")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveCust(byte[] lsEntity)
        {
            // Same pattern as SaveOrderStyleImport: the "0" is replaced by SaveCust's result
            // whenever the method returns normally.
            string rtn = "0";
            List<object> lstParams = TWays.Utils.DecompressionList(lsEntity);
            // The decoded list goes whole to Common.SaveCust; no element is checked here.
            rtn = Soldafen.Service.DBAccess.Common.BusiManage.SaveCust(lstParams);
            lstParams = null;

            return rtn;
        }
        #endregion
        #endregion

    #region Price
        #region 价格管理
        /// <summary>
        /// 删除售价调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除售价调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePX(byte[] lsData)
        {
            // Price-module forwarder. The payload is decompressed before the call, and the
            // module's reply string comes back as-is.
            return Soldafen.Service.DBAccess.Price.BusiManage.DeletePX(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存售价调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存售价调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePX(byte[] lsData)
        {
            // Decodes with TWays.Utils.DecompressionList, the same format every forwarder in this
            // region expects.
            return Soldafen.Service.DBAccess.Price.BusiManage.SavePX(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核售价调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核售价调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPX(byte[] lsData)
        {
            // No database setup happens here; any connection handling is inside the Price module.
            return Soldafen.Service.DBAccess.Price.BusiManage.AuditPX(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除商品调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除商品调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePS(byte[] lsData)
        {
            // Same decode-and-forward shape; an exception from the module leaves without the
            // SoapException wrapping used above.
            return Soldafen.Service.DBAccess.Price.BusiManage.DeletePS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存商品调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存商品调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePS(byte[] lsData)
        {
            // The list passes to Price.SavePS unchanged after decompression.
            return Soldafen.Service.DBAccess.Price.BusiManage.SavePS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核商品调价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核商品调价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPS(byte[] lsData)
        {
            // Forwards the decoded list and returns the module's string directly.
            return Soldafen.Service.DBAccess.Price.BusiManage.AuditPS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除促销特价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除促销特价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePE(byte[] lsData)
        {
            // A payload that cannot be decoded fails here before Price.DeletePE runs.
            return Soldafen.Service.DBAccess.Price.BusiManage.DeletePE(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存促销特价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存促销特价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePE(byte[] lsData)
        {
            // Decompression, then one call into the Price module; nothing else happens in this
            // method.
            return Soldafen.Service.DBAccess.Price.BusiManage.SavePE(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核促销特价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核促销特价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPE(byte[] lsData)
        {
            // Header binding is InOut, like every business forwarder in this class.
            return Soldafen.Service.DBAccess.Price.BusiManage.AuditPE(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止促销特价单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止促销特价单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminatePE(byte[] lsData)
        {
            // Forwards to Price.TerminatePE with the decoded list; the return string is the
            // module's own.
            return Soldafen.Service.DBAccess.Price.BusiManage.TerminatePE(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

    #region Promo
        #region 折扣管理
        /// <summary>
        /// 特价模式
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "特价模式")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveModeSpecial(byte[] lsData)
        {
            // Promo-module forwarder. The client's compressed list is unpacked by TWays.Utils
            // before the call.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveModeSpecial(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 折扣模式
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "折扣模式")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveModeDiscount(byte[] lsData)
        {
            // Same pattern; the reply string from Promo is relayed without change.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveModeDiscount(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 买赠模式
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "买赠模式")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveModeBuysend(byte[] lsData)
        {
            // Decode-and-forward to Promo.SaveModeBuysend; errors propagate unwrapped.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveModeBuysend(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 买满减模式
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "买满减模式")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveModeExcessPre(byte[] lsData)
        {
            // The decoded list goes to the Promo method of the same name.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveModeExcessPre(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 买满送模式
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "买满送模式")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveModeExcessAward(byte[] lsData)
        {
            // No database selection parameters here, unlike the generic data-access methods.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveModeExcessAward(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存券串号
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存券串号")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOC(byte[] lsData)
        {
            // Same pattern; the payload must use the TWays.Utils list encoding, not the Droid one.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveOC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 全场优惠券买满立减
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "全场优惠券买满立减")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveMN(byte[] lsData)
        {
            // Forwards to Promo.SaveMN once decompression succeeds.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveMN(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 名义券促销规则
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "名义券促销规则")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveMQ(byte[] lsData)
        {
            // Unpacks the list and returns Promo.SaveMQ's string.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveMQ(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 品牌优惠券买满立减
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "品牌优惠券买满立减")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveMP(byte[] lsData)
        {
            // Same pattern as the other Promo saves.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SaveMP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 促销方案
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "促销方案")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePA(byte[] lsData)
        {
            // Decompresses and forwards; any validation belongs to the Promo module.
            return Soldafen.Service.DBAccess.Promo.BusiManage.SavePA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核促销方案
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核促销方案")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPA(byte[] lsData)
        {
            // Forwarder for Promo.AuditPA, returning its string unchanged.
            return Soldafen.Service.DBAccess.Promo.BusiManage.AuditPA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 作废促销单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "作废促销单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BlankCT(byte[] lsData)
        {
            // Unpacks the request and calls Promo.BlankCT.
            return Soldafen.Service.DBAccess.Promo.BusiManage.BlankCT(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除促销方案
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除促销方案")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePA(byte[] lsData)
        {
            // Same shape; a decode failure stops the call before deletion logic runs.
            return Soldafen.Service.DBAccess.Promo.BusiManage.DeletePA(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

    #region Vip
        #region 卡管理
        /// <summary>
        /// 积分兑换
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "积分兑换")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string PointToGoods(byte[] lsData)
        {
            // Vip-module forwarder. The string reply comes straight from the module.
            return Soldafen.Service.DBAccess.Vip.BusiManage.PointToGoods(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 卡充值
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "卡充值")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavingAdd(byte[] lsData)
        {
            // The SOAP operation is published as SavingAdd while the module method is
            // CardSavingAdd; clients use the web method's name.
            return Soldafen.Service.DBAccess.Vip.BusiManage.CardSavingAdd(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 批量制卡
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "批量制卡")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BatchSaveCard(byte[] lsData)
        {
            // Decompresses the batch and hands it to Vip.BatchSaveCard in one call.
            return Soldafen.Service.DBAccess.Vip.BusiManage.BatchSaveCard(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 付费卡年费
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "付费卡年费")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AnnualFeeAdd(byte[] lsData)
        {
            // Same decode-and-forward pattern for the Vip module.
            return Soldafen.Service.DBAccess.Vip.BusiManage.AnnualFeeAdd(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

    #region Purchase

        #region 采购管理
    #region 预订单

        /// <summary>
        /// 生成预订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "生成预订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string GenerateYD(byte[] lsData)
        {
            // Purchase-module forwarder. The payload is decompressed before GenerateYD is called.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.GenerateYD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除预订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除预订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteYD(byte[] lsData)
        {
            // Same pattern; the module's string is relayed directly.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.DeleteYD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存预订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存预订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveYD(byte[] lsData)
        {
            // Forwards the decoded list to Purchase.SaveYD.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.SaveYD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核预订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核预订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditYD(byte[] lsData)
        {
            // No try block, so faults carry the module's exception message in ASMX's default
            // format.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AuditYD(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

    #region 采购订单

        /// <summary>
        /// 确认采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "确认采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ConfirmPO(byte[] lsData)
        {
            // Purchase forwarder returning ConfirmPO's string.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.ConfirmPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 初审采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "初审采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string InitAuditPO(byte[] lsData)
        {
            // Same decode-and-forward shape as the other purchase-order calls.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.InitAuditPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 采购订单预付款
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "采购订单预付款")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AdvancePayPO(byte[] lsData)
        {
            // Forwards to Purchase.AdvancePayPO after decompression.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AdvancePayPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 驳回采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "驳回采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string RecoverPO(byte[] lsData)
        {
            // Decoded list goes to Purchase.RecoverPO; the result is returned untouched.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.RecoverPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminatePO(byte[] lsData)
        {
            // Same pattern for TerminatePO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.TerminatePO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止订单回退
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止订单回退")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ReturnPO(byte[] lsData)
        {
            // Same pattern for ReturnPO; the header binding is InOut.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.ReturnPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePO(byte[] lsData)
        {
            // Forwards to Purchase.DeletePO; a decode failure prevents the call.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.DeletePO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePO(byte[] lsData)
        {
            // Decode-and-forward to Purchase.SavePO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.SavePO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPO(byte[] lsData)
        {
            // Same pattern for AuditPO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AuditPO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 批量生成采购订单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "批量生成采购订单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string GeneratePO(byte[] lsData)
        {
            // Batch generation receives one decoded list and returns the module's single string.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.GeneratePO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

    #region 采购收货单

        /// <summary>
        /// 删除采购收货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除采购收货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePI(byte[] lsData)
        {
            // Purchase forwarder for DeletePI.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.DeletePI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存采购收货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存采购收货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePI(byte[] lsData)
        {
            // Expects the TWays.Utils list encoding; DroidSavePI below accepts the Droid encoding
            // for the same module call.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.SavePI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存实体,实体参数内容压缩
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int DroidSavePI(byte[] lsEntity,string DbType,string DbConn)
        {
            // Resolves the database like the generic methods, although the payload is handed to
            // the Purchase module.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    // Preset result; nothing below reassigns it.
                    int retVal = 1;

                    //事务开始
                    dataAccess.Open(true);                    

                    // Decodes with DroidDecompressionList, the BinaryFormatter-plus-ZipLib format
                    // guarded by DroidTypeBinder, and passes the list to the same SavePI the web
                    // method above uses.
                    Soldafen.Service.DBAccess.Purchase.BusiManage.SavePI(DroidDecompressionList(lsEntity));

                    // Returns 1 whenever SavePI returns without throwing; failures reach the catch
                    // instead.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // Binder rejections from decoding and module errors both arrive here as Server
                // faults.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 审核采购收货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核采购收货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPI(byte[] lsData)
        {
            // Purchase forwarder for AuditPI.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AuditPI(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

    #region 采购退货通知单

        /// <summary>
        /// 终止退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateRA(byte[] lsData)
        {
            // Unpacks the payload and calls Purchase.TerminateRA.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.TerminateRA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteRA(byte[] lsData)
        {
            // Same pattern for DeleteRA.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.DeleteRA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveRA(byte[] lsData)
        {
            // Forwards to Purchase.SaveRA; the reply string is the module's.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.SaveRA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditRA(byte[] lsData)
        {
            // Same pattern for AuditRA.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AuditRA(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

    #region 采购退货单

        /// <summary>
        /// 删除采购退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除采购退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteRO(byte[] lsData)
        {
            // Purchase forwarder for DeleteRO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.DeleteRO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存采购退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存采购退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveRO(byte[] lsData)
        {
            // Decoded list goes to Purchase.SaveRO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.SaveRO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核采购退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核采购退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditRO(byte[] lsData)
        {
            // Same pattern for AuditRO.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.AuditRO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 批量生成采购退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "批量生成采购退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BatchBuildRO(byte[] lsData)
        {
            // The batch request is one compressed list, forwarded in a single call.
            return Soldafen.Service.DBAccess.Purchase.BusiManage.BatchBuildRO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion
        #endregion

    #region WholeSale
        #region 批发管理
        #region 批发销售单

        /// <summary>
        /// 删除批发销售单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除批发销售单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteSO(byte[] lsData)
        {
            // WholeSale-module forwarder. The payload is decompressed before the module is
            // reached.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.DeleteSO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存批发销售单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存批发销售单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveSO(byte[] lsData)
        {
            // Same pattern for SaveSO.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.SaveSO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核批发销售单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核批发销售单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditSO(byte[] lsData)
        {
            // Same pattern for AuditSO; errors are not wrapped here.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.AuditSO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 批发退货单

        /// <summary>
        /// 删除批发退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除批发退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteRI(byte[] lsData)
        {
            // Forwards to WholeSale.DeleteRI.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.DeleteRI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存批发退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存批发退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveRI(byte[] lsData)
        {
            // Decode-and-forward to WholeSale.SaveRI.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.SaveRI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核批发退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核批发退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditRI(byte[] lsData)
        {
            // Same pattern for AuditRI.
            return Soldafen.Service.DBAccess.WholeSale.BusiManage.AuditRI(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion
        #endregion

    #region Payment
        #region 费用结算管理
        #region 供应商费用单

        /// <summary>
        /// 删除供应商费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除供应商费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteFG(byte[] lsData)
        {
            // Payment-module forwarder; the module's string is returned directly.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteFG(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存供应商费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存供应商费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveFG(byte[] lsData)
        {
            // Same pattern for SaveFG.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveFG(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核供应商费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核供应商费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditFG(byte[] lsData)
        {
            // Same pattern for AuditFG.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditFG(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 供应商结算单

        /// <summary>
        /// 删除供应商结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除供应商结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteCP(byte[] lsData)
        {
            // Forwards to Payment.DeleteCP after decompression.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteCP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存供应商结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存供应商结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveCP(byte[] lsData)
        {
            // Same pattern for SaveCP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveCP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核供应商结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核供应商结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditCP(byte[] lsData)
        {
            // Same pattern for AuditCP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditCP(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 客户费用单

        /// <summary>
        /// 删除客户费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除客户费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteFC(byte[] lsData)
        {
            // Payment forwarder for DeleteFC.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteFC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存客户费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存客户费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveFC(byte[] lsData)
        {
            // Same pattern for SaveFC.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveFC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核客户费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核客户费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditFC(byte[] lsData)
        {
            // Same pattern for AuditFC.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditFC(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 客户结算单

        /// <summary>
        /// 删除客户结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除客户结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteRP(byte[] lsData)
        {
            // Forwards to Payment.DeleteRP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteRP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存客户结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存客户结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveRP(byte[] lsData)
        {
            // Same pattern for SaveRP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveRP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核客户结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核客户结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditRP(byte[] lsData)
        {
            // Same pattern for AuditRP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditRP(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 组织费用管理

        /// <summary>
        /// 保存组织账户收支
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存组织账户收支")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOrgAcctManage(byte[] lsData)
        {
            // Unpacks the list and calls Payment.SaveOrgAcctManage.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveOrgAcctManage(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 组织费用单

        /// <summary>
        /// 删除组织费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除组织费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteFO(byte[] lsData)
        {
            // Payment forwarder for DeleteFO.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteFO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存组织费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存组织费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveFO(byte[] lsData)
        {
            // Same pattern for SaveFO.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveFO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核组织费用单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核组织费用单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditFO(byte[] lsData)
        {
            // Same pattern for AuditFO.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditFO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 组织结算单

        /// <summary>
        /// 删除组织结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除组织结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteOP(byte[] lsData)
        {
            // Forwards to Payment.DeleteOP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteOP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存组织结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存组织结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOP(byte[] lsData)
        {
            // Same pattern for SaveOP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveOP(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核组织结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核组织结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditOP(byte[] lsData)
        {
            // Same pattern for AuditOP.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditOP(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 会员权益管理
        #region 会员权益对账单

        /// <summary>
        /// 生成会员权益对账单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "生成会员权益对账单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveVPGS(byte[] lsData)
        {
            // Decode-and-forward to Payment.SaveVPGS.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveVPGS(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #region 会员权益结算单

        /// <summary>
        /// 删除会员权益结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除会员权益结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteVA(byte[] lsData)
        {
            // Same pattern for DeleteVA.
            return Soldafen.Service.DBAccess.Payment.BusiManage.DeleteVA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存会员权益结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存会员权益结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveVA(byte[] lsData)
        {
            // Same pattern for SaveVA.
            return Soldafen.Service.DBAccess.Payment.BusiManage.SaveVA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核会员权益结算单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核会员权益结算单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditVA(byte[] lsData)
        {
            // Same pattern for AuditVA.
            return Soldafen.Service.DBAccess.Payment.BusiManage.AuditVA(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion
        #endregion
        #endregion

    #region Storage
        #region 存储管理
        #region 库存调整单

        /// <summary>
        /// 删除库存调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除库存调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteOO(byte[] lsData)
        {
            // Storage-module forwarder. The payload is decompressed before the call.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteOO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存库存调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存库存调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOO(byte[] lsData)
        {
            // Same pattern for SaveOO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveOO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核库存调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核库存调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditOO(byte[] lsData)
        {
            // Same pattern for AuditOO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditOO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核款色码库存调整
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核款色码库存调整")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditStyleOO(byte[] lsData)
        {
            // Separate entry from AuditOO with the same decode step, aimed at
            // Storage.AuditStyleOO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditStyleOO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 供应商礼品兑换单

        /// <summary>
        /// 删除供应商礼品兑换单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除供应商礼品兑换单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePG(byte[] lsData)
        {
            // Forwards to Storage.DeletePG.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeletePG(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存供应商礼品兑换
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存供应商礼品兑换")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePG(byte[] lsData)
        {
            // Same pattern for SavePG.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SavePG(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核供应商礼品兑换
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核供应商礼品兑换")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPG(byte[] lsData)
        {
            // Same pattern for AuditPG.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditPG(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 成本调整单

        /// <summary>
        /// 删除成本调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除成本调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePC(byte[] lsData)
        {
            // Storage forwarder for DeletePC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeletePC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存成本调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存成本调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePC(byte[] lsData)
        {
            // Same pattern for SavePC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SavePC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核成本调整单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核成本调整单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPC(byte[] lsData)
        {
            // Same pattern for AuditPC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditPC(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 转仓单

        /// <summary>
        /// 删除转仓单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除转仓单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteIO(byte[] lsData)
        {
            // Forwards to Storage.DeleteIO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteIO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存转仓单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存转仓单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveIO(byte[] lsData)
        {
            // Same pattern for SaveIO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveIO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核转仓单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核转仓单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditIO(byte[] lsData)
        {
            // Same pattern for AuditIO.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditIO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 第三方确认单

        /// <summary>
        /// 删除第三方确认单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除第三方确认单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteOT(byte[] lsData)
        {
            // Storage forwarder for DeleteOT.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteOT(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存第三方确认单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存第三方确认单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOT(byte[] lsData)
        {
            // Same pattern for SaveOT.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveOT(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核第三方确认单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核第三方确认单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditOT(byte[] lsData)
        {
            // Same pattern for AuditOT.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditOT(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 盘点调整管理
        #region 盘点初始化

        /// <summary>
        /// 盘点初始化
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "盘点初始化")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePdInit(byte[] lsData)
        {
            // Unpacks the payload and calls Storage.SavePdInit.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SavePdInit(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 盘点录入单

        /// <summary>
        /// 保存盘点录入单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存盘点录入单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveCR(byte[] lsData)
        {
            // Forwards to Storage.SaveCR.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveCR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除盘点录入单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除盘点录入单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteCR(byte[] lsData)
        {
            // Same pattern for DeleteCR.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteCR(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 盘点盈亏处理

        /// <summary>
        /// 保存盘点盈亏处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存盘点盈亏处理")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePDProcess(byte[] lsData)
        {
            // Forwards to Storage.SavePDProcess.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SavePDProcess(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除盘点盈亏处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除盘点盈亏处理")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeletePDProcess(byte[] lsData)
        {
            // Same pattern for DeletePDProcess.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeletePDProcess(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核盘点盈亏处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核盘点盈亏处理")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditPDProcess(byte[] lsData)
        {
            // Same pattern for AuditPDProcess.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditPDProcess(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 初审盘点盈亏处理
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "初审盘点盈亏处理")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string InitAuditPDProcess(byte[] lsData)
        {
            // Separate entry from AuditPDProcess, forwarding to InitAuditPDProcess.
            return Soldafen.Service.DBAccess.Storage.BusiManage.InitAuditPDProcess(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 作废盘点批号

        /// <summary>
        /// 作废盘点批号
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "作废盘点批号")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BlankPDInit(byte[] lsData)
        {
            // Decode-and-forward to Storage.BlankPDInit.
            return Soldafen.Service.DBAccess.Storage.BusiManage.BlankPDInit(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion
        #endregion

        #region 寄存单

        /// <summary>
        /// 删除寄存单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除寄存单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteJC(byte[] lsData)
        {
            // Storage forwarder for DeleteJC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteJC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存寄存单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存寄存单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveJC(byte[] lsData)
        {
            // Same pattern for SaveJC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveJC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核寄存单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核寄存单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditJC(byte[] lsData)
        {
            // Same pattern for AuditJC.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditJC(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 领取单

        /// <summary>
        /// 删除领取单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除领取单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteLQ(byte[] lsData)
        {
            // Storage forwarder for DeleteLQ.
            return Soldafen.Service.DBAccess.Storage.BusiManage.DeleteLQ(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存领取单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存领取单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveLQ(byte[] lsData)
        {
            // Same pattern for SaveLQ.
            return Soldafen.Service.DBAccess.Storage.BusiManage.SaveLQ(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核领取单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核领取单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditLQ(byte[] lsData)
        {
            // Same pattern for AuditLQ.
            return Soldafen.Service.DBAccess.Storage.BusiManage.AuditLQ(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

    #region Delivery
        #region 配货管理
        #region 门店退货通知单

        /// <summary>
        /// 终止门店退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止门店退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDA(byte[] lsData)
        {
            // Delivery-module forwarder; the decoded list goes to TerminateDA.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除门店退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除门店退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDA(byte[] lsData)
        {
            // Same pattern for DeleteDA.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存门店退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存门店退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDA(byte[] lsData)
        {
            // Same pattern for SaveDA.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDA(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核门店退货通知单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核门店退货通知单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDA(byte[] lsData)
        {
            // Same pattern for AuditDA.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDA(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 店间调货
        #region 调出申请单

        /// <summary>
        /// 终止调出申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止调出申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDR(byte[] lsData)
        {
            // Forwards to Delivery.TerminateDR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止调出申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止调出申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AgreeDR(byte[] lsData)
        {
            // Calls Delivery.AgreeDR, not TerminateDR; the module method named on this line
            // decides the behaviour.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AgreeDR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除调出申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除调出申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDR(byte[] lsData)
        {
            // Same pattern for DeleteDR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存调出申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存调出申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDR(byte[] lsData)
        {
            // Same pattern for SaveDR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核调出申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核调出申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDR(byte[] lsData)
        {
            // Same pattern for AuditDR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDR(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 要货申请单

        /// <summary>
        /// 终止要货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止要货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDY(byte[] lsData)
        {
            // Delivery forwarder for TerminateDY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除要货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除要货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDY(byte[] lsData)
        {
            // Same pattern for DeleteDY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存要货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存要货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDY(byte[] lsData)
        {
            // Same pattern for SaveDY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核要货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核要货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDY(byte[] lsData)
        {
            // Same pattern for AuditDY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDY(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 调入单

        /// <summary>
        /// 删除调入单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除调入单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDI(byte[] lsData)
        {
            // Forwards to Delivery.DeleteDI.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存调入单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存调入单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDI(byte[] lsData)
        {
            // Same pattern for SaveDI; DroidSaveDI further down saves a Droid-encoded table
            // through Entity instead.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDI(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核调入单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核调入单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDI(byte[] lsData)
        {
            // Same pattern for AuditDI.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDI(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 调入单差异处理
        #region 批量收货SR

        /// <summary>
        /// 批量收货SR
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "批量收货SR")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BatchReceiptSR(byte[] lsData)
        {
            // One decoded list carries the whole batch to Delivery.BatchReceiptSR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.BatchReceiptSR(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 差异单

        /// <summary>
        /// 保存差异单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存差异单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDD(byte[] lsData)
        {
            // Forwards to Delivery.SaveDD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核差异单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核差异单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDD(byte[] lsData)
        {
            // Same pattern for AuditDD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDD(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

        #region 调出单

        /// <summary>
        /// 删除调出单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除调出单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDO(byte[] lsData)
        {
            // Delivery forwarder for DeleteDO.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存调出单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存调出单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDO(byte[] lsData)
        {
            // Same pattern for SaveDO.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDO(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核调出单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核调出单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDO(byte[] lsData)
        {
            // Same pattern for AuditDO.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDO(TWays.Utils.DecompressionList(lsData));
        }


        /// <summary>
        /// 终止调出单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止调出单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDO(byte[] lsData)
        {
            // Same pattern for TerminateDO.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDO(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

        #region 店间调货单
        #region 店间调货单

        /// <summary>
        /// 删除店间调货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除店间调货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDS(byte[] lsData)
        {
            // Forwards to Delivery.DeleteDS.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存店间调货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存店间调货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDS(byte[] lsData)
        {
            // Same pattern for SaveDS.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核店间调货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核店间调货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDS(byte[] lsData)
        {
            // Same pattern for AuditDS.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 处理店间调货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "处理店间调货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ProcessDS(byte[] lsData)
        {
            // Same pattern for ProcessDS.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.ProcessDS(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止店间调货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止店间调货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDS(byte[] lsData)
        {
            // Same pattern for TerminateDS.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDS(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

        #region 门店退货
        #region 门店退货单

        /// <summary>
        /// 删除门店退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除门店退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteSR(byte[] lsData)
        {
            // Delivery forwarder for DeleteSR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteSR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存门店退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存门店退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveSR(byte[] lsData)
        {
            // Same pattern for SaveSR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveSR(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核门店退货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核门店退货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditSR(byte[] lsData)
        {
            // Same pattern for AuditSR.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditSR(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 门店退货申请单

        /// <summary>
        /// 删除门店退货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除门店退货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteSY(byte[] lsData)
        {
            // Forwards to Delivery.DeleteSY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteSY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存门店退货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存门店退货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveSY(byte[] lsData)
        {
            // Same pattern for SaveSY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveSY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核门店退货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核门店退货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditSY(byte[] lsData)
        {
            // Same pattern for AuditSY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditSY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 处理门店退货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "处理门店退货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ProcessSY(byte[] lsData)
        {
            // Same pattern for ProcessSY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.ProcessSY(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 作废门店退货申请单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "作废门店退货申请单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BlankSY(byte[] lsData)
        {
            // Same pattern for BlankSY.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.BlankSY(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

        #region 仓库配货单

        /// <summary>
        /// 生成仓库配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "生成仓库配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string GenerateSD(byte[] lsData)
        {
            // Decode-and-forward to Delivery.GenerateSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.GenerateSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除仓库配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除仓库配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteSD(byte[] lsData)
        {
            // Same pattern for DeleteSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止仓库配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止仓库配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateSD(byte[] lsData)
        {
            // Same pattern for TerminateSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存仓库配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存仓库配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveSD(byte[] lsData)
        {
            // Same pattern for SaveSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核仓库配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核仓库配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditSD(byte[] lsData)
        {
            // Same pattern for AuditSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核物料出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核物料出库单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditAssetSD(byte[] lsData)
        {
            // Separate module entry, AuditAssetSD, with the same decode step as AuditSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditAssetSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 初审出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "初审出库单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string InitAuditSD(byte[] lsData)
        {
            // Forwards to Delivery.InitAuditSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.InitAuditSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 复审出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "复审出库单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ReviewAuditSD(byte[] lsData)
        {
            // Same pattern for ReviewAuditSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.ReviewAuditSD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 反审出库单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "反审出库单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ReverseAuditSD(byte[] lsData)
        {
            // Same pattern for ReverseAuditSD.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.ReverseAuditSD(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 装箱单

        /// <summary>
        /// 保存装箱单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存装箱单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDC(byte[] lsData)
        {
            // Forwards to Delivery.SaveDC.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDC(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 作废装箱单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "作废装箱单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string BlankDC(byte[] lsData)
        {
            // Same pattern for BlankDC.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.BlankDC(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 预配单货

        /// <summary>
        /// 保存预配单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存预配单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDM(byte[] lsData)
        {
            // Delivery forwarder for SaveDM.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDM(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核预配单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核预配单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDM(byte[] lsData)
        {
            // Same pattern for AuditDM.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDM(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 删除预配单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除预配单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDM(byte[] lsData)
        {
            // Same pattern for DeleteDM; DeleteDMNew below is a separate module method.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDM(TWays.Utils.DecompressionList(lsData));
        }


        /// <summary>
        /// 删除预配单新
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除预配单新")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteDMNew(byte[] lsData)
        {
            // Forwards to Delivery.DeleteDMNew, distinct from DeleteDM.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.DeleteDMNew(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存预配单新
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存预配单新")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDMNew(byte[] lsData)
        {
            // Same pattern for SaveDMNew.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.SaveDMNew(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核预配单新
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核预配单新")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditDMNew(byte[] lsData)
        {
            // Same pattern for AuditDMNew.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.AuditDMNew(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 终止预配单新
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "终止预配单新")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string TerminateDMNew(byte[] lsData)
        {
            // Same pattern for TerminateDMNew.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.TerminateDMNew(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 预配单生成配货单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "预配单生成配货单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string GenerateDMNew(byte[] lsData)
        {
            // Decode-and-forward to Delivery.GenerateDMNew.
            return Soldafen.Service.DBAccess.Delivery.BusiManage.GenerateDMNew(TWays.Utils.DecompressionList(lsData));
        }

        #endregion

        #region 微信
        /// <summary>
        /// 微信退货
        /// </summary>
        /// <returns></returns>
        [WebMethod(Description = "微信退货")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public DataTable CreateWeixinRefund(string outTradeNo, string outRefundNo, string totalFee, string refundFee, string OrgId)
        {
            // Takes plain strings, not a compressed list, and returns a DataTable from the Pos
            // module. The amounts stay strings, so any parsing happens in the module.
            return Soldafen.Service.DBAccess.Pos.BusiManage.CreateWeixinRefund(outTradeNo, outRefundNo, totalFee, refundFee, OrgId);
        }
        #endregion 
        #endregion
        #endregion

    #region Pos
        #region 销售管理
        
        /// <summary>
        /// 结算保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "结算保存")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SavePosPay(byte[] lsData)
        {
            // Pos-module forwarder. The payload is decompressed before SavePosPay runs.
            return Soldafen.Service.DBAccess.Pos.BusiManage.SavePosPay(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 断网保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "断网保存")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOfflinePosPay(byte[] lsData)
        {
            // Same decode-and-forward shape, aimed at SaveOfflinePosPay.
            return Soldafen.Service.DBAccess.Pos.BusiManage.SaveOfflinePosPay(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 订金收取
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "订金收取")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDepositIn(byte[] lsData)
        {
            // Forwards to Pos.SaveDepositIn.
            return Soldafen.Service.DBAccess.Pos.BusiManage.SaveDepositIn(TWays.Utils.DecompressionList(lsData));
        }
        
        /// <summary>
        /// 订金返还
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "订金返还")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveDepositOut(byte[] lsData)
        {
            // Same pattern for SaveDepositOut.
            return Soldafen.Service.DBAccess.Pos.BusiManage.SaveDepositOut(TWays.Utils.DecompressionList(lsData));
        }

        #region 银行存款

        /// <summary>
        /// 删除组织存款单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除组织存款单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DeleteOD(byte[] lsData)
        {
            // Pos forwarder for DeleteOD.
            return Soldafen.Service.DBAccess.Pos.BusiManage.DeleteOD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 保存组织存款单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存组织存款单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveOD(byte[] lsData)
        {
            // Same pattern for SaveOD.
            return Soldafen.Service.DBAccess.Pos.BusiManage.SaveOD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 审核组织存款单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "审核组织存款单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string AuditOD(byte[] lsData)
        {
            // Same pattern for AuditOD.
            return Soldafen.Service.DBAccess.Pos.BusiManage.AuditOD(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 回退组织存款单
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "回退组织存款单")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ReturnOD(byte[] lsData)
        {
            // Same pattern for ReturnOD.
            return Soldafen.Service.DBAccess.Pos.BusiManage.ReturnOD(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion
        #endregion

    #region EcSale
        #region EC渠道管理
        /// <summary>
        /// EC销售数据导入
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "EC销售数据导入")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ImportECSales(byte[] lsData)
        {
            // EcSale-module forwarder; the whole import list arrives as one compressed payload.
            return Soldafen.Service.DBAccess.EcSale.BusiManage.ImportECSales(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// EC退货数据导入
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "EC退货数据导入")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ImportECRet(byte[] lsData)
        {
            // Same pattern for ImportECRet.
            return Soldafen.Service.DBAccess.EcSale.BusiManage.ImportECRet(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// EC捆绑商品导入
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "EC捆绑商品导入")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string ImportECPkg(byte[] lsData)
        {
            // Same pattern for ImportECPkg.
            return Soldafen.Service.DBAccess.EcSale.BusiManage.ImportECPkg(TWays.Utils.DecompressionList(lsData));
        }
        #endregion
        #endregion

        #region 线上订单
        #region 饿了么
        /// <summary>
        /// 饿了么订单、退单保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "饿了么订单、退单保存")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveAgreeOrRefuseElmOrder(byte[] lsData)
        {
            // OnlineOrder-module forwarder; the module's string is returned as-is.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SaveAgreeOrRefuseElmOrder(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 饿了么退单收到货并退款
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "饿了么退单收到货并退款")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveAgreeElmRefundOrder(byte[] lsData)
        {
            // Same pattern for SaveAgreeElmRefundOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SaveAgreeElmRefundOrder(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 美团
        /// <summary>
        /// 美团订单、退单保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "美团订单、退单保存")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveAgreeOrRefuseMtOrder(byte[] lsData)
        {
            // Same pattern for SaveAgreeOrRefuseMtOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SaveAgreeOrRefuseMtOrder(TWays.Utils.DecompressionList(lsData));
        }

        /// <summary>
        /// 美团退单收到货并退款
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "美团退单收到货并退款")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveAgreeMtRefundOrder(byte[] lsData)
        {
            // Same pattern for SaveAgreeMtRefundOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SaveAgreeMtRefundOrder(TWays.Utils.DecompressionList(lsData));
        }
        #endregion

        #region 抖音
        /// <summary>
        /// 抖音订单保存
        /// </summary>
        /// <param name="lsData"></param>
        /// <returns></returns>
        [WebMethod(Description = "抖音订单保存")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SaveAgreeOrRefuseDyOrder(byte[] lsData)
        {
            // The module's result is discarded.
            Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SaveAgreeOrRefuseDyOrder(TWays.Utils.DecompressionList(lsData));
            // "1" is returned whenever the call above completes; a failure surfaces only as an
            // exception, never as a different return value.
            return "1";
        }
        #endregion

        #region Redis缓存
        /// <summary>
        /// 根据Redis的KEY返回VALUE
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [WebMethod(Description = "根据Redis的KEY返回VALUE")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string GetRedisValue(string key)
        {
            // Plain string key, no compression; passed through to OnlineOrder.GetRedisValue.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.GetRedisValue(key);
        }

        /// <summary>
        /// 设置Redis的KEY,VALUE
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        [WebMethod(Description = "设置Redis的KEY,VALUE")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string SetRedisValue(string key, string value)
        {
            // Key and value go to the module unchanged, and its reply string is returned.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.SetRedisValue(key,value);
        }

        /// <summary>
        /// 判断Redis的KEY是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [WebMethod(Description = "判断Redis的KEY是否存在")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string RedisKeyExists(string key)
        {
            // The module answers as a string, not a bool.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.RedisKeyExists(key);
        }

        /// <summary>
        /// 删除Redis的KEY
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        [WebMethod(Description = "删除Redis的KEY")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string RedisKeyDelete(string key)
        {
            // Forwards the key to OnlineOrder.RedisKeyDelete.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.RedisKeyDelete(key);
        }
        #endregion

        /// <summary>
        /// 验券准备
        /// </summary>
        /// <param name="orgId">门店</param>
        /// <param name="shortLink">分享码</param>
        /// <returns></returns>
        [WebMethod(Description = "验券准备")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DyPrepare(string orgId, string shortLink)
        {
            // Takes plain strings rather than a compressed list; orgId and shortLink pass straight
            // to the module.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.DyPrepare(orgId, shortLink);
        }

        /// <summary>
        /// 验券
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="verify_token"></param>
        /// <param name="encrypted_codes"></param>
        /// <returns></returns>
        [WebMethod(Description = "验券")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DyVerify(string orgId, string verify_token, string encrypted_codes)
        {
            // The three strings go to OnlineOrder.DyVerify unchanged.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.DyVerify(orgId, verify_token, encrypted_codes);
        }

        /// <summary>
        /// 撤销核销
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="verify_id"></param>
        /// <param name="certificate_id"></param>
        /// <returns></returns>
        [WebMethod(Description = "撤销核销")]
        [SoapHeader("msgSoap", Direction = SoapHeaderDirection.InOut)]
        public string DyCancel(string orgId, string verify_id, string certificate_id)
        {
            // Same plain-string forwarding for DyCancel.
            return Soldafen.Service.DBAccess.OnlineOrder.BusiManage.DyCancel(orgId, verify_id, certificate_id);
        }
        #endregion

        #region 饿了么
        #region 订单API
        /// <summary>
        /// 调用饿了么API
        /// </summary>
        /// <param name="cmd">命令分类</param>
        /// <param name="version">API版本</param>
        /// <param name="timestamp">当前时间衳（单位：秒)</param>
        /// <param name="ticket">调用token</param>
        /// <param name="source">应用ID</param>
        /// <param name="sign">签名</param>
        /// <param name="encrypt">加密方式</param>
        /// <param name="body">加密内容</param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string ElmCallAPI(string cmd, string version, string timestamp, string ticket,
                                    string source, string sign, string encrypt, string body, string guid)
        {
            // Has no WebMethod attribute, so ASMX does not publish it; only direct calls reach it.
            // The anonymous object makes the JSON keys equal the parameter names; guid is left out
            // of the JSON and used as the tag instead.
            string input_para = JsonConvert.SerializeObject(new { cmd, version, timestamp, ticket, source, sign, encrypt, body });
            // The log file name is ElmCallAPI plus today's date in yyyy-MM-dd form under
            // ElmServiceLog, one file per day. The InParam and OutParam lines of one call share
            // the guid tag.
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[InParam-" + guid + "]" + input_para);
            // The manager call sits between the two log writes, so a call that throws leaves only
            // the InParam line.
            string output_para = Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.ElmCallAPI(cmd, version, timestamp, ticket, source, sign, encrypt, body, guid);
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[OutParam-" + guid + "]" + output_para);
            // The manager's output is returned exactly as logged.
            return output_para;
        }
        /// <summary>
        /// 调用API(适用订单API操作)
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="jo"></param>
        /// <param name="source"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string ElmCreate(string cmd, JObject jo, string source, string guid)
        {
            // The JSON here includes guid and the JObject, unlike ElmCallAPI, and the line goes to
            // the same daily ElmCallAPI file, so both methods' entries mix there.
            string input_para = JsonConvert.SerializeObject(new { cmd, source, guid, jo });
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[InParam-" + guid + "]" + input_para);
            // Calls the manager's Create, not ElmCallAPI, with the JObject passed unchanged.
            string output_para = Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.Create(cmd,jo, source, guid);
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[OutParam-" + guid + "]" + output_para);
            // Returns the same string written to the OutParam line.
            return output_para;
        }

        /// <summary>
        /// 调用饿了么API(写接口)
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="version"></param>
        /// <param name="timestamp"></param>
        /// <param name="ticket"></param>
        /// <param name="source"></param>
        /// <param name="sign"></param>
        /// <param name="encrypt"></param>
        /// <param name="body"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string ElmCallAPIWrite(string cmd, string version, string timestamp, string ticket,
                                    string source, string sign, string encrypt, string body, string guid)
        {
            // Logs like ElmCallAPI, under the same file name prefix, so read and write calls share
            // one daily log.
            string input_para = JsonConvert.SerializeObject(new { cmd, version, timestamp, ticket, source, sign, encrypt, body });
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[InParam-" + guid + "]" + input_para);
            // Forwards to ElmCallAPIWrite; the InParam entry is written before it runs.
            string output_para = Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.ElmCallAPIWrite(cmd, version, timestamp, ticket, source, sign, encrypt, body, guid);
            Utils.SaveLog("ElmServiceLog", "ElmCallAPI" + DateTime.Now.ToString("yyyy-MM-dd"), "[OutParam-" + guid + "]" + output_para);
            // The output is logged before it is returned, matched by guid.
            return output_para;
        }

        /// <summary>
        /// 调用饿了么API(读接口)
        /// </summary>
        /// <returns></returns>
        public string ElmCallAPIRead()
        {
            // No parameters and no logging, unlike the two calls above.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.ElmCallAPIRead();
        }

        /// <summary>
        /// 饿了么退换单订阅
        /// </summary>
        /// <param name="orderId">订单ID</param>
        /// <returns></returns>
        public string GetElmOrder(string orderId,string brandId)
        {
            // Overload taking brandId; the call with one argument resolves to the single-parameter
            // overload below.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.GetSaveOrder(orderId, brandId);
        }

        /// <summary>
        /// 饿了么订单订阅
        /// </summary>
        /// <param name="orderId">订单ID</param>
        /// <returns></returns>
        public string GetElmOrder(string orderId)
        {
            // Single-argument form; the manager's GetSaveOrder overload runs without a brand.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.GetSaveOrder(orderId);
        }

        /// <summary>
        /// android端调用饿了么退换单接口
        /// </summary>
        /// <param name="sheetCode">店内订单编号</param>
        /// <param name="reason">拒绝原因</param>
        /// <returns></returns>
        public string ElmBatchOrderReverse(string sheetCode,string reason)
        {
            // sheetCode and reason pass through unchanged to BatchOrderReverse.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchOrderReverse(sheetCode, reason);
        }
        #endregion

        #region 批量任务
        /// <summary>
        /// 按订单完成的时间批量拉取订单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="orgCodes">门店编码集合,使用","分隔</param>
        /// <param name="orderStatus">订单状态</param>
        /// <returns></returns>
        public string ElmBatchGetOrderByTime(string startTime, string endTime, string orgCodes = "", string orderStatus = "")
        {
            // orgCodes and orderStatus default to "", so a caller can pass only the time range.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderByTime(startTime, endTime, orgCodes, orderStatus);
        }

        /// <summary>
        /// 按订单商户门店维度批量拉取订单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="orgCode">门店编码</param>
        /// <param name="orderStatus">订单状态</param>
        /// <returns></returns>
        public string ElmBatchGetOrderByShopAndTime(string startTime, string endTime, string orgCode, string orderStatus = "")
        {
            // orgCode is required here, and only orderStatus is optional.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderByShopAndTime(startTime, endTime, orgCode, orderStatus);
        }

        /// <summary>
        /// 按订单状态变化时间批量拉取退换单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="orgCodes">门店编码集合,使用","分隔</param>
        /// <returns></returns>
        public string BatchGetOrderReverseOrderByTime(string startTime, string endTime, string orgCodes = "")
        {
            // With two or three arguments this overload is chosen; the six-argument form further
            // down takes credentials first.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseOrderByTime(startTime, endTime, orgCodes);
        }

        /// <summary>
        /// 按订单商户门店维度批量拉取退换单
        /// </summary>
        /// <param name="startTime">开始时间</param>
        /// <param name="endTime">结束时间</param>
        /// <param name="orgCode">门店编码</param>
        /// <returns></returns>
        public string BatchGetOrderReverseOrderByShopTime(string startTime, string endTime, string orgCode)
        {
            // Three-argument form; the six-argument overload below takes appID, appSecret and
            // accessToken first.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseOrderByShopTime(startTime, endTime, orgCode);
        }

        /// <summary>
        /// android调用批量订单拉取订阅
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="brandId"></param>
        /// <returns></returns>
        public string ElmBatchGetSaveOrder(string orderId,string brandId)
        {
            // Forwards to BatchGetSaveOrder with the order and brand ids as given.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetSaveOrder(orderId, brandId);
        }

        /// <summary>
        /// android调用按时间批量拉取订单
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public string ElmBatchGetOrderReverseOrderByTime(string startTime, string endTime, string orgCodes)
        {
            // Calls BatchGetOrderReverseByTime, a different manager method from the one
            // BatchGetOrderReverseOrderByTime uses.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseByTime(startTime, endTime, orgCodes);
        }

        /// <summary>
        /// android端调用退换单订阅
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string ElmGetOrderReverse(string orderId)
        {
            // Forwards to GetSaveReverseOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.GetSaveReverseOrder(orderId);
        }

        /// <summary>
        /// 保存按订单ID批量获取订单
        /// </summary>
        /// <param name="orderIds"></param>
        /// <param name="brandId"></param>
        /// <returns></returns>
        public string ElmBatchGetSaveReverseOrder(string orderIds, string brandId)
        {
            // orderIds is one string; any splitting happens in the manager.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetSaveReverseOrder(orderIds, brandId);
        }

        /// <summary>
        /// android调用按订单商户门店获取订单接口
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        public string ElmBatchGetOrderReverseByShopTime(string startTime, string endTime, string orgCode)
        {
            // Forwards to BatchGetOrderReverseByShopTime with the three strings unchanged.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseByShopTime(startTime, endTime, orgCode);
        }

        /// <summary>
        /// 按订单完成的时间批量拉取订单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCodes"></param>
        /// <param name="orderStatus"></param>
        /// <returns></returns>
        public string BatchGetOrderByTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCodes = "", string orderStatus = "")
        {
            // Credential-taking variant; callers supply appID, appSecret and accessToken
            // explicitly, while ElmBatchGetOrderByTime above does not.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderByTime(appID, appSecret, accessToken, startTime, endTime, orgCodes, orderStatus);
        }

        /// <summary>
        /// 按订单状态变化时间批量拉取退换单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCodes"></param>
        /// <returns></returns>
        public string BatchGetOrderReverseOrderByTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCodes = "")
        {
            // Chosen when five or six arguments are given; a three-argument call picks the
            // overload without credentials.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseOrderByTime(appID, appSecret, accessToken, startTime, endTime, orgCodes);
        }

        /// <summary>
        /// 按订单商户门店维度批量拉取退换单
        /// </summary>
        /// <param name="appID"></param>
        /// <param name="appSecret"></param>
        /// <param name="accessToken"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="orgCode"></param>
        /// <returns></returns>
        public string BatchGetOrderReverseOrderByShopTime(string appID, string appSecret, string accessToken, string startTime, string endTime, string orgCode)
        {
            // Six arguments select this overload over the three-argument one.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.BatchGetOrderReverseOrderByShopTime(appID, appSecret, accessToken, startTime, endTime, orgCode);
        }
        #endregion

        #region 门店管理API
        #endregion
        #endregion

        #region 美团
        #region 订单API
        /// <summary>
        /// 调用美团API
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string MtCallAPI(string cmd, string data,string guid)
        {
            // String overload; a JObject argument selects the other MtCallAPI further down.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.MtCallAPI(cmd, data, guid);
        }

        /// <summary>
        /// 美团API(写入)
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string MtCallAPIWrite(string cmd, string data, string guid)
        {
            // Guid comes from the caller here; the two-argument overload below generates one.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.MtCallAPIWrite(cmd, data, guid);
        }

        /// <summary>
        /// 美团API(读取)
        /// </summary>
        /// <returns></returns>
        public string MtCallAPIRead()
        {
            // No parameters; forwarded directly.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.MtCallAPIRead();
        }

        /// <summary>
        /// 美团退单APP
        /// </summary>
        /// <param name="sheetCode"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        public string MtBatchOrderReverse(string sheetCode, string reason)
        {
            // Passes the sheet code and reason unchanged to BatchOrderReverse.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchOrderReverse(sheetCode, reason);
        }

        /// <summary>
        /// 美团订单订阅
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public string MtBatchGetSaveOrder(string orderId)
        {
            // The app id is fixed to the literal passed here, unlike MtBatchGetSaveOrderRefund,
            // which lets the caller override it.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetSaveOrder(orderId, "MT_APP_ID");
        }
        #endregion

        #region 批量任务
        #endregion
        #region 门店管理API

        /// <summary>
        /// 提供回调门店信息修改的URL
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="data"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        public string MtCallAPI(string cmd, JObject data, string guid)
        {
            // JObject overload: the static type of data decides which MtCallAPI is bound at
            // compile time.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.MtCallAPI(cmd, data, guid);
        }

        #endregion
        public string MtCallAPIWrite(string cmd, string data)
        {
            // The hyphens of the 36-character Guid string are removed, leaving 32 hex characters
            // as the tag for this call.
            String guid = Guid.NewGuid().ToString().Replace("-", "");
            // The three-argument MtCallAPIWrite gets the generated guid, so each call made through
            // this overload has its own identifier.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.MtCallAPIWrite(cmd, data, guid);
        }

        /// <summary>
        /// The appID default is compiled into each caller, so changing the literal here affects
        /// only callers that are rebuilt.
        /// </summary>
        public string MtBatchGetSaveOrderRefund(string orderId,string appID="MT_APP_ID")
        {
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetSaveOrderRefund(orderId, appID);
        }

        #region 内部API

        public string GetOrder(string orderId)
        {
            // Uses the fixed app id literal; GetOrderRefund below accepts an override.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.GetSaveOrder(orderId, "MT_APP_ID");
        }

        public string GetOrderRefund(string orderId,string appID="MT_APP_ID")
        {
            // Passes appID through, defaulting to the same literal as GetOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.GetSaveOrderRefund(orderId, appID);
        }
        #endregion

        #region 拉订单

        public string BatchGetOrderByShopDay(string orgCode, string operDate)
        {
            // The app id is fixed, and the day and shop are passed as given.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetOrderByShopDay(orgCode, operDate, "MT_APP_ID");
        }

        public string BatchGetAfterSaleOrdersByShopDay(string orgCode, string operDate)
        {
            // Same fixed app id as BatchGetOrderByShopDay.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetAfterSaleOrdersByShopDay(orgCode, operDate, "MT_APP_ID");
        }

        public string BatchGetAfterSaleOrdersByDay(string operDate, string orgCodes = "")
        {
            // orgCodes defaults to "", and the manager receives it before the app id.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetAfterSaleOrdersByDay(operDate, orgCodes, "MT_APP_ID");
        }

        public string BatchGetOrderByDay(string operDate, string orgCodes = "")
        {
            // Same argument order as BatchGetAfterSaleOrdersByDay.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetOrderByDay(operDate, orgCodes, "MT_APP_ID");
        }

        public string BatchGetOrderToday(string orgCodes = "")
        {
            // Only the shop codes vary; the date is chosen by the manager.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.BatchGetOrderToday(orgCodes, "MT_APP_ID");
        }

        public string GetOrderByShopDaySeq(string orgCode, string operDate, string daySeq)
        {
            // No app id is passed here, unlike the other Mt fetches in this region.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.GetOrderByShopDaySeq(orgCode, operDate, daySeq);
        }
        #endregion

        #region 刷新订单

        public string ElmRefreshOrderDetail(string orgId,string orderId)
        {
            // Forwards the org and order ids to the Elm manager.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.RefreshOrderDetail(orgId,orderId);
        }

        public string ElmRefreshReverseOrder(string orgId, string orderId)
        {
            // Same forwarding for the reverse order.
            return Soldafen.Service.DBAccess.OnlineOrder.ElmBusiManage.RefreshReverseOrder(orgId, orderId);
        }

        public string MtRefreshOrderDetail(string orgId, string orderId)
        {
            // Mt counterpart of ElmRefreshOrderDetail.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.RefreshOrderDetail(orgId, orderId);
        }

        public string MtRefreshOrderAfterSale(string orgId, string orderId)
        {
            // Mt counterpart of ElmRefreshReverseOrder.
            return Soldafen.Service.DBAccess.OnlineOrder.MtBusiManage.RefreshOrderAfterSale(orgId, orderId);
        }
        #endregion

        #endregion

    #region DroidAccess

        /// <summary>
        /// 限制反序列化时允许的类型
        /// </summary>
        private sealed class DroidTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Compared with Type.Namespace by exact match, so a type in System.Data.Common fails
            /// unless that namespace is added to the list.
            /// </summary>
            private static readonly string[] AllowedNamespaces = { "System", "System.Collections", "System.Collections.Generic", "System.Globalization", "System.Data", "System.Data.SqlTypes" };

            /// <summary>
            /// BinaryFormatter calls this for each type name in the stream. Returning normally
            /// accepts the type, and throwing aborts the whole Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // The assembly-qualified lookup with throwOnError false turns an unresolvable name
                // into null, which the next check rejects with the same message as a disallowed
                // type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("不允许反序列化的类型：" + typeName);
                }
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, recursively: object[][] reduces to
                // object, which passes.
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                // Only the core library and the assembly containing DataSet qualify. A type
                // elsewhere fails even when its namespace is on the list.
                if (type.Assembly != typeof(object).Assembly && type.Assembly != typeof(DataSet).Assembly)
                {
                    return false;
                }
                // Delegates and the two named helper types are refused even inside allowed
                // namespaces. StartsWith catches generic names, since Type.Name for
                // ComparisonComparer<T> reads ComparisonComparer`1.
                if (Array.IndexOf(AllowedNamespaces, type.Namespace) < 0
                    || typeof(Delegate).IsAssignableFrom(type)
                    || type.Name == "DelegateSerializationHolder"
                    || type.Name.StartsWith("ComparisonComparer"))
                {
                    return false;
                }
                // For a closed generic type each type argument must pass too: List<object> is
                // accepted because object is, while a List of a type from another assembly fails.
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsAllowed(arg))
                    {
                        return false;
                    }
                }
                // Reached only after the assembly, namespace, delegate and name checks and every
                // generic argument have passed.
                return true;
            }
        }

        /// <summary>   
        /// 将byte[]反序列化为对象   
        /// </summary>   
        /// <typeparam name="T">必须是可序列化的对象</typeparam>   
        /// <param name="bytes">要转换的字节数组</param>   
        /// <returns></returns>   
        public static T BytesToT<T>(byte[] bytes)
        {
            // A null array throws at bytes.Length before any stream work, and an empty one makes
            // Deserialize fail at end of stream.
            using (MemoryStream ms = new MemoryStream())
                {
                //将 byte[] 转成 Stream     
                ms.Write(bytes, 0, bytes.Length);
                BinaryFormatter formatter = new BinaryFormatter();
                // The binder is attached before reading, so every type named in the stream passes
                // through DroidTypeBinder. Position is then reset to 0 because Write left it at
                // the end; without the reset Deserialize would find no data.
                formatter.Binder = new DroidTypeBinder();
                // 读取内存流前，先设置流的初始位置     
                ms.Position = 0;

                // 将内存流转换为对象返回，使用时记得强制类型转换     
                object newobj = formatter.Deserialize(ms);
                    // The cast throws InvalidCastException when the stream's root object is a
                    // different type, for example a DataTable when DataSet is requested.
                    return (T)newobj;
            }
        }

        /// <summary>   
        /// 将一个对象序列化为byte[]   
        /// </summary>   
        /// <typeparam name="T">必须是可序列化的对象</typeparam>   
        /// <param name="obj">要转换的对象</param>   
        /// <returns></returns>   
        public static byte[] TToBytes<T>(T obj)
        {
            // No binder is used when writing; the type restriction applies only to reading.
            using (MemoryStream ms = new MemoryStream())
            {
                // BinaryFormatter requires obj and everything it references to be serializable, or
                // Serialize throws.
                BinaryFormatter formatter = new BinaryFormatter();

                // 这样ms里面就为序列化后的内容了    
                formatter.Serialize(ms, obj);

                // 转换为 byte[]     
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 将序列化为可压缩的Byte[]
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        public static byte[] ToByte(DataSet ds)
        {
            // Produces uncompressed BinaryFormatter bytes. DroidCompressionDataSet is the variant
            // that also compresses.
            return TToBytes(ds);
        }

        /// <summary>
        /// 将可压缩的Byte[]反序列化为一个DataSet
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static DataSet ToDataSet(byte[] bytes)
        {
            // Reads uncompressed bytes; feeding it compressed output from DroidCompressionDataSet
            // would fail in the binder or in the formatter.
            return BytesToT<DataSet>(bytes);
        }

        /// <summary>
        /// 压缩字符数组
        /// </summary>
        /// <param name="btData"></param>
        /// <returns></returns>
        public static byte[] CompressBytes(byte[] btData)
        {
            // Thin wrapper kept beside DeCompressBytes so the Droid helpers share one compression
            // routine.
            return TWays.ZipLib.Compress(btData);
        }

        /// <summary>
        /// 解压缩字节数组
        /// </summary>
        /// <param name="btData"></param>
        /// <returns></returns>
        public static byte[] DeCompressBytes(byte[] btData)
        {
            // Inverse of CompressBytes; both use ZipLib, so the two must stay paired.
            return TWays.ZipLib.Decompress(btData);
        }
        /// <summary>
        /// 压缩DataSet
        /// </summary>
        /// <param name="dsOriginal"></param>
        /// <returns></returns>
        public static byte[] DroidCompressionDataSet(DataSet dsOriginal)
        {
            // Serializes first, then compresses. DroidDecompressionDataSet undoes these steps in
            // the opposite order.
            return CompressBytes(TToBytes(dsOriginal));
        }

        /// <summary>
        /// 解压缩DataSet
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static DataSet DroidDecompressionDataSet(byte[] bytes)
        {
            // Decompresses, then deserializes through DroidTypeBinder, expecting a DataSet at the
            // root.
            return BytesToT<DataSet>(DeCompressBytes(bytes));
        }

        /// <summary>
        /// 压缩List
        /// </summary>
        /// <param name="lsObject"></param>
        /// <returns></returns>
        public static byte[] DroidCompressionList(List<object> lsObject)
        {
            // Serialize-then-compress, the format DroidDecompressionList expects.
            return CompressBytes(TToBytes(lsObject));
        }

        /// <summary>
        /// 解压缩List
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static List<object> DroidDecompressionList(byte[] bytes)
        {
            // The root must be List<object>. The binder then checks each element type named in the
            // stream, so a DataTable element passes while a type from another assembly stops the
            // read.
            return BytesToT<List<object>>(DeCompressBytes(bytes));
        }

        #region DataAccess
        #region Query DataSet

        /// <summary>
        /// 执行一条查询SQL,返回压缩的DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回压缩的DataSet")]
        public byte[] DroidQueryCompress(string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Droid variant of QueryCompress; database resolution is the same.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    DataSet dsResult = new DataSet();
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    // Encoded with BinaryFormatter plus ZipLib instead of CompressionDataSet, so
                    // the client decodes with the Droid pair.
                    return DroidCompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回压缩的DataSet
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回压缩的DataSet")]
        public byte[] DroidQueryMoreCompress(string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // Same resolution step as QueryMoreCompress.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    DataSet dsResult = new DataSet();
                    dataAccess.Query(dsResult, SqlText, Params);
                    // The multi-statement result is encoded in the Droid format.
                    return DroidCompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询SQL,返回压缩的DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询SQL,返回压缩的DataSet,结果存入类型化数据集")]
        public byte[] DroidQueryDataSetCompress(DataSet dsResult, string TableName, string SqlText, object[] Params, string DbType, string DbConn)
        {
            // The caller's DataSet is filled as in QueryDataSetCompress.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    dataAccess.Query(dsResult, TableName, SqlText, Params);
                    // The Droid encoding of the caller's own set, including any tables it already
                    // held.
                    return DroidCompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行多条查询SQL,返回压缩的DataSet,结果存入类型化数据集
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行多条查询SQL,返回压缩的DataSet,结果存入类型化数据集")]
        public byte[] DroidQueryMoreDataSetCompress(DataSet dsResult, string[] SqlText, object[][] Params, string DbType, string DbConn)
        {
            // Same as QueryMoreDataSetCompress up to the encoding step.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    dataAccess.Query(dsResult, SqlText, Params);
                    // Encoded with DroidCompressionDataSet after all statements have run.
                    return DroidCompressionDataSet(dsResult);
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行一条查询Blob数据的SQL,返回压缩的byte[]
        /// </summary>
        /// <param name="SqlText"></param>
        /// <param name="Params"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行一条查询Blob数据的SQL,返回压缩的byte[]")]
        public byte[] DroidQueryLobCompress(string SqlText, object[] Params, string DbType, string DbConn)
        {
            // Blob query for the Droid clients.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Same ZipLib blob compression as QueryLobCompress, with no BinaryFormatter
                    // layer, so both client families decode it alike.
                    return TWays.ZipLib.Compress(dataAccess.QueryLob(SqlText, Params));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion
        #region ExecuteStoredProcedure

        /// <summary>
        /// 执行无参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行无参存储过程,返回压缩的数据集")]
        public byte[] DroidSpExecuteCompress(string SpName, string DbType, string DbConn)
        {
            // Droid counterpart of SpExecuteCompress.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // The procedure's DataSet is encoded in the Droid format.
                    return DroidCompressionDataSet(dataAccess.SpExecute(SpName));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行有参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行有参存储过程,返回压缩的数据集")]
        public byte[] DroidSpExecuteParamsCompress(ref DataSet Params, string DbType, string DbConn)
        {
            // Params is ref, so its post-call state is returned to the client next to the
            // compressed result.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Droid encoding of the result; the ref Params travels back separately in the
                    // SOAP response.
                    return DroidCompressionDataSet(dataAccess.SpExecute(Params));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        /// <summary>
        /// 执行数组参存储过程,返回压缩的数据集
        /// </summary>
        /// <param name="SpName"></param>
        /// <param name="ParamsValue"></param>
        /// <returns></returns>
        [WebMethod(Description = "执行数组参存储过程,返回压缩的数据集")]
        public byte[] DroidSpExecuteArrayCompress(DataSet Params, string[][] ParamsValue, string DbType, string DbConn)
        {
            // Params is not ref here, so changes to it do not return.
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    dataAccess.Open();
                    // Droid encoding of the array-parameter procedure's result.
                    return DroidCompressionDataSet(dataAccess.SpExecute(Params, ParamsValue));
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion
        #region SaveData

        /// <summary>
        /// 保存实体,实体参数内容压缩
        /// </summary>
        /// <param name="lsEntity"></param>
        /// <returns></returns>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int DroidSaveEntityCompress(byte[] lsEntity, string DbType, string DbConn)
        {
            // Droid counterpart of SaveEntityCompress.
            ConfigDbConn(DbType, DbConn);

            try
            {
                // Decoded before any provider exists, so a payload DroidTypeBinder rejects, an
                // empty list or a non-DataTable first element fails without opening a connection.
                DataTable dt = (DataTable)DroidDecompressionList(lsEntity)[0];
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    Entity en = new Entity(dt);
                    //事务开始
                    dataAccess.Open(true);
                    // Save runs inside the Open(true) transaction, and its count is returned after
                    // Complete.
                    int retVal = en.Save(dataAccess);
                    //事务提交
                    dataAccess.Complete();

                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion

        #region 销售管理
        
        /// <summary>
        /// Unlike DroidSaveEntityCompress, this method decodes the payload after Open(true), so a
        /// bad payload fails while the transaction is open and Complete is skipped.
        /// </summary>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int DroidSaveOrder(byte[] lsEntity, string DbType, string DbConn)
        {
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    // The preset 1 is replaced by Save's result before the return.
                    int retVal = 1;
                    //事务开始
                    dataAccess.Open(true);
                    // Decodes with the Droid format, takes element 0 as a DataTable and saves it
                    // through Entity in one expression. An empty list throws here and is wrapped
                    // below.
                    retVal = new Entity((DataTable)DroidDecompressionList(lsEntity)[0]).Save(dataAccess);
                    //事务提交
                    dataAccess.Complete();

                    // Returned only after Complete, so the count corresponds to a committed save.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion

        #region 物流配送

        /// <summary>
        /// Same decode-inside-transaction shape as DroidSaveOrder.
        /// </summary>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int DroidSaveDI(byte[] lsEntity, string DbType, string DbConn)
        {
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    int retVal = 1;
                    //事务开始
                    dataAccess.Open(true);
                    // Element 0 must be a DataTable; the cast fails for any other type and the
                    // error reaches the catch.
                    retVal = new Entity((DataTable)DroidDecompressionList(lsEntity)[0]).Save(dataAccess);
                    //事务提交
                    dataAccess.Complete();

                    // Save's count, returned after Complete.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }

        #endregion

        #region  盘点调整管理
        /// <summary>
        /// Same shape as DroidSaveOrder, with the decoded table held in a local before saving.
        /// </summary>
        [WebMethod(Description = "保存实体,实体参数内容压缩")]
        public int DroidSavePD(byte[] lsEntity, string DbType, string DbConn)
        {
            ConfigDbConn(DbType, DbConn);

            try
            {
                using (IDataAccess dataAccess = DbFactory.GetDbAccess(this._DbType, this._DbConn))
                {
                    int retVal = 1;
                    //事务开始
                    dataAccess.Open(true);
                    // Decoding happens after Open(true); a binder rejection ends the call before
                    // Save.
                    DataTable dt = (DataTable)DroidDecompressionList(lsEntity)[0];
                    // The Entity is built from the decoded table and saved in the open
                    // transaction.
                    retVal = new Entity(dt).Save(dataAccess);

                    //事务提交
                    dataAccess.Complete();

                    // The row count Save reported, returned after the commit.
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // Decode, cast and save failures all arrive as the same Server fault.
                throw new System.Web.Services.Protocols.SoapException("{*[" + ex.Message + "]*}", new XmlQualifiedName("Server"));
            }
        }
        #endregion
    #endregion
        #endregion

    
    }
}
