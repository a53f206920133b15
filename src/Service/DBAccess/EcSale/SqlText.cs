namespace Soldafen.Service.DBAccess.EcSale
{
    /// <summary>
    /// 常用SQL语句
    /// </summary>
    public class SqlText
    {
        /// <summary>
        /// 删除货品明细信息
        /// </summary>
        public static string deleteEcProductDetail = @"
                                                        delete from et_product_detail where master_id in (select master_id from et_product_master where pkg_bn=:1)";
        /// <summary>
        /// 删除货品信息
        /// </summary>
        public static string deleteEcProductMaster = @"
                                                        delete from et_product_master where pkg_bn=:1";



    }
}
