/*
 * Declares a DomainException subtype with no members of its own, so catch blocks can single it out
 * by type.
 */
using Selnotec.Domain.Model.Orders;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Util.Extensions;
using Selnotec.Domain.Model.Promotions.RuleEngine.Constraints;
using Selnotec.Common;
using Selnotec.Domain.Repository.Products;
using Selnotec.Domain.Repository.Promotions;
using Selnotec.Services;

namespace Selnotec.Domain.Model.Promotions
{
    public class CannotMakePromotionOnlineWitchAlreadyMadeOfflineException : DomainException { }
}
