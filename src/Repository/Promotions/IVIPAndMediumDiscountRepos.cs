/*
 * Reads discount settings: VIP discounts keyed by an integer, plus a TenPay source id and its
 * discount.
 */
using System.Collections.Generic;
namespace Selnotec.Domain.Repository.Promotions
{
    /// <summary>
    ///享受批发价和会员价接口
    /// </summary>
    public interface IVIPAndMediumDiscountRepos
    {
        Dictionary<int, decimal> GetAllVipDiscountList();

        string GetTenPaySourceId();

        decimal GetTenPayDiscount();
    }
}
