namespace Selnotec.Domain.Model.Promotions.RuleEngine.Constraints
{}
