/*
 * Declares a protective price service with one method, Do, which takes a ProtectivePriceCallback
 * that receives an integer protective price id.
 */
using Selnotec.Domain.Model.Promotions.RuleEngine;
using Selnotec.Domain.Model.Products;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 保价服务
    /// </summary>
    public interface IProtectivePriceService
    {
        void Do(ProtectivePriceCallback callback);
    }

    /// <summary>
    /// 保价回调函数
    /// </summary>
    /// <param name="protectivePriceId"></param>
    public delegate void ProtectivePriceCallback(int protectivePriceId);
}
