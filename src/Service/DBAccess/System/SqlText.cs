/*
 * Holds the positional SQL that SaveOrg binds with object arrays in :1, :2 order, using NEXTVAL
 * sequences and SYSDATE stamps. It covers user-organisation mappings, existence checks by code,
 * and inserts of a storage, user and account for a new organisation.
 */
using System.Linq;
using Newtonsoft.Json;
using TWays.Data;
using TWays.Core;

namespace Soldafen.Service.DBAccess.Sys
{
    public class SqlText
    {

        public SqlText()
        { }

        #region 组织管理

        /// <summary>
        /// Adds a mapping to org :1 for every GM_USER row whose ORG_ID is 10000001, with IS_CHECK 1
        /// and :2 and :3 as creator and updater.
        /// </summary>
        public static string insertGrUserOrg = @"INSERT  INTO GR_USER_ORG(MAP_ID,USER_ID,ORG_ID, IS_CHECK, 
                                                CREATE_BY,  CREATE_DATE,UPDATE_BY, UPDATE_DATE )
                                                SELECT S_GR_USER_ORG.NEXTVAL,USER_ID,:1,1,:2,SYSDATE,:3,SYSDATE
                                                FROM   GM_USER WHERE ORG_ID =10000001";

        /// <summary>
        /// Each select binds :1 to the organisation code, and SaveOrg only tests whether rows come
        /// back.
        /// </summary>
        public static string selectBmStorageByCode = @"select * from bm_storage b where b.storage_code = :1";

        public static string selectGmUserByCode = @"select * from gm_user g where g.user_code = :1";

        public static string selectFmOrgAcct = @"select * from FM_ORG_ACCT f where f.acct_code = :1";

        /// <summary>
        /// In all three inserts :1 is the code, :2 the name, :3 the text fn_getpinyin turns into
        /// FILTER, :4 the org id, and :5 and :6 the creator and updater.
        /// </summary>
        public static string insertBmStorage = @"INSERT INTO BM_STORAGE(STORAGE_ID,STORAGE_CODE,STORAGE_NAME,FILTER,ORG_ID,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                            VALUES(S_BM_STORAGE.NEXTVAL,:1,:2,fn_getpinyin(:3),:4,'新增组织自动生成',:5,SYSDATE,:6,SYSDATE)";

        public static string insertGmUser = @"INSERT INTO GM_USER(USER_ID,USER_CODE,USER_NAME,FILTER,PASSWORD,POS_PASSWORD,ORG_ID,MEMO,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                            VALUES(S_GM_USER.NEXTVAL,:1,:2,FN_GETPINYIN(:3),'<DEFAULT_PASSWORD>','<DEFAULT_PASSWORD>',:4,'新增组织自动生成',:5,SYSDATE,:6,SYSDATE)";

        public static string insertFmOrgAcct = @"INSERT INTO FM_ORG_ACCT(ACCT_ID,ACCT_CODE,ACCT_NAME,FILTER,ORG_ID,OTHER1,CREATE_BY,CREATE_DATE,UPDATE_BY,UPDATE_DATE)
                            VALUES(S_FM_ORG_ACCT.NEXTVAL,:1,:2,fn_getpinyin(:3),:4,'新增组织自动生成',:5,SYSDATE,:6,SYSDATE)";
        #endregion

    }
}
