
namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{
    /// <summary>
    /// 约束：购物是来自指定用户。
    /// </summary>
    /// <remarks>
    /// UserId
    /// </remarks>
    public abstract class UserFromConstraint : Constraint
    {
    }
}
