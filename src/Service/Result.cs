/*
 * Plain holders for service responses. Result carries a status and a message that start as empty
 * strings, and ResultValue carries one object value that starts as null. Lowercase public
 * properties wrap capitalized private fields.
 */
namespace Soldafen.Service
{
    /// <summary>
    /// 返回的结果集
    /// </summary>
    public class Result
    {
        private string Status = string.Empty;
        private string Message = string.Empty;

        public string status
        {
            get
            {
                return Status;
            }
            set
            {
                Status = value;
            }
        }

        public string message
        {
            get
            {
                return Message;
            }
            set
            {
                Message = value;
            }
        }
    }

    /// <summary>
    /// 返回单值的结果
    /// </summary>
    public class ResultValue
    {
        private object RetValue = null;

        public object value
        {
            get
            {
                return RetValue;
            }
            set
            {
                RetValue = value;
            }
        }

    }
}
