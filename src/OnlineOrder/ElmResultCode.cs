namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 结果代码
    /// </summary>
    public enum ElmResultCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success=0,
        /// <summary>
        /// 失败
        /// </summary>
        Faild=1
    }
}
