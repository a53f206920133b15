/*
 * Drives the POS web service's Douyin coupon calls end to end: DyPrepare reads a customer's share
 * link, DyVerify redeems one coupon and DyCancel undoes that redemption. Each test inserts its own
 * store through PosFixture.Sql, optionally links it to a platform shop id, and then has the
 * platform issue coupon codes under the brand 1 account stored in gm_douyin_acct. Data then passes
 * from call to call: the share link goes into DyPrepare, its verify_token and encrypted_code go
 * into DyVerify, and that call's verify_id and certificate_id go into DyCancel. Each test uses its
 * own store id (802000, 802100, 802200), so their rows don't collide in the shared database.
 */
using System;
using System.Data;
using Newtonsoft.Json.Linq;
using Soldafen.Service;
using Xunit;

namespace Soldafen.Tests
{
    /// <summary>Douyin coupon redemption at the POS, against the platform's stand-in.</summary>
    public class DouyinTests
    {
        /// <summary>
        /// The service instance comes from PosFixture; the tests call its methods in process and
        /// parse the JSON strings they return.
        /// </summary>
        private readonly WebService ws = PosFixture.Ws;

        /// <summary>A store of brand 1 (whose account is data) with its Douyin shop, unless shop is null.</summary>
        private static void Store(int id, string shop, int brand = 1)
        {
            // The org code is "S" plus the id, so store 802000 gets "S802000"; brand defaults to
            // 1, the brand whose Douyin account the data holds.
            PosFixture.Sql("insert into gm_org (org_id, org_code, org_name, org_type, brand_id, org_status) values (:1, :2, :3, 10011001, :4, 1)", id, "S" + id, "门店" + id, brand);
            // A null shop leaves the store with no gm_douyin_online_org row, which the second test
            // uses to reach the missing-shop error.
            if (shop != null) PosFixture.Sql("insert into gm_douyin_online_org (org_id, plat_shop_id) values (:1, :2)", id, shop);
        }

        /// <summary>Gives the stand-in an order of coupons for the brand 1 account; answers its share link.</summary>
        private static string Coupons(params string[] codes)
        {
            // Only acct_id 1 is read, so coupons are issued under the brand 1 account even when
            // the store's brand has no account of its own, as in the third test.
            DataTable acct = PosFixture.Rows("select app_key, app_secret, other1 from gm_douyin_acct where acct_id = 1");
            // The account's key and secret go in the body, and every order has the fixed amount
            // 9900 plus the codes in the order given.
            JObject order = new JObject { ["client_key"] = (string)acct.Rows[0]["APP_KEY"], ["client_secret"] = (string)acct.Rows[0]["APP_SECRET"], ["codes"] = new JArray(codes), ["amount"] = 9900 };
            // OTHER1 of the account is used as the platform's base URL, and the body of the answer
            // is returned as the share link.
            return PosFixture.Post(acct.Rows[0]["OTHER1"] + "/test/coupons", order.ToString(), "application/json");
        }

        [Fact]
        public void ACouponSharedByTheCustomerIsPreparedVerifiedAndCancelled()
        {
            const int id = 802000;
            Store(id, "7100802000");
            string link = Coupons("C802000-1", "C802000-2");

            // Both codes of the order come back as certificates, with error_code 0 inside data.
            JObject prepared = JObject.Parse(ws.DyPrepare(id.ToString(), link));
            Assert.Equal(0, (int)prepared["data"]["error_code"]);
            Assert.Equal(2, ((JArray)prepared["data"]["certificates"]).Count);
            // The token and the first certificate's encrypted code are kept, and the verify and
            // cancel steps below reuse them.
            string token = (string)prepared["data"]["verify_token"], code = (string)prepared["data"]["certificates"][0]["encrypted_code"];

            JObject verified = JObject.Parse(ws.DyVerify(id.ToString(), token, code));
            JToken result = verified["data"]["verify_results"][0];
            // Result 0 and the code "C802000-1" show that the first certificate is the first code
            // given to Coupons.
            Assert.Equal(0, (int)result["result"]);
            Assert.Equal("C802000-1", (string)result["code"]);
            // Verifying the same code a second time with the same token gives result 2 in the
            // answer instead of throwing.
            Assert.Equal(2, (int)JObject.Parse(ws.DyVerify(id.ToString(), token, code))["data"]["verify_results"][0]["result"]);
            // Once one coupon is redeemed, a fresh prepare of the same link lists only the other
            // one.
            Assert.Single((JArray)JObject.Parse(ws.DyPrepare(id.ToString(), link))["data"]["certificates"]);

            // Cancelling needs the verify_id and certificate_id that the verify result returned.
            JObject cancelled = JObject.Parse(ws.DyCancel(id.ToString(), (string)result["verify_id"], (string)result["certificate_id"]));
            Assert.Equal(0, (int)cancelled["data"]["error_code"]);
            // After the cancel, the redeemed coupon is listed again, so prepare shows two
            // certificates.
            Assert.Equal(2, ((JArray)JObject.Parse(ws.DyPrepare(id.ToString(), link))["data"]["certificates"]).Count);
            // A second cancel of the same verification is reported as error_code 1210 in data
            // rather than as an exception.
            Assert.Equal(1210, (int)JObject.Parse(ws.DyCancel(id.ToString(), (string)result["verify_id"], (string)result["certificate_id"]))["data"]["error_code"]);
        }

        [Fact]
        public void AStoreVerifiesUnderTheShopItIsSetToUseAndOneWithoutAShopIsStopped()
        {
            const int id = 802100;
            // Store 802100 has no shop row, while 802101 has shop "7100802101" and is later named
            // as the shop to verify under.
            Store(id, null);
            Store(id + 1, "7100802101");
            string link = Coupons("C802100-1");
            // Prepare succeeds for the shopless store; only verify needs a shop id.
            JObject prepared = JObject.Parse(ws.DyPrepare(id.ToString(), link));
            string token = (string)prepared["data"]["verify_token"], code = (string)prepared["data"]["certificates"][0]["encrypted_code"];

            // DyVerify throws, and only the start of the message is checked.
            Exception noShop = Assert.ThrowsAny<Exception>(() => ws.DyVerify(id.ToString(), token, code));
            Assert.StartsWith("未在ERP组织维护中设置【抖门店id】", noShop.Message);

            // The store gets a shop row with a null plat_shop_id, and an active lm_dy_rel_shop_set
            // row sends store 802100's verifications to org 802101.
            PosFixture.Sql("insert into gm_douyin_online_org (org_id, plat_shop_id) values (:1, null)", id);
            PosFixture.Sql("insert into lm_dy_rel_shop_set (set_id, use_org_id, verif_org_id, status) values (:1, :1, :2, 1)", id, id + 1);
            // The same token and code from before the failure now verify with result 0, so the
            // failed attempt did not use them up.
            Assert.Equal(0, (int)JObject.Parse(ws.DyVerify(id.ToString(), token, code))["data"]["verify_results"][0]["result"]);
        }

        [Fact]
        public void AStoreOfABrandWithoutAnActiveAccountOrWithAWrongSecretGetsTheCodesError()
        {
            const int id = 802200;
            // Store 802200 is of brand 802200, for which gm_douyin_acct has no row yet, while
            // Coupons still issues under acct_id 1.
            Store(id, "7100802200", 802200);
            string link = Coupons("C802200-1");
            // Prepare and cancel both throw the same account-not-set message, even with arbitrary
            // ids "1" and "2" for the cancel.
            Assert.Equal("抖音账号信息未设置", Assert.ThrowsAny<Exception>(() => ws.DyPrepare(id.ToString(), link)).Message);
            Assert.Equal("抖音账号信息未设置", Assert.ThrowsAny<Exception>(() => ws.DyCancel(id.ToString(), "1", "2")).Message);

            // an account of another app type (NUM1 1) is not the coupons' one
            PosFixture.Sql("insert into gm_douyin_acct (acct_id, brand_id, app_key, app_secret, num1, other1, status) select :1, :1, app_key, app_secret, 1, other1, 1 from gm_douyin_acct where acct_id = 1", id);
            // A copy of brand 1's account is added with num1 1, yet verify still reports no
            // account, so only an account whose num1 is not 1 is matched here.
            Assert.Equal("抖音账号信息未设置", Assert.ThrowsAny<Exception>(() => ws.DyVerify(id.ToString(), "t", "c")).Message);

            // Setting num1 to 0 lets the account be found, but with a wrong secret prepare now
            // fails with the key-or-secret message instead.
            PosFixture.Sql("update gm_douyin_acct set num1 = 0, app_secret = 'not the secret' where acct_id = :1", id);
            Assert.Equal("client_key或client_secret错误", Assert.ThrowsAny<Exception>(() => ws.DyPrepare(id.ToString(), link)).Message);
        }
    }
}
