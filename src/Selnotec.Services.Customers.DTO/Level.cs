/*
 * Customer levels; the values run from 0 for Normal to 2 for SVIP.
 */
namespace Selnotec.Services.Customers.DTO
{
    /// <summary>
    /// 会员等级
    /// </summary>
    public enum Level
    {
        Normal = 0,
        VIP = 1,
        SVIP = 2
    }
}
