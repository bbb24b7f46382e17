using System;
using Selnotec.Domain.Model.Products;
using Selnotec.Domain.Repository.Products;
using Selnotec.Services;

namespace Selnotec.Domain.Repository
{
    /// <summary>
    /// 事务上下文。
    /// </summary>
    public interface IUnitOfWork : IDisposable
    {
        /// <summary>
        /// 提交本次事务。
        /// </summary>
        void Complete();
    }
}
