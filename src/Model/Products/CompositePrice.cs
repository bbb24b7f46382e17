/*
 * A price made of several IPrice values, passed as one array to the PriceCollection base.
 */
using Selnotec.Domain.Repository.Products;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 领域行为 组合价格
    /// </summary>
    public class CompositePrice : PriceCollection
    {
        public CompositePrice(params IPrice[] list)
            : base(list)
        {

        }


       
    
    }
}
