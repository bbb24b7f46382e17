/*
 * Empty abstract base for IPrice implementations; it adds nothing beyond a protected constructor.
 */
using Selnotec.Common;
using Selnotec.Domain.Repository.Products;

namespace Selnotec.Domain.Model.Products
{
    public abstract class PriceBase : IPrice
    {
        protected PriceBase() { }
    }
}
