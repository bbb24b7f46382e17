/*
 * Lists three database connection targets with implicit values 0, 1 and 2.
 */
using Selnotec.Domain.Model.Suppliers;

namespace Selnotec.Domain.Repository
{
    /// <summary>
    /// 数据库连接类型
    /// </summary>
    public enum DBConnectionType
    {
        Selnotec,
        BelveNix,
        Customer
    }
}
