/*
 * A stock location record with audit fields, a district code, an enabled flag and a list of
 * storages. Disable is its one behaviour. It refuses a location with no number, adds up the
 * quantity held across the location's storages, and clears the enabled flag only when that total
 * is zero. QueryMode lists the ways a caller can look locations up.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Stock
{
    public class Location
    {
        #region Properties

        private string belongTo;
        private string createBy;
        private DateTime createTime;
        private string districtCode;
        private bool enable;
        private long id;
        private string no;
        private IList<LocationStorage> storages;
        private string updateBy;
        private DateTime updateTime;

        public Location()
        {
            // Storages starts as an empty list, though the setter can later replace it, including
            // with null.
            storages = new List<LocationStorage>();
        }

        public string CreateBy
        {
            get { return createBy; }
            set { createBy = value; }
        }

        public string UpdateBy
        {
            get { return updateBy; }
            set { updateBy = value; }
        }

        public string No
        {
            get { return no; }
            set { no = value; }
        }

        public string BelongTo
        {
            get { return belongTo; }
            set { belongTo = value; }
        }

        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public DateTime CreateTime
        {
            get { return createTime; }
            set { createTime = value; }
        }

        public DateTime UpdateTime
        {
            get { return updateTime; }
            set { updateTime = value; }
        }

        public IList<LocationStorage> Storages
        {
            get { return storages; }
            set { storages = value; }
        }

        /// <summary>
        /// 配货区编码
        /// </summary>
        public string DistrictCode
        {
            get
            {
                return districtCode;
            }
            set
            {
                districtCode = value;
            }
        }


        #endregion

        /// <summary>
        /// 禁用货位
        /// </summary>
        public void Disable()
        {
            // A null or empty No marks a location that has not been created yet, and such a
            // location throws InvalidOperationException.
            if (String.IsNullOrEmpty(no))
            {
                throw new InvalidOperationException(
                    "Can not disable newly created Location!");
            }

            int stockCount = 0;
            // A null or empty storage list leaves the total at 0, so such a location can be
            // disabled.
            if (Storages != null && storages.Count != 0)
            {
                foreach (LocationStorage storage in Storages)
                {
                    // Quantities are added as stored. For example, storages holding 3 and 0 total
                    // 3, which throws LocationStoragesNotEmptyException below.
                    stockCount += storage.Quality;
                }
            }

            if (stockCount != 0)
            {
                throw new LocationStoragesNotEmptyException(this);
            }

            // Only the in-memory flag changes; nothing is saved here.
            Enable = false;
        }

        #region Nested type: QueryMode

        public enum QueryMode
        {
            /// <summary>
            /// QueryByDistrictAndBelong is 1 and each following member is one more, up to 7 for
            /// QueryEmptyByDistrictAndBelong.
            /// </summary>
            QueryByDistrictAndBelong = 1,
            QueryByNo,
            QueryById,
            QueryByNoBlur,
            QueryByPrintAll,
            QueryByPrintSingle,
            /// <summary>
            /// 不考虑货位的使用情况，查询大区内的所有货位
            /// </summary>
            QueryEmptyByDistrictAndBelong
        }

        #endregion
    }
}
