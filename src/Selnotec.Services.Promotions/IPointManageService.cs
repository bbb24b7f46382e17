namespace Selnotec.Services.Promotions
{
    /// <summary>
    /// 积分服务，由调用方提供。
    /// </summary>
    public interface IPointManageService
    {
        /// <summary>
        /// 购买该产品所得的积分。
        /// </summary>
        int GetProductPoint(string productId, decimal price, string productSaleType, string customerLevel);
    }
}
