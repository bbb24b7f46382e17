/*
 * An IPrice made of a point amount alone, set once by the constructor and read back through the
 * point property.
 */
using Selnotec.Domain.Repository.Products;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 领域行为 积分价格
    /// </summary>
    public class PointPrice : IPrice
    {

        private int pointPrice;
        public PointPrice(int point)
        {
            this.pointPrice = point;
        }
        public int point
        {
            get { return pointPrice; }
        } 
    }
}
