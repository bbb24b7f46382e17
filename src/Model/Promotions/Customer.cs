/*
 * Holds a customer's level and medium id as plain strings; VIPCustomerConstraint reads Level and
 * treats a null or empty Level as not VIP.
 */
using System;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 顾客.
    /// </summary>
    [Serializable]
    public class Customer
    {
        #region Fields

        private string level;
        private string mediumId;

        #endregion
        #region Properties

        /// <summary>
        /// 获取或设置不同级别VIP顾客表示
        /// </summary>
        /// <value>顾客有效标识</value>
        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        public string MediumId
        {
            get { return mediumId; }
            set{ mediumId = value; }
        }

        #endregion
    }
}
