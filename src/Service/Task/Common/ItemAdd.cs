/*
 * Validates a JSON list of product records and writes each one as a style plus an item row through
 * SQL merge templates. Process does the work in two passes over the same array: a validation pass
 * that stops at the first bad record, then a write pass run on one database connection. Between
 * the passes it keeps one in-memory snapshot of the reference tables (categories, brands,
 * suppliers, base codes, purchase types, dictionaries, colors, sizes). The write pass reads IDs
 * from that snapshot by row index [0], so it depends on the first pass having found every match.
 * The outcome is left in Result as a code/message response, and the method returns true only after
 * the write pass finishes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using Soldafen.Service.DBAccess;
using TWays.Core.DBAccess;
using TWays;
using TWays.Core;
using TWays.Data;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace Soldafen.Service.Task.Common
{
    //商品资料新增
    public class ItemAdd : Api.Task.IApi, IDisposable
    {
        /// <summary>
        /// Holds the response text built by BusiManage.ResponseResult; it is overwritten at each
        /// failure point and on success, so after Process it describes the first error met or the
        /// final success.
        /// </summary>
        private string _Result;
        private string _LogDir;
        private string _LogFileName;
        private string _ErrLogFileName;
        /// <summary>
        /// "0" turns normal logging off in SaveLog; any other value, including the default null,
        /// leaves it on.
        /// </summary>
        private string _LogLevel;
        private string _ErrLogLevel;


        /// <summary>
        /// Starting with an empty string means Result reads "" rather than null if it is read
        /// before Process runs.
        /// </summary>
        public ItemAdd()
        {
            _Result = "";
        }

        #region IApi 成员

        /// <summary>
        /// The caller reads the response from here after Process returns; the return value says
        /// only whether the write pass finished.
        /// </summary>
        public string Result
        {
            get
            {
                return _Result;
            }
            set
            {
                _Result = value;
            }
        }

        /// <summary>
        /// The getter always returns this fixed relative folder, so every log written by this class
        /// goes to it whatever was assigned.
        /// </summary>
        public string LogDir
        {
            get
            {
                return "ApiServiceLog\\ItemAdd";
            }
            set
            {
                _LogDir = value;
            }
        }

        /// <summary>
        /// The name is built again on each read from the current date, so logs roll over to a new
        /// file per day, for example "ItemAdd" followed by the yyyy-MM-dd date.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return "ItemAdd" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _LogFileName = value;
            }
        }

        /// <summary>
        /// Uses the same daily naming as LogFileName with an "Err" prefix, so normal and error logs
        /// for one day are separate files in the same folder.
        /// </summary>
        public string ErrLogFileName
        {
            get
            {
                return "ErrItemAdd" + DateTime.Now.ToString("yyyy-MM-dd");
            }
            set
            {
                _ErrLogFileName = value;
            }
        }

        /// <summary>
        /// Compared against "0" in SaveLog; null and every other string enable logging.
        /// </summary>
        public string LogLevel
        {
            get
            {
                return _LogLevel;
            }
            set
            {
                _LogLevel = value;
            }
        }

        public string ErrLogLevel
        {
            get
            {
                return _ErrLogLevel;
            }
            set
            {
                _ErrLogLevel = value;
            }
        }

        /// <summary>
        /// Logging is skipped only when the level is exactly "0"; an unset level still writes.
        /// </summary>
        public void SaveLog(string message)
        {
            if (_LogLevel != "0")
            {
                Utils.SaveLog(LogDir, LogFileName, message);
            }
        }

        /// <summary>
        /// Gated by ErrLogLevel in the same way, but it writes to the error file name.
        /// </summary>
        public void SaveErrLog(string message)
        {
            if (_ErrLogLevel != "0")
            {
                Utils.SaveLog(LogDir, ErrLogFileName, message);
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a single-quoted literal, both in
        /// DataTable.Select filters and in the formatted SQL, for example O'Neil becomes O''Neil;
        /// null is passed back unchanged.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /*
       {  
            "DATA" : 
            { 
                "itemList" : [ 
                { 
                    "styleCode":"示例", 
                    "styleName":"示例", 
                    "itemCode":"100000000005", 
                    "itemName":"示例DB052", 
                    "cateCode":"10001001", 
                    "brandCode":"10010001", 
                    "supCode":"10030001", 
                    "unitCode":"10010001", 
                    "spec":"10", 
                    "purtypeCode":"10040001", 
                    "itemStatus":"10311001", 
                    "itemType":"10311001", 
                    "year":"2015", 
                    "season":"4", 
                    "colorCode":"3578", 
                    "sizeCode":"0623", 
                    "barcode":"2321312312", 
                    "inPrice":"21", 
                    "transPrice":"22", 
                    "basePrice":"23", 
                    "salePrice":"24", 
                    "standPrice":"25", 
                    "vipPrice":"26", 
                    "memo":"脚型设计，时尚靓丽", 
                    "sapAttr1":"" 
                },{ 
                    "styleCode":"示例", 
                    "styleName":"示例", 
                    "itemCode":"100000000006", 
                    "itemName":"示例DB055", 
                    "cateCode":"10001001", 
                    "brandCode":"10010001", 
                    "supCode":"10030001", 
                    "unitCode":"10010001", 
                    "spec":"10", 
                    "purtypeCode":"10040001", 
                    "itemStatus":"10311001", 
                    "itemType":"10311001", 
                    "year":"2015", 
                    "season":"4", 
                    "colorCode":"3578", 
                    "sizeCode":"0623", 
                    "barcode":"2321312312", 
                    "inPrice":"21", 
                    "transPrice":"22", 
                    "basePrice":"23", 
                    "salePrice":"24", 
                    "standPrice":"25", 
                    "vipPrice":"26", 
                    "memo":"脚型设计，时尚靓丽", 
                    "sapAttr1":"" 
                } 
                ] 
            } 
        } 
        */
        public bool Process(object param)
        {
            // Entry point: isSuccessful turns true only after the write pass calls Complete, while
            // isBizSuccessful tracks validation and decides whether the failure is logged at the
            // end.
            bool isSuccessful = false;
            string busiCode = string.Empty;
            // Starts true and is cleared by any failed check, either directly or through the ref
            // arguments of the BusiUtils checks.
            bool isBizSuccessful = true;
            string data = string.Empty;
            try
            {
                Hashtable hashtable = new Hashtable();
                // A Hashtable parameter must carry the JSON under the key "DATA"; if the key is
                // missing, ToString on null throws and the catch turns it into a 1009 response.
                // Any other object is used through its ToString.
                if (param.GetType() == hashtable.GetType())
                {
                    hashtable = param as Hashtable;
                    data = hashtable["DATA"].ToString();
                }
                else
                    data = param.ToString();
                // These early returns and the one for bad JSON leave the method inside the try, so
                // the end-of-method logging does not run for codes 1001 and 1002 raised here.
                if (string.IsNullOrEmpty(data))
                {
                    _Result = BusiManage.ResponseResult("1001", "参数[data]不能为空", "");
                    isBizSuccessful = false;
                    return isBizSuccessful;
                }

                // A null result means the text could not be read as a JSON object, and it is
                // answered with code 1002.
                Newtonsoft.Json.Linq.JObject jo_data = Utils.GetJsonObject(data);
                if (jo_data == null)
                {
                    _Result = BusiManage.ResponseResult("1002", "参数[data]的json格式不合法", "");
                    isBizSuccessful = false;
                    return isBizSuccessful;
                }
                if (isBizSuccessful)
                {

                    Sequence seq = new Sequence();
                    string createTime = TWays.Utils.SysDate;
                    // Every item row is written with this fixed creator ID; no creator value is
                    // read from the request.
                    string creator = "10000001"; //暂时写死
                    string modifier = "10000001";
                    //获取参数列表
                    string itemListStr = Utils.GetJsonValue(jo_data, "itemList", true);
                    // The itemList value is taken as text and re-parsed into a JArray later, after
                    // CheckIsNullDetails has had a chance to reject it and set _Result.
                    JArray itemList = null;


                    //检查参数
                    if (isBizSuccessful)
                    {
                        BusiUtils.CheckIsNullDetails(itemListStr, ref _Result, ref isBizSuccessful);
                    }
                    // Each reference table is loaded once here and filtered in memory for every
                    // item, so a list of any length costs the same number of lookup queries. Only
                    // colors and sizes are reloaded, when a new one is inserted.
                    if (isBizSuccessful)
                    {
                        //检查参数
                        DataSet dsCateIds = DataAdapter.Query(SqlText.selectBmItemCate);
                        DataSet dsBrandIds = DataAdapter.Query(SqlText.selectBmItemBrand);
                        DataSet dsSupIds = DataAdapter.Query(SqlText.selectBmSupplier);
                        DataSet dsBaseCodeInfo = DataAdapter.Query(string.Format(SqlText.selectBmBaseCodeInfo.ToUpper()));
                        DataSet dsPurtypeIds = DataAdapter.Query(SqlText.selectBmPurType);
                        DataSet dsDic1009 = DataAdapter.Query(string.Format(SqlText.selectGmSysDicInfo.ToUpper(), "1009"));
                        DataSet dsDic1031 = DataAdapter.Query(string.Format(SqlText.selectGmSysDicInfo.ToUpper(), "1031"));
                        DataSet dsColorIds = DataAdapter.Query(SqlText.selectBmColorInfo);
                        DataSet dsSizeIds = DataAdapter.Query(SqlText.selectBmSizeInfo);

                        #region

                        // Iterating Children casts every element to JObject, so an array element
                        // that is not an object throws and ends up as a 1009 response.
                        itemList = JArray.Parse(itemListStr);
                        //维度循环
                        foreach (JObject item in itemList.Children())
                        {
                            // Field reading is repeated in the write pass; a field added here must
                            // also be read there, or the two passes will disagree.
                            string styleCode = Utils.GetJsonValue(item, "styleCode", true);
                            string styleName = Utils.GetJsonValue(item, "styleName", true);
                            string itemCode = Utils.GetJsonValue(item, "itemCode", true);
                            string itemName = Utils.GetJsonValue(item, "itemName", true);
                            string cateCode = Utils.GetJsonValue(item, "cateCode", true);
                            string brandCode = Utils.GetJsonValue(item, "brandCode", true);
                            // Supplier and purchase type are fixed to "MR" whatever the request
                            // holds, so the supCode and purtypeCode fields in the JSON are never
                            // read.
                            string supCode = "MR";
                            string unitCode = Utils.GetJsonValue(item, "unitCode", true);
                            string spec = Utils.GetJsonValue(item, "spec", true);
                            string purtypeCode = "MR";
                            string itemStatus = Utils.GetJsonValue(item, "itemStatus", true);
                            // Item type and season are fixed values too, and year is the current
                            // calendar year as a string. All three are still checked against the
                            // reference tables below, so a missing entry such as the current year
                            // under TYPE_CODE 1010 fails every item.
                            string itemType = "10311001";
                            string year = System.DateTime.Now.Year.ToString();
                            string season = "3";
                            string colorCode = Utils.GetJsonValue(item, "colorCode", true);
                            // An empty or missing color, and likewise size, falls back to "MR".
                            // The write pass applies the same fallback, so both passes look up the
                            // same code.
                            if (string.IsNullOrEmpty(colorCode))
                            {
                                colorCode = "MR";
                            }
                            string sizeCode = Utils.GetJsonValue(item, "sizeCode", true);
                            if (string.IsNullOrEmpty(sizeCode))
                            {
                                sizeCode = "MR";
                            }
                            string barCode = Utils.GetJsonValue(item, "barcode", true);
                            string inPrice = Utils.GetJsonValue(item, "inPrice", true);
                            string transPrice = Utils.GetJsonValue(item, "transPrice", true);
                            string basePrice = Utils.GetJsonValue(item, "basePrice", true);
                            string salePrice = Utils.GetJsonValue(item, "salePrice", true);
                            string standPrice = Utils.GetJsonValue(item, "standPrice", true);
                            string vipPrice = Utils.GetJsonValue(item, "vipPrice", true);
                            string memo = Utils.GetJsonValue(item, "memo", true);
                            #region 新增

                            //检查参数

                            BusiUtils.CheckIsNullInput(styleCode, "1001", "参数[款号|styleCode]不能为空", ref _Result, ref isBizSuccessful);
                            // Each break leaves the foreach at the first failing record, so
                            // _Result reports only that record's first problem and later records
                            // are not checked.
                            if (!isBizSuccessful) break;

                            BusiUtils.CheckIsNullInput(styleName, "1001", "参数[款名称|styleName]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;

                            BusiUtils.CheckIsNullInput(itemCode, "1001", "参数[商品货号|itemCode]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;

                            BusiUtils.CheckIsNullInput(itemName, "1001", "参数[商品名称|itemName]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;

                            BusiUtils.CheckIsNullInput(cateCode, "1001", "参数[类别编码|cateCode]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            // The code goes through SqlValue because DataTable.Select filters also
                            // treat '' as an escaped quote; a match count of zero means an unknown
                            // category.
                            DataRow[] drCateIds = dsCateIds.Tables[0].Select("CATE_CODE = '" + SqlValue(cateCode) + "'");
                            if (drCateIds.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[类别编码|cateCode|" + cateCode + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(brandCode, "1001", "参数[品牌编码|brandCode]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            DataRow[] drBrandIds = dsBrandIds.Tables[0].Select("BRAND_CODE='" + SqlValue(brandCode) + "'");
                            if (drBrandIds.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[品牌编码|brandCode|" + brandCode + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // The fixed "MR" supplier must exist in the supplier table. Without it
                            // every request fails here, since the value does not come from the
                            // input.
                            DataRow[] drSupIds = dsSupIds.Tables[0].Select("SUP_CODE='" + supCode + "'");
                            if (drSupIds.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[供应商编码|supCode|" + supCode + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // Unit codes are kept in the shared base-code table, and TYPE_CODE
                            // 1001 narrows the match to units. An empty unitCode simply finds no
                            // row and is reported as not existing.
                            DataRow[] drCodeIds = dsBaseCodeInfo.Tables[0].Select("CODE_CODE='" + SqlValue(unitCode) + "' and TYPE_CODE='1001'");
                            if (drCodeIds.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[单位编码|unitCode|" + unitCode + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(spec, "1001", "参数[箱规|spec]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            // The box spec is only checked with Utils.CheckNumber; the text is
                            // later inserted into the SQL as given, not converted.
                            if (!Utils.CheckNumber(spec))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[箱规|spec]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // The same rule as the supplier applies: the fixed purchase type "MR"
                            // must already exist.
                            DataRow[] drPurtypeIds = dsPurtypeIds.Tables[0].Select("PURTYPE_CODE='" + purtypeCode + "'");
                            if (drPurtypeIds.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[采购员|purtypeCode|" + purtypeCode + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(itemStatus, "1001", "参数[商品状态|itemStatus]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            DataRow[] drDic1009 = dsDic1009.Tables[0].Select("DIC_CODE='" + SqlValue(itemStatus) + "'");
                            if (drDic1009.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[商品状态|itemStatus|" + itemStatus + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // The fixed item type is checked against dictionary 1031 and the item
                            // status against dictionary 1009, both loaded before the loop.
                            DataRow[] drDic1031 = dsDic1031.Tables[0].Select("DIC_CODE='" + itemType + "'");
                            if (drDic1031.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[商品类型|itemType|" + itemType + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // Year is matched by CODE_NAME, the display text such as the
                            // four-digit year, and season by CODE_CODE; both come from the
                            // base-code snapshot with their own TYPE_CODE.
                            DataRow[] drYears = dsBaseCodeInfo.Tables[0].Select("CODE_NAME='" + year + "' and TYPE_CODE='1010'");
                            if (drYears.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[年份|year|" + year + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            DataRow[] drSeasons = dsBaseCodeInfo.Tables[0].Select("CODE_CODE='" + season + "' and TYPE_CODE='1011'");
                            if (drSeasons.Length == 0)
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[季节|season|" + season + "]数据不存在", "");
                                isBizSuccessful = false;
                                break;
                            }

                            // Unknown colors are created rather than rejected, with the code used
                            // as both code and name. The table is then reloaded so the write pass
                            // can find the new COLOR_ID. The insert runs through DataAdapter, not
                            // the later connection, so it stays in place even if a later record
                            // fails validation.
                            DataRow[] drColorIds = dsColorIds.Tables[0].Select("COLOR_CODE='" + SqlValue(colorCode) + "'");
                            if (drColorIds.Length == 0)
                            {
                                //新增一个颜色
                                DataAdapter.Execute(string.Format(SqlText.MergeColorInfo, SqlValue(colorCode), SqlValue(colorCode), "1"));
                                dsColorIds = DataAdapter.Query(SqlText.selectBmColorInfo);
                            }

                            // Sizes follow the same create-and-reload path as colors and are
                            // looked up again in the write pass from the reloaded dsSizeIds.
                            DataRow[] drSizeIds = dsSizeIds.Tables[0].Select("SIZE_CODE='" + SqlValue(sizeCode) + "'");
                            if (drSizeIds.Length == 0)
                            {
                                //新增尺码
                                DataAdapter.Execute(string.Format(SqlText.MergeSizeInfo, SqlValue(sizeCode), SqlValue(sizeCode), "1"));
                                dsSizeIds = DataAdapter.Query(SqlText.selectBmSizeInfo);
                            }

                            // publishDate is optional: an absent or empty value passes, and only a
                            // present value must satisfy Utils.CheckDate. Whether it is empty also
                            // picks the SQL template in the write pass.
                            string publishDate = Utils.GetJsonValue(item, "publishDate", true);
                            if (!string.IsNullOrEmpty(publishDate))
                            {
                                if (!Utils.CheckDate(publishDate))
                                {
                                    _Result = BusiManage.ResponseResult("1001", "参数[上市日期|publishDate]数据不合法", "");
                                    isBizSuccessful = false;
                                    break;
                                }
                            }

                            // The barcode only has to be non-empty; it is not checked against
                            // existing items or against other records in the same list.
                            BusiUtils.CheckIsNullInput(barCode, "1001", "参数[条形码|barcode]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;

                            BusiUtils.CheckIsNullInput(inPrice, "1001", "参数[进价|inPrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            // Each of the six prices must be present and pass Utils.CheckNumber,
                            // in the order in, transfer, base, sale, stand, VIP; the first failure
                            // is the one reported.
                            if (!Utils.CheckNumber(inPrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[进价|inPrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(transPrice, "1001", "参数[配送价|transPrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            if (!Utils.CheckNumber(transPrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[配送价|transPrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(basePrice, "1001", "参数[批发价|basePrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            if (!Utils.CheckNumber(basePrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[批发价|basePrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(salePrice, "1001", "参数[零售价|salePrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            if (!Utils.CheckNumber(salePrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[零售价|salePrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(standPrice, "1001", "参数[吊牌价|standPrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            if (!Utils.CheckNumber(standPrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[吊牌价|standPrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            BusiUtils.CheckIsNullInput(vipPrice, "1001", "参数[会员价|vipPrice]不能为空", ref _Result, ref isBizSuccessful);
                            if (!isBizSuccessful) break;
                            if (!Utils.CheckNumber(vipPrice))
                            {
                                _Result = BusiManage.ResponseResult("1001", "参数[会员价|vipPrice]数据不合法", "");
                                isBizSuccessful = false;
                                break;
                            }

                            #endregion
                        }

                        // The write pass runs only when every record passed, so either no item
                        // statements run or all of them are attempted.
                        if (isBizSuccessful)
                        {
                            // All item and style statements share this one connection, and the
                            // using block disposes it even when an exception skips Complete.
                            using (IDataAccess dataAccess = DbFactory.GetDbAccess(Config._DefaultDbType, Config._DefaultDbConn))
                            {
                                // It is opened before the loop and Complete is reached only after
                                // every record's statements have run, so an exception on any
                                // record leaves the method without calling Complete.
                                dataAccess.Open(true);
                                // The second walk re-reads each record from the same JArray
                                // instead of keeping values from the first pass, so both passes
                                // must derive codes the same way.
                                foreach (JObject item in itemList.Children())
                                {
                                    #region 新增
                                    string styleCode = Utils.GetJsonValue(item, "styleCode", true);
                                    string styleName = Utils.GetJsonValue(item, "styleName", true);
                                    string itemCode = Utils.GetJsonValue(item, "itemCode", true);
                                    string itemName = Utils.GetJsonValue(item, "itemName", true);
                                    string cateCode = Utils.GetJsonValue(item, "cateCode", true);
                                    string brandCode = Utils.GetJsonValue(item, "brandCode", true);
                                    string supCode = "MR";
                                    string unitCode = Utils.GetJsonValue(item, "unitCode", true);
                                    string spec = Utils.GetJsonValue(item, "spec", true);
                                    string purtypeCode = "MR";
                                    string itemStatus = Utils.GetJsonValue(item, "itemStatus", true);
                                    string itemType = "10311001";
                                    string year = System.DateTime.Now.Year.ToString();
                                    string season = "3";
                                    string colorCode = Utils.GetJsonValue(item, "colorCode", true);
                                    if (string.IsNullOrEmpty(colorCode))
                                    {
                                        colorCode = "MR";
                                    }
                                    string sizeCode = Utils.GetJsonValue(item, "sizeCode", true);
                                    if (string.IsNullOrEmpty(sizeCode))
                                    {
                                        sizeCode = "MR";
                                    }
                                    string publishDate = Utils.GetJsonValue(item, "publishDate", true);
                                    string barCode = Utils.GetJsonValue(item, "barcode", true);
                                    string inPrice = Utils.GetJsonValue(item, "inPrice", true);
                                    string transPrice = Utils.GetJsonValue(item, "transPrice", true);
                                    string basePrice = Utils.GetJsonValue(item, "basePrice", true);
                                    string salePrice = Utils.GetJsonValue(item, "salePrice", true);
                                    string standPrice = Utils.GetJsonValue(item, "standPrice", true);
                                    string vipPrice = Utils.GetJsonValue(item, "vipPrice", true);
                                    string memo = Utils.GetJsonValue(item, "memo", true);
                                    string sapAttr1 = Utils.GetJsonValue(item, "sapAttr1", true);
                                    // Indexing [0] needs no guard here because the first pass
                                    // broke on any empty match. Where a code matches several rows,
                                    // the first row's ID is used.
                                    DataRow[] drCateIds = dsCateIds.Tables[0].Select("CATE_CODE = '" + SqlValue(cateCode) + "'");
                                    // TWays.Utils.ToString turns the stored ID into text, which is
                                    // then placed directly into the formatted SQL.
                                    string cateId = TWays.Utils.ToString(drCateIds[0]["CATE_ID"]);
                                    DataRow[] drBrandIds = dsBrandIds.Tables[0].Select("BRAND_CODE='" + SqlValue(brandCode) + "'");
                                    string brandId = TWays.Utils.ToString(drBrandIds[0]["BRAND_ID"]);
                                    DataRow[] drSupIds = dsSupIds.Tables[0].Select("SUP_CODE='" + supCode + "'");
                                    string supId = TWays.Utils.ToString(drSupIds[0]["SUP_ID"]);
                                    DataRow[] drCodeIds = dsBaseCodeInfo.Tables[0].Select("CODE_CODE='" + SqlValue(unitCode) + "' and TYPE_CODE='1001'");
                                    string unitId = TWays.Utils.ToString(drCodeIds[0]["CODE_ID"]);
                                    DataRow[] drPurtypeIds = dsPurtypeIds.Tables[0].Select("PURTYPE_CODE='" + purtypeCode + "'");
                                    string purtypeId = TWays.Utils.ToString(drPurtypeIds[0]["PURTYPE_ID"]);
                                    DataRow[] drYears = dsBaseCodeInfo.Tables[0].Select("CODE_NAME='" + year + "' and TYPE_CODE='1010'");
                                    string yearId = TWays.Utils.ToString(drYears[0]["CODE_ID"]);
                                    DataRow[] drSeasons = dsBaseCodeInfo.Tables[0].Select("CODE_CODE='" + season + "' and TYPE_CODE='1011'");
                                    string seasonId = TWays.Utils.ToString(drSeasons[0]["CODE_ID"]);
                                    DataRow[] drColorIds = dsColorIds.Tables[0].Select("COLOR_CODE='" + SqlValue(colorCode) + "'");
                                    string colorId = TWays.Utils.ToString(drColorIds[0]["COLOR_ID"]);
                                    DataRow[] drSizeIds = dsSizeIds.Tables[0].Select("SIZE_CODE='" + SqlValue(sizeCode) + "'");
                                    string sizeId = TWays.Utils.ToString(drSizeIds[0]["SIZE_ID"]);


                                    // The style is merged first, with the code doubling as nothing
                                    // but its own key, so that its STYLE_ID can be read back and
                                    // stored on the item. Records that share a styleCode reuse the
                                    // same style row.
                                    dataAccess.Execute(string.Format(SqlText.MergeItemStyleInfo.ToUpper(), SqlValue(styleCode), SqlValue(styleName), "1"));
                                    // This lookup binds styleCode as a parameter instead of
                                    // formatting it in, which is why SqlValue is not applied. It
                                    // runs on the same connection as the merge so it sees the row
                                    // just written.
                                    string styleId = dataAccess.QueryScalar("SELECT STYLE_ID FROM BM_ITEM_STYLE WHERE STYLE_CODE = :1", styleCode);
                                    string SQL_InsertItemInfo = string.Empty;
                                    // ToUpper is applied to the template before Format, so the
                                    // inserted values keep their own case while the template text
                                    // is upper-cased. Both templates take the same 25 arguments,
                                    // with publishDate in slot 14.
                                    if (!string.IsNullOrEmpty(publishDate))
                                    {
                                        SQL_InsertItemInfo = string.Format(SqlText.MergeItemInfo.ToUpper(), SqlValue(itemCode), SqlValue(itemName), cateId, brandId, supId, unitId, SqlValue(spec), purtypeId, SqlValue(itemStatus), itemType, yearId, seasonId, colorId, sizeId, SqlValue(publishDate), SqlValue(barCode), SqlValue(inPrice), SqlValue(transPrice), SqlValue(basePrice), SqlValue(salePrice), SqlValue(standPrice), SqlValue(vipPrice), styleId, creator, SqlValue(sapAttr1));
                                    }
                                    else
                                    {
                                        // The template without a publish date still gets an empty
                                        // string in slot 14, which keeps the argument positions
                                        // the same as in the dated version.
                                        SQL_InsertItemInfo = string.Format(SqlText.MergeItemInfoNoPublishDate.ToUpper(), SqlValue(itemCode), SqlValue(itemName), cateId, brandId, supId, unitId, SqlValue(spec), purtypeId, SqlValue(itemStatus), itemType, yearId, seasonId, colorId, sizeId, "", SqlValue(barCode), SqlValue(inPrice), SqlValue(transPrice), SqlValue(basePrice), SqlValue(salePrice), SqlValue(standPrice), SqlValue(vipPrice), styleId, creator, SqlValue(sapAttr1));
                                    }
                                    // Each record's style merge and item merge run back to back,
                                    // so a failure on record n throws after records before it have
                                    // already been executed on this connection.
                                    dataAccess.Execute(SQL_InsertItemInfo);

                                    #endregion
                                }
                                // Only after Complete are isSuccessful and the success response
                                // set; an exception before this point leaves isSuccessful false.
                                dataAccess.Complete();
                                isSuccessful = true;
                                _Result = BusiManage.ResponseResult("0000", "成功", "");
                            }
                            seq = null;
                        }


                        #endregion

                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, whether from a missing DATA key, a non-object array element or a
                // database error, becomes code 1009 with the exception message in the response.
                _Result = BusiManage.ResponseResult("1009", "系统级别异常:" + ex.Message, "");
                isBizSuccessful = false;
            }
            // Validation failures from the loop and caught exceptions are written to both the
            // daily log and the error log. These writes call Utils.SaveLog directly, so LogLevel
            // and ErrLogLevel do not suppress them.
            if (!isBizSuccessful)
            {
                Soldafen.Service.Utils.SaveLog(LogDir, LogFileName, _Result);
                Soldafen.Service.Utils.SaveLog(LogDir, ErrLogFileName, _Result);
            }
            // A false return can come from an early 1001/1002 response, a validation break, or an
            // exception; Result tells them apart.
            return isSuccessful;
        }

        #endregion IApi 成员

        #region IDisposable 成员

        /// <summary>
        /// Holds no unmanaged state, so Dispose only suppresses finalization and can be called any
        /// number of times.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable 成员


    }
}
