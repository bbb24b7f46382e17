using System.Collections.Generic;
using Selnotec.Domain.Model.Stock;

namespace Selnotec.Domain.Repository.Stock
{
    /// <summary>
    /// 货位的仓储接口
    /// </summary>
    public interface ILocationRepos
    {
        /// <summary>
        /// 如果货位(信息)存在就修改，不存在就新建
        /// </summary>
        /// <param name="location"></param>
        void SaveOrCreate(Location location);

        /// <summary>
        /// 根据查询条件获取数据
        /// </summary>
        /// <param name="queryMode"></param>
        /// <param name="example"></param>
        /// <returns></returns>
        IList<Location> QBE(int queryMode, Location example);


        /// <summary>
        /// 依据区间查询出的货位列表,用于打印货位条码
        /// </summary>
        /// <param name="queryMode"></param>
        /// <param name="locationNo"></param>
        /// <param name="locationBegin"></param>
        /// <param name="locationEnd"></param>
        /// <returns></returns>
        IList<Location> QueryByPrint(int queryMode, string locationNo, string locationBegin, string locationEnd);
    }
}
