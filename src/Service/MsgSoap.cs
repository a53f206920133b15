using System.Web.Services.Protocols;

namespace Soldafen.Service
{
    /// <summary>
    /// Web 方法的 SOAP 消息头
    /// </summary>
    public class MsgSoap : SoapHeader
    {
        public MsgSoap()
        {
        }
    }
}
