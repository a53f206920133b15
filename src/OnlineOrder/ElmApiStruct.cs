namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// Lowercase property names let Json.NET write these exact keys. Every field is a string, so
    /// timestamp is text and body holds JSON as an embedded string.
    /// </summary>
    public class ElmApiStruct
    {
        /// <summary>
        /// 方法类型
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 版本号
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 时间戳
        /// </summary>
        public string timestamp { get; set; }
        /// <summary>
        /// 票据
        /// </summary>
        public string ticket { get; set; }
        /// <summary>
        /// 需要访问的门店账号，即体验门店账号
        /// </summary>
        public string source { get; set; }
        /// <summary>
        /// 签名
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 加密数据类型
        /// </summary>
        public string encrypt { get; set; }
        /// <summary>
        /// json数据体
        /// </summary>
        public string body { get; set; }
    }
}
