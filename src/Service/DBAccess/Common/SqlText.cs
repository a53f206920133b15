/*
 * Holds Oracle SQL templates for the ordering-platform style table br_order_style, which
 * BusiManage fills with string.Format. Bare {n} slots take numeric text and quoted slots take text
 * that is already escaped. New rows get their MAP_ID from sequence s_br_order_style and their
 * timestamps from sysdate.
 */
namespace Soldafen.Service.DBAccess.Common
{
    public class SqlText
    {
        #region 订货平台相关

        /// <summary>
        /// {0} is the style ID, unquoted.
        /// </summary>
        public static string selectBrOrderStyle =
  @"select * from br_order_style where style_id = {0}";
        /// <summary>
        /// Takes no arguments; it returns the base codes with code 1001 under code type 1022, and
        /// SaveItem uses CODE_ID of the first row as the default tag.
        /// </summary>
        public static string selectBmBaseCodeForNewItem =
  @"select bbc.*
                                                              from bm_base_code bbc, bm_base_code_type bbt
                                                             where bbc.type_id = bbt.type_id
                                                               and bbt.type_code = '1022'
                                                               and bbc.code_code = '1001'";

        /// <summary>
        /// {0} is the style ID, {1} the style name, {2} the pack size used both in the title text
        /// and as min_order_qty, {3} the style code used for both image file names, {4} the tag ID
        /// and {5} the user as creator and updater; status is fixed at 1. For name Cup and pack 6
        /// the title starts with Cup为6件一包装.
        /// </summary>
        public static string insertBrOrderStyle =
  @"insert into br_order_style(map_id,style_id,title_desc,title_img,detail_img,tag_id,min_order_qty,status,
                                                           create_by,create_date,update_by,update_date)
                                                    values(s_br_order_style.nextval,{0},'{1}为{2}件一包装,订购数量尽量是{2}的倍数','{3}.jpg','{3}.jpg',{4},{2},1,{5},sysdate,{5},sysdate)";

        /// <summary>
        /// Rewrites only the title text, min_order_qty and updater for style {0}; images, tag and
        /// status keep their values, and {2} plays the same double role as in the insert.
        /// </summary>
        public static string updateBrOrderStyle =
  @"update br_order_style t
                                                       set t.title_desc    = '{1}为{2}件一包装,订购数量尽量是{2}的倍数',
                                                           t.min_order_qty = {2},
                                                           t.update_by     = {3},
                                                           t.update_date = sysdate 
                                                     where t.style_id = {0}";
        /// <summary>
        /// Upserts on STYLE_ID from a one-row DUAL source: a match overwrites the descriptive
        /// fields and the updater, and a miss inserts a row with a new MAP_ID. Slots {0}, {6}, {7}
        /// and {9} are bare numbers, the rest are quoted, and {9} serves as both updater and
        /// creator.
        /// </summary>
        public static string mergeBrOrderStyle = 
            @"MERGE INTO BR_ORDER_STYLE RT
                                USING (SELECT {0} STYLE_ID,
                                              '{1}' TITLE_DESC,
                                              '{2}' DETAIL_DESC,
                                              '{3}' TITLE_IMG,
                                              '{4}' DETAIL_IMG,
                                              '{5}' TAG_ID,
                                              {6} MIN_ORDER_QTY,
                                              {7} STATUS,
                                              '{8}' MEMO
                                         FROM DUAL) WSD
                                ON (RT.STYLE_ID = WSD.STYLE_ID)
                                WHEN MATCHED THEN
                                  UPDATE
                                     SET RT.TITLE_DESC    = WSD.TITLE_DESC,
                                         RT.DETAIL_DESC   = WSD.DETAIL_DESC,
                                         RT.TITLE_IMG     = WSD.TITLE_IMG,
                                         RT.DETAIL_IMG    = WSD.DETAIL_IMG,
                                         RT.TAG_ID        = WSD.TAG_ID,
                                         RT.MIN_ORDER_QTY = WSD.MIN_ORDER_QTY,
                                         RT.STATUS        = WSD.STATUS,
                                         RT.MEMO          = WSD.MEMO,
                                         RT.UPDATE_DATE   = SYSDATE,
                                         RT.UPDATE_BY     = {9}
                                WHEN NOT MATCHED THEN
                                  INSERT
                                    (MAP_ID,
                                     STYLE_ID,
                                     TITLE_DESC,
                                     DETAIL_DESC,
                                     TITLE_IMG,
                                     DETAIL_IMG,
                                     TAG_ID,
                                     MIN_ORDER_QTY,
                                     STATUS,
                                     MEMO,
                                     CREATE_BY,
                                     CREATE_DATE,
                                     UPDATE_BY,
                                     UPDATE_DATE)
                                  VALUES
                                    (S_BR_ORDER_STYLE.NEXTVAL,
                                     WSD.STYLE_ID,
                                     WSD.TITLE_DESC,
                                     WSD.DETAIL_DESC,
                                     WSD.TITLE_IMG,
                                     WSD.DETAIL_IMG,
                                     WSD.TAG_ID,
                                     WSD.MIN_ORDER_QTY,
                                     WSD.STATUS,
                                     WSD.MEMO,
                                     {9},
                                     SYSDATE,
                                     {9},
                                     SYSDATE)";
        #endregion
    }
}
