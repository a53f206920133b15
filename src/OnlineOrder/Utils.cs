/*
 * Resolves the application root, whether or not an ASP.NET request is running, and uses it to move
 * API data files between folders and to write daily text logs. GetRootPath is the common base:
 * ArchiveDataFile joins it with a data folder and hands the paths to MoveApiDataFile, which works
 * out the full source and target file names before the move. The two log methods write to
 * DyServiceLog under that same root, one file per name prefix per day, and discard any exception.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.IO;
using System.Web;

namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 获取当前项目所在的路径
        /// </summary>
        /// <returns></returns>
        public static string GetRootPath()
        {
            string path = string.Empty;
            // HttpContext.Current is null outside a request, for example on a background thread,
            // so the AppDomain base directory is used there instead.
            if (System.Web.HttpContext.Current != null)
            {
                path = System.Web.HttpContext.Current.Server.MapPath("~/");
            }
            else
            {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }
            return path;
        }

        /// <summary>
        /// 归档文件
        /// </summary>
        /// <param name="dataDir">文件目录</param>
        /// <param name="orderId">单号</param>
        /// <param name="tag">文件名</param>
        /// <param name="isOk">成功还是失败</param>
        public static void ArchiveDataFile(string dataDir, string orderId, string tag, string guid, bool isOk)
        {
            // 文件所在目录
            string pathSource = System.IO.Path.Combine(Utils.GetRootPath(), dataDir);

            // 归档目录
            string pathTargeOk = System.IO.Path.Combine(Utils.GetRootPath(), dataDir + "\\Archive");

            // The folder names are joined with a backslash before Path.Combine, so with dataDir
            // "Data" the targets are root\Data\Archive and root\Data\ArchiveErr.
            string pathTargeErr = System.IO.Path.Combine(Utils.GetRootPath(), dataDir + "\\ArchiveErr");
           
            string pathTarge = pathTargeOk;

            bool flag = false;
            // 根据结果，归档到相应目录
            if (isOk)
            {
                pathSource = pathTargeErr;
                flag = MoveApiDataFile(orderId, tag, guid, pathSource, pathTarge);  
            }
            else
            {
                // With isOk false, dataDir "Data", orderId "123", tag "order.get" and guid "abc",
                // root\Data\123\order.get#abc.dat moves to
                // root\Data\ArchiveErr\123\order.get#abc.dat, as long as neither base path already
                // contains "123".
                pathTarge = pathTargeErr;
                flag = MoveApiDataFile(orderId, tag, guid, pathSource, pathTarge); 
            }
        }

        /// <summary>
        /// 移动文件
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="cmd"></param>
        /// <param name="guid"></param>
        /// <param name="pathSource"></param>
        /// <param name="pathTarge"></param>
        /// <returns></returns>
        public static bool MoveApiDataFile(string dir, string cmd, string guid, string pathSource, string pathTarge)
        {
            // The file name is cmd, a hash sign, then the guid; cmd "order.get" and guid "abc"
            // give "order.get#abc.dat".
            string fileName = cmd + "#" + guid + ".dat";
            return MoveApiDataFile(dir, fileName, pathSource, pathTarge);
        }

        /// <summary>
        ///  移动文件
        /// </summary>
        /// <param name="dir">路径</param>
        /// <param name="fileName">文件名称</param>
        /// <param name="pathSource">原始路径</param>
        /// <param name="pathTarge">目标路径</param>
        /// <returns></returns>
        public static bool MoveApiDataFile(string dir, string fileName, string pathSource, string pathTarge)
        {
            string pathTargeResult = string.Empty;
            string pathSourceResult = string.Empty;
            // Substring checks decide the full path: a path that already contains the file name is
            // used as is, one that contains dir gets only the file name appended, and any other
            // gets dir plus file name. An empty dir is contained in every string, so the dir level
            // is then skipped. The target below follows the same three cases.
            if (pathSource.Contains(fileName))
                pathSourceResult = pathSource;
            else if (pathSource.Contains(dir) && !pathSource.Contains(fileName))
                pathSourceResult = System.IO.Path.Combine(pathSource, fileName);
            else
                pathSourceResult = System.IO.Path.Combine(pathSource, dir, fileName);


            // A missing source returns false and creates nothing at the target.
            if (System.IO.File.Exists(pathSourceResult))
            {
                if (pathTarge.Contains(fileName))
                    pathTargeResult = pathTarge;
                else if (pathTarge.Contains(dir) && !pathTarge.Contains(fileName))
                    pathTargeResult = System.IO.Path.Combine(pathTarge, fileName);
                else
                    pathTargeResult = System.IO.Path.Combine(pathTarge, dir, fileName);


                // Creates the target folder and any missing parents on demand, so the first move
                // into a new archive folder does not fail.
                string fileDir = System.IO.Path.GetDirectoryName(pathTargeResult);
                if (!System.IO.Directory.Exists(fileDir)) // 如果不存在，则创建文件夹
                    System.IO.Directory.CreateDirectory(fileDir);

                // File.Move throws if the target file already exists; nothing here catches it, so
                // the caller gets the exception instead of false.
                System.IO.File.Move(pathSourceResult, pathTargeResult);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 记录所有接口实参日志
        /// </summary>
        /// <param name="logType">日志类型</param>
        /// <param name="method">指令</param>
        /// <param name="msg">日志信息</param>
        public static void InsertServiceLog(string logType, string method, string msg, string guid)
        {
            try
            {
                string rootPath = string.Empty;
                if (System.Web.HttpContext.Current != null)
                {
                    rootPath = System.Web.HttpContext.Current.Server.MapPath("~/");
                }
                else
                {
                    rootPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                // The current date in yyyy-MM-dd form is part of the name, so each method gets a
                // new file every day.
                string fileName = method + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".Log";
                string path = System.IO.Path.Combine(rootPath, "DyServiceLog");
                string fileNameAll = System.IO.Path.Combine(path, fileName);
                if (!System.IO.Directory.Exists(path))
                    System.IO.Directory.CreateDirectory(path);
                // Any logType other than InterfaceLogType.In.ToString(), including null, is
                // labelled OutParam; the guid follows the label inside the brackets.
                string LogMsg = "[" + (logType == InterfaceLogType.In.ToString() ? "InParam" : "OutParam") 
                    + "-" + guid 
                    + "]" + msg ;
                // The time uses hyphens (HH-mm-ss), and each entry ends in CRLF so there is one
                // entry per line.
                LogMsg = LogMsg + "--" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "\r\n";
                File.AppendAllText(fileNameAll, LogMsg);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="strMsg"></param> 
        /// <param name="filePrefix"></param>  
        /// <param name="isRec">true记录，false不记录 </param>
        ///  <param name="IsAppend">true记录，false覆盖 </param>
        public static void DebugLog(string strMsg, string filePrefix, bool isRec = true, bool IsAppend = true)
        {
            // With isRec false, nothing is written and no folder is created.
            if (!isRec)
                return;
            try
            {
                string rootPath = string.Empty;
                if (System.Web.HttpContext.Current != null)
                {
                    rootPath = System.Web.HttpContext.Current.Server.MapPath("~/");
                }
                else
                {
                    rootPath = AppDomain.CurrentDomain.BaseDirectory;
                }
                // Uses the same folder and naming as InsertServiceLog, so a filePrefix equal to a
                // method name writes into that method's service log.
                string fileName = filePrefix + "_" + DateTime.Now.ToString("yyyy-MM-dd") + ".Log";
                string path = System.IO.Path.Combine(rootPath, "DyServiceLog");
                string fileNameAll = System.IO.Path.Combine(path, fileName);
                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }

                strMsg = strMsg + "--" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + "\r\n";

                if (IsAppend)
                {
                    File.AppendAllText(fileNameAll, strMsg);
                }
                else
                {
                    // Overwrite mode replaces the whole day's file, so only this message remains
                    // in it.
                    File.WriteAllText(fileNameAll, strMsg);
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
