/*
 * Account storage contract: fetch by account id, fetch by user id typed as an Account subtype, and
 * save or create.
 */
using Selnotec.Domain.Model.Accounts;

namespace Selnotec.Domain.Repository.Accounts
{
    public interface IAccountRepos
    {
        T GetByUserId<T>(string userId) where T : Account;

        /// <summary>
        /// 保存或者创建。
        /// </summary>
        /// <param name="account"></param>
        void SaveOrCreate(Account account);

        Account GetById(string accountId);
    }
}
