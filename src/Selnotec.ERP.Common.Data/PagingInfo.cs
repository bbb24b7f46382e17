using Selnotec.Domain.Repository;

namespace Selnotec.ERP.Common.Data
{
    /// <summary>
    /// 分页信息
    /// </summary>
    public class PagingInfo : Paginator
    {
    }
}
