
/*
 * Plain record of stock at a location. It holds a key id, a location id, a product code, a stock
 * count kept in the field named quality, and a flag. Each property reads and writes its field with
 * no checks, and QueryMode names the two ways a lookup can be keyed.
 */
namespace Selnotec.Domain.Model.Stock
{
    public class LocationStorage
    {
        /// <summary>
        /// QueryByLocationId is fixed at 1, and QueryProductCode follows implicitly as 2. No member
        /// has the value 0, so a default QueryMode matches neither.
        /// </summary>
        public enum QueryMode
        {
            /// <summary>
            /// 按库位编号查询
            /// </summary>
            QueryByLocationId = 1,
            /// <summary>
            /// 按产品编号查询
            /// </summary>
            QueryProductCode
        }

        #region Private Fields
        /// <summary>
        /// 主键ID
        /// </summary>
        long id;
        /// <summary>
        /// 是否处于预配送
        /// </summary>
        bool isRedeploy;
        /// <summary>
        /// 库位编号
        /// </summary>
        long locationId;
        /// <summary>
        /// 产品编号
        /// </summary>
        string productCode;
        /// <summary>
        /// 库存
        /// </summary>
        int quality;
        #endregion

        #region Props
        public long Id
        {
            get { return id; }
            set { id = value; }
        }
        public long LocationId
        {
            get { return locationId; }
            set { locationId = value; }
        }
        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }
        /// <summary>
        /// Returns the stock count from the quality field. Nothing here limits it to zero or above.
        /// </summary>
        public int Quality
        {
            get { return quality; }
            set { quality = value; }
        }
        public bool IsRedeploy
        {
            get { return isRedeploy; }
            set { isRedeploy = value; }
        }
        #endregion
    }
}
