/*
 * Removes stored product data by package. For each master row's PKG_BN, it runs the SqlText delete
 * for detail rows and then for master rows, on the caller's access object.
 */
namespace Soldafen.Service.DBAccess.EcSale
{
    /// <summary>业务访问数据库
    /// </summary>
    public class BusiUtils
    {
        #region EC信息导出

        /// <summary>
        /// 删除EC货品信息
        /// </summary>
        /// <param name="dtMaster"></param>
        /// <param name="ada"></param>
        public static void DeleteECProduct(System.Data.DataTable dtMaster, TWays.Data.IDataAccess ada)
        {
            string pkgBn = string.Empty;
            for (int i = 0; i < dtMaster.Rows.Count; i++)
            {
                pkgBn = TWays.Utils.ToString(dtMaster.Rows[i]["PKG_BN"]);
                // Details go first because their delete finds master_id through et_product_master;
                // deleting the master first would leave its details unmatched. A repeated PKG_BN
                // just runs both deletes again.
                ada.Execute(SqlText.deleteEcProductDetail, pkgBn);
                ada.Execute(SqlText.deleteEcProductMaster, pkgBn);
            }
        }
        #endregion

    }
}
