/*
 * Holds SQL text as static strings. Its update sets IS_DEFAULT to 1 on coupons linked to mode {0},
 * recording user {1} and SYSDATE.
 */
namespace Soldafen.Service.DBAccess.Promo
{
    public class SqlText
    {
        /// <summary>
        /// 更新优惠券默认状态。
        /// </summary>
        public static string updateCouponIsDefault = @"UPDATE CM_COUPON A
                                                   SET A.IS_DEFAULT = 1, A.UPDATE_BY = {1}, A.UPDATE_DATE = SYSDATE
                                                 WHERE COUP_ID IN (SELECT COUP_ID FROM CR_MODE_COUPON WHERE MODE_ID = {0})";
    }
}
