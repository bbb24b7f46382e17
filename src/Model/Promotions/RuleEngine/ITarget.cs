/*
 * Describes the scope an action affects; Each derives another target from it.
 */
namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    public interface ITarget
    {
        ITarget Each();
    }
}
