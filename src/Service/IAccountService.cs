using System;

namespace Selnotec.Domain.Service
{
    /// <summary>
    /// 系统内核账户服务
    /// </summary>
    public interface IAccountService
    {
        /// <summary>
        /// 在内核账户１和内核账户２之间转帐．
        /// </summary>
        /// <param name="accountId1">内核账户Id１</param>
        /// <param name="accountId2">内核账户Id２</param>
        /// <param name="amount"> amount &gt;=0 表示从１－》２，amount &lt; 0　表示从　２－&gt;１</param>
        void Transfer(String accountId1, String accountId2, Decimal amount);
    }
}
