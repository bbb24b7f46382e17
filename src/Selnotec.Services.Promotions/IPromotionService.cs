namespace Selnotec.Services.Promotions
{
    /// <summary>
    /// 促销服务
    /// </summary>
    public interface IPromotionService
    {
    }
}
