/*
 * How a product is sold; the implicit values run 0 to 2.
 */
namespace Selnotec.Services.Promotions
{
    /// <summary>
    /// 产品的销售方式
    /// </summary>
    public enum ProductSaleType
    {
        Normal,
        Special,
        CustomeSuit
    }
}
