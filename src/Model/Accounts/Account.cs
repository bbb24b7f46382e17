/*
 * Models an account whose balance changes only through Deposit and Withdraw. It has a user id
 * fixed at construction and an id that callers may set. The constructors chain: the (userId,
 * initBalance) form calls the (initBalance) form, which calls the parameterless one that creates
 * the log list, so every construction path starts with an empty, non-null log list. VirtualAccount
 * exposes only the two-argument form.
 */
using System;
using System.Collections.Generic;


namespace Selnotec.Domain.Model.Accounts
{
    /// <summary>
    /// 账户实体
    /// </summary>
    public abstract class Account
    {
        #region Fields

        /// <summary>
        /// Readonly, so only the constructor chain can set it; constructors without a userId leave
        /// it null.
        /// </summary>
        readonly string userId;

        decimal balance;
        string id;
        protected IList<AccountLog> logs;

        #endregion

        #region Constructors

        protected Account()
        {
            // Runs first in every constructor chain, so Logs is non-null after construction;
            // derived classes can still replace it through the protected field.
            logs = new List<AccountLog>();
        }

        protected Account(decimal initBalance) : this()
        {
            balance = initBalance;
        }

        protected Account(string userId, decimal initBalance) : this(initBalance)
        {
            this.userId = userId;
        }

        #endregion
        #region Properties

        /// <summary>
        /// 账户余额
        /// </summary>
        public virtual decimal Balance
        {
            get { return balance; }
        }

        /// <summary>
        /// 用户Id
        /// </summary>
        public virtual string UserId
        {
            get { return userId; }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public virtual string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets the logs.
        /// </summary>
        /// <value>The logs.</value>
        public virtual IList<AccountLog> Logs
        {
            get { return logs; }
        }

        #endregion

        public virtual void Deposit(decimal amount)
        {
            // Adds amount as given, with no check of its sign, and writes nothing to Logs.
            balance += amount;
        }

        public virtual void Withdraw(decimal amount)
        {
            // An amount equal to the balance passes and leaves zero: with balance 50, withdrawing
            // 50 gives 0, while withdrawing 50.01 throws and the balance stays 50.
            if (amount > balance)
            {
                throw new InsufficientBalanceException();
            }

            balance -= amount;
        }
    }

    /// <summary>
    /// 会员虚拟账户
    /// </summary>

    public class VirtualAccount : Account
    {
        public VirtualAccount(string userId, decimal initBalance) : base(userId, initBalance)
        {
        }
    }

    ///<summary>
    /// 账户余额不足异常
    ///</summary>
    public class InsufficientBalanceException : Exception
    {
        public InsufficientBalanceException()
        {
        }
    }
}
