/*
 * Kinds of category change; the implicit values run 0 to 3.
 */
namespace Selnotec.Services.Promotions
{
    /// <summary>
    /// 类别的变动方式
    /// </summary>
    public enum CategoryChangeType
    {
        Create,
        Update,
        Delete,
        Move
    }
}
