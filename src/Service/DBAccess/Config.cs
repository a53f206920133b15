using System.Web;
using System.Web.Configuration;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess
{
/// <summary>
    /// 基础配置文件
    /// 跟数据库设置相关代码属于
    /// </summary>
    public class Config
    {
        //数据库类型
        public static string _DefaultDbType = WebConfigurationManager.AppSettings[TWays.Core.Constant.CONFIG_DB_TYPE_KEY];
        //数据库连接串
        public static string _DefaultDbConn = TWays.Utils.AESDecrypt(WebConfigurationManager.AppSettings[TWays.Core.Constant.CONFIG_CONNECTION_KEY]);
    }
}
