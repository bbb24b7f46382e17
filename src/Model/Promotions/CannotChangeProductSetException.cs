/*
 * Carries, along with its message, the product set a promotion held before and the set a change
 * tried to move it to, so a handler can report both.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 自动选择商品优惠活动不能允许消费者改变促销赠品范围
    /// </summary>
    public class CannotChangeProductSetException:DomainException
    {
        #region Class Constructor

        public CannotChangeProductSetException(string message, ProductSet changeFrom, ProductSet changeTo)
            : base(message)
        {
            // Assigned through the public setters, so either set can also be replaced after the
            // exception is built.
            ChangeFrom = changeFrom;
            ChangeTo = changeTo;
        }

        #endregion

        private ProductSet changeFrom;
        private ProductSet changeTo;

        /// <summary>
        /// 从什么促销类型改变为什么促销类型
        /// </summary>
        public ProductSet ChangeFrom
        {
            get { return changeFrom; }
            set { changeFrom = value; }
        }

        public ProductSet ChangeTo
        {
            get { return changeTo; }
            set { changeTo = value; }
        }
    }
}
