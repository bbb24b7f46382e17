/*
 * Product sales flags; only Normal, value 0, which has a Description.
 */
using System.ComponentModel;

namespace Selnotec.Services.Order
{
    /// <summary>
    /// 产品销售标志
    /// </summary>
    public enum SalesFlag
    {
        [Description("正常")]
        Normal = 0
    }
}
