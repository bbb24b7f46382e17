/*
 * Holds paging values as four independent settable integers: page size, current page number, total
 * pages and total records. Nothing here derives the page count from records and size or checks
 * their ranges, so callers must set each value consistently.
 */
namespace Selnotec.Domain.Repository
{
    public class Paginator
    {
        /// <summary>
        /// 页大小
        /// </summary>
        private int pageSize;

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// 当前页码
        /// </summary>
        private int pageNo;

        public int PageNo
        {
            get { return pageNo; }
            set { pageNo = value; }
        }

        /// <summary>
        /// 总页数
        /// </summary>
        private int pages;

        public int Pages
        {
            get { return pages; }
            set { pages = value; }
        }

        /// <summary>
        /// 总记录数
        /// </summary>
        private int records;

        public int Records
        {
            get { return records; }
            set { records = value; }
        }
    }
}
