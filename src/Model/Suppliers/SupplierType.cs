using System.ComponentModel;
using Selnotec.Common;
using Iesi.Collections.Generic;

namespace Selnotec.Domain.Model.Suppliers
{
    /// <summary>
    /// 供应商供应商
    /// </summary>
    public enum SupplierType
    {
        /// <summary>
        /// 原料
        /// </summary>
        [Description("原料")]
        material = 0,

        /// <summary>
        /// 成品
        /// </summary>
        [Description("成品")]
        product = 1,
    }
}
