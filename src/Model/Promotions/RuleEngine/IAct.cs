namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// 动作产生的效果
    /// </summary>
    public interface IAct
    {
    }
}
