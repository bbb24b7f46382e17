/*
 * A domain exception that carries, besides the message passed to DomainException, the buy-criteria
 * group a change started from and the group it was meant to become. The constructor stores both
 * through the public setters, and these stay writable afterwards.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 不可以修改购买条件组的异常
    /// </summary>
    public class CannotChangeBuyCriteriaGroupException: DomainException
    {
        private BuyCriteriaGroup changeFrom;
        private BuyCriteriaGroup changeTo;

        public CannotChangeBuyCriteriaGroupException(string message, BuyCriteriaGroup changeFrom, BuyCriteriaGroup changeTo)
            : base(message)
        {
            ChangeFrom = changeFrom;
            ChangeTo = changeTo;
        }

        public BuyCriteriaGroup ChangeFrom
        {
            get { return changeFrom; }
            set { changeFrom = value; }
        }

        public BuyCriteriaGroup ChangeTo
        {
            get { return changeTo; }
            set { changeTo = value; }
        }
    }
}
