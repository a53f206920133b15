namespace Soldafen.OnlineOrder
{
    /// <summary>
    /// 定义结果值
    /// </summary>
    public enum DyResultCode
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
