namespace Selnotec.Domain.Repository.Products
{
    /// <summary>
    /// 价格
    /// </summary>
    public interface IPrice
    {
    }
}
