/*
 * Holds a status, a message and a data string, each read and written through a lowercase property
 * over a private field that starts as an empty string.
 */
namespace Soldafen.Service
{
    public class ApiResult
    {
        private string Status = string.Empty;
        public string status
        {
            get { return Status; }
            set { Status = value; }
        }

        private string Message = string.Empty;
        public string message
        {
            get { return Message; }
            set { Message = value; }
        }
        private string Data = string.Empty;
        public string data
        {
            get { return Data; }
            set { Data = value; }
        }
    }
}
