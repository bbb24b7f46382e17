namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 条件有多种类型，如 Comparer>, Comparee<, Less<, Great>, NotEquals!=...
    /// 条件可以拆分，He&&He||He!
    /// </summary>
    public interface IConstraint
    {
        string Tag { get; set; }
        /// <summary>
        /// Combinators that return new constraints built from this one.
        /// </summary>
        IConstraint Not();
        IConstraint And(IConstraint constraint);
        IConstraint Or(IConstraint constraint);

        /// <summary>
        /// 测试是否满足条件。
        /// </summary>
        /// <param name="context">上下文。</param>
        /// <returns>测试结果。</returns>
        bool Evaluate(ICalculationContext context);

        /// <summary>
        /// 部分匹配测试。
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        bool PartialFit(ICalculationContext context);

        /// <summary>
        /// 建议
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        Suggestion GetSuggestion(ICalculationContext context);
    }
}
