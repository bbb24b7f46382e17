using System.Collections.Generic;
using Selnotec.Domain.Model.Exchange;

namespace Selnotec.Domain.Repository.Exchange
{
    /// <summary>
    /// 积分兑换礼品卡仓库
    /// </summary>
    public interface IPointExchangeGiftCardRepos
    {
        /// <summary>
        /// 按样例查询
        /// </summary>
        /// <param name="example"></param>
        /// <returns></returns>
        IList<PointExchangeGiftCard> Qbe(PointExchangeGiftCard example);
    }
}
