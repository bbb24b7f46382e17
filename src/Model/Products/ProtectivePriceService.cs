/*
 * Runs the price-protection refund job. It fetches the pending entries from the data service and,
 * for each one, credits the buyer's virtual account with the refund and adds an account log. Each
 * entry gets its own unit of work from the factory, so completing or dropping one entry does not
 * affect the others. The deposit is committed only after the data service reports the entry
 * refunded, and the caller's callback receives the entry's AutoId just before that commit.
 */
using System;
using System.Collections.Generic;
using Common.Logging;
using Selnotec.Domain.Model.Accounts;
using Selnotec.Domain.Repository;
using Selnotec.Domain.Repository.Accounts;
using Selnotec.Domain.Service;
using Selnotec.Services;

namespace Selnotec.Domain.Model.Products
{
    /// <summary>
    /// 价保领域服务
    /// </summary>
    public class ProtectivePriceService : IProtectivePriceService
    {
        private readonly ILog logger = LogManager.GetLogger(typeof (ProtectivePriceService));
        private readonly IProtectivePriceDalService protectiveDalService;
        private readonly IAccountRepos accountRepos;
        private readonly IUnitOfWorkFactory workFactory;

        /// <summary>
        /// 实例化
        /// </summary>
        /// <param name="pProtectiveDalService"></param>
        /// <param name="pAccountRepos"></param>
        /// <param name="workFactory"></param>
        public ProtectivePriceService(IProtectivePriceDalService pProtectiveDalService, IAccountRepos pAccountRepos, IUnitOfWorkFactory workFactory)
        {
            protectiveDalService = pProtectiveDalService;
            accountRepos = pAccountRepos;
            this.workFactory = workFactory;
        }

        /// <summary>
        /// 执行
        /// </summary>
        public void Do(ProtectivePriceCallback callback)
        {
            logger.Info(m => m("正在获取价保列表"));
            IList<ProtectivePrice> list = protectiveDalService.List();
            logger.Info(m => m("获取价保列表完毕！"));
            // A null or empty list only logs that nothing was found; no account is touched.
            if (list != null && list.Count > 0)
            {
                logger.Info(m => m("获取价保列表共{0}条", list.Count));
                foreach (ProtectivePrice protectivePrice in list)
                {
                    // A fresh unit of work for every entry. An exception thrown for one entry
                    // leaves Do, so the entries after it are not processed in that run.
                    using (IUnitOfWork uow = workFactory.GetInstance(UnitOfWorkDefinition.DefaultDefinition))
                    {
                        logger.Info(m => m("正在对订单{0}中{1}产品进行价保计算,价保单价{2}，数量{3}", protectivePrice.FormCode,
                                           protectivePrice.ProductCode, protectivePrice.ReturnPrice,
                                           protectivePrice.Amount));
                        // The buyer's virtual account is looked up by the entry's user id,
                        // converted to text.
                        VirtualAccount virtualAccount =
                            accountRepos.GetByUserId<VirtualAccount>(protectivePrice.UserId.ToString());
                        // The refund is quantity times the protected unit price. For example,
                        // Amount 3 and ReturnPrice 12.50 give 37.50 deposited and logged.
                        decimal payBack = protectivePrice.Amount*protectivePrice.ReturnPrice;
                        virtualAccount.Deposit(payBack);
                        var log = new AccountLog();
                        log.Amount = payBack;
                        log.ByPeople = "job";
                        // The log repeats the deposited amount, names the job as the actor, and
                        // sets DepositDirection to true to go with the Deposit call above.
                        log.DepositDirection = true;
                        log.FormCode = protectivePrice.FormCode.ToString();
                        log.Remark = string.Format("价保回退金额。订单:{0}商品:{1}价保单价:{2}数量:{3}", protectivePrice.FormCode,
                                                   protectivePrice.ProductCode, protectivePrice.ReturnPrice,
                                                   protectivePrice.Amount);
                        virtualAccount.Logs.Add(log);
                        // The account is saved before Refunded is asked. This puts the save inside
                        // the same unit of work that the refund result then completes or drops.
                        accountRepos.SaveOrCreate(virtualAccount);
                        // The callback runs, and the unit of work is completed, only when Refunded
                        // reports success; otherwise the deposit is not committed.
                        if (protectiveDalService.Refunded(protectivePrice.AutoId))
                        {
                            callback(protectivePrice.AutoId);
                            uow.Complete();
                        }
                    }
                }
            }
            else
            {
                logger.Info(m => m("获取价保列表条数为0"));
            }
        }

        /// <summary>
        /// The data access this service needs, nested in the class. List supplies the entries to
        /// refund, and Refunded marks one entry by its AutoId and reports whether that worked.
        /// </summary>
        public interface IProtectivePriceDalService
        {
            /// <summary>
            /// 获取价保单，继续查出物流商以及出单时不可以用的一批赠品
            /// </summary>
            /// <returns></returns>
            IList<ProtectivePrice> List();
            /// <summary>
            /// 价保退款。
            /// </summary>
            /// <returns></returns>
            bool Refunded(int autoId);
        }
    }
}
