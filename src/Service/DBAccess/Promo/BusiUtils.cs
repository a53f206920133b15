/*
 * Helpers that run extra SQL on a caller's already opened IDataAccess after the main tables have
 * been saved. Both methods read MODE_ID and UPDATE_BY from the first master row and execute the
 * same formatted updateCouponIsDefault statement.
 */
using System;
using System.Data;
using TWays;
using TWays.Data;
using System.Net.Mail;


namespace Soldafen.Service.DBAccess.Promo
{
    public class BusiUtils
    {
        #region 组装保存数据集-DOMN
        /// <summary>
        /// 组装保存数据集：大于等于模式-DOMN。
        /// </summary>
        /// <param name="dtMaster">主表。</param>
        /// <param name="ada">事务处理。</param>
        public static void DOMNSave(DataTable dtMaster, IDataAccess ada)
        {
            decimal modeId = Utils.ToDecimal(dtMaster.Rows[0]["MODE_ID"]);
            // MODE_ID fills placeholder {0} and UPDATE_BY fills {1}. ToUpper is applied to the
            // template before formatting, so the inserted numbers are unaffected.
            decimal createBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            //更改默认赠送优惠券状态
            ada.Execute(string.Format(SqlText.updateCouponIsDefault.ToUpper(), modeId, createBy), null);
        }
        #endregion

        #region 组装保存数据集-DOMP
        /// <summary>
        /// 组装保存数据集：累计满模式-DOMP。
        /// </summary>
        /// <param name="dtMaster">主表。</param>
        /// <param name="ada">事务处理。</param>
        public static void DOMPSave(DataTable dtMaster, IDataAccess ada)
        {
            decimal modeId = Utils.ToDecimal(dtMaster.Rows[0]["MODE_ID"]);
            decimal createBy = Utils.ToDecimal(dtMaster.Rows[0]["UPDATE_BY"]);
            //更改默认赠送优惠券状态
            ada.Execute(string.Format(SqlText.updateCouponIsDefault.ToUpper(), modeId, createBy), null);
        }
        #endregion

    }
}
