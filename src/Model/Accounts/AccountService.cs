/*
 * Moves money between two stored accounts as one unit of work: both accounts are loaded, changed
 * and saved inside a single transaction scope.
 */
using System.Transactions;
using Selnotec.Domain.Service;
using Selnotec.Domain.Repository.Accounts;

namespace Selnotec.Domain.Model.Accounts
{
    public class AccountService : IAccountService
    {
        private readonly IAccountRepos accountRepos;

        public AccountService(IAccountRepos accountRepos)
        {
            this.accountRepos = accountRepos;
        }

        #region IAccountService Members

        public void Transfer(string accountId1, string accountId2, decimal amount)
        {
            TransactionOptions transactionOptions = new TransactionOptions();
            // RepeatableRead keeps rows read inside the scope from being changed by others until
            // the scope ends.
            transactionOptions.IsolationLevel = IsolationLevel.RepeatableRead;

            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
            {
                Account account1 = accountRepos.GetById(accountId1);
                Account account2 = accountRepos.GetById(accountId2);

                account1.Withdraw(amount);
                account2.Deposit(amount);

                accountRepos.SaveOrCreate(account1);
                accountRepos.SaveOrCreate(account2);

                // Reached only when every step above succeeded; if any call throws, the scope is
                // disposed without Complete and the work enlisted in it is rolled back.
                scope.Complete();
            }
        }

        #endregion
    }
}
