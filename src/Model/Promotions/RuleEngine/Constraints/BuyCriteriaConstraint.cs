/*
 * Checks a cart against buy criteria made of groups, each a product set with a required amount.
 * Every call builds fresh ProductListByProductSetConstraint objects, one per group: Evaluate
 * chains them with And using each group's amount, PartialFit chains them with Or using an amount
 * of 1, and GetSuggestion merges each group's suggestion. Nothing is kept between calls.
 */
using Common.Logging;

namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 购买标准约束
    /// 多个<see cref="BuyCriteriaGroup"/>之间是逻辑"且"的关系：只有满足每个购买标准组的要求
    /// 才满足此约束
    /// </summary>
    public class BuyCriteriaConstraint : Constraint
    {
        private static readonly ILog logger = LogManager.GetLogger( typeof(BuyCriteriaConstraint) );
        private readonly BuyCriteria buyCriteria;
        
        /// <summary>
        /// 购买标准约束
        /// </summary>
        /// <param name="buyCriteria">buyCriteria</param>
        public BuyCriteriaConstraint(BuyCriteria buyCriteria)
        {
            this.buyCriteria = buyCriteria;
        }

        #region Constraint Members

        /// <summary>
        /// 判断是否满足约束条件，相对严格的匹配条件
        /// </summary>
        /// <param name="context">计算上下文</param>
        /// <returns></returns>
        public override bool Evaluate(ICalculationContext context)
        {
            logger.Trace(m => m("Evaluate BuyCriteriaConstraint(group:{0})...", buyCriteria.Groups.Count));
            logger.Trace(m => m("Evaluate using expression (True & group & group & group ... )."));

            // Starting from an always-true seed makes an empty group list evaluate to true.
            IConstraint temp = new AlwaysTrueConstraint();
            foreach (var group in buyCriteria.Groups)
            {
                temp = temp.And( new ProductListByProductSetConstraint(group.CriteriaSet, group.Amount, true) );
            }

            bool result = temp.Evaluate(context);
            logger.Trace(m => m("Evaluated BuyCriteriaConstraint to {0}.", result));

            return result;
        }

        /// <summary>
        /// 判断是否部分满足约束条件，相对松散的匹配条件。
        /// </summary>
        /// <param name="context">计算上下文</param>
        /// <returns></returns>
        public override bool PartialFit(ICalculationContext context)
        {
            logger.Trace(m => m("PartialFit BuyCriteriaConstraint(group:{0})...", buyCriteria.Groups.Count));
            logger.Trace(m => m("PartialFit using expression (True & group & group & group ... )."));

            // The seed is always false here, so with no groups PartialFit is false, and one group
            // passing its check is enough for true.
            IConstraint temp = new AlwaysFalseConstraint();
            foreach (var group in buyCriteria.Groups)
            {
                // Asks each group for only 1 item instead of group.Amount, which makes this the
                // looser test.
                temp = temp.Or( new ProductListByProductSetConstraint(group.CriteriaSet, 1, true) );
            }

            bool result = temp.Evaluate(context);
            logger.Trace(m => m("PartialFit BuyCriteriaConstraint to {0}.", result));

            return result;
        }

        /// <summary>
        /// 获取建议增加产品的数量和金额
        /// </summary>
        /// <returns>建议</returns>
        public override Suggestion GetSuggestion(ICalculationContext context)
        {
            Suggestion result = new Suggestion();

            foreach (BuyCriteriaGroup group in buyCriteria.Groups)
            {
                // Uses group.Amount like Evaluate and merges each group's suggestion through
                // Union; with no groups the fresh Suggestion is returned as created.
                result.Union(new ProductListByProductSetConstraint(group.CriteriaSet, group.Amount, true)
                    .GetSuggestion(context));
            }

            return result;
        }

        #endregion
    }
}
