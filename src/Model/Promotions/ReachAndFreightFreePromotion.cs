/*
 * Promotion that stores a Reach amount as its threshold. It treats products as related by the
 * special-offer check alone.
 */
using System;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Common;
using Common.Logging;
using Selnotec.Services;

namespace Selnotec.Domain.Model.Promotions {
    /// <summary>
    /// 满就减运费
    /// </summary>
    /// <remarks>
    /// 满额触发，购物车总金额满N减免运费(假定商品与配送方式都满足该条件的情况下可以成功提交订单)
    /// 配送方式表新增字段,是否能享受满就减运费(默认值=0)
    /// 满额触发，触发时订单里的配送方式必须是能享受免运费的
    /// 当商品详细页面或购物车金额去金额之间有能参与满就减的运费就在他们之间提示：【满￥××免运费】
    /// </remarks>
    [Serializable]
    public class ReachAndFreightFreePromotion : PromotionBase {
        private decimal reach;
        public decimal Reach {
            get { return reach; }
            set { reach = value; }
        }

        /// <summary>
        /// No product set is checked, so every product counts unless isAllowWithSpecialOfferFor
        /// refuses it.
        /// </summary>
        public override bool IsRelatedProduct(Product product) {
            return isAllowWithSpecialOfferFor(product);
        }
    }
}
