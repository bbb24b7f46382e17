/*
 * Defines two string constants whose values equal their own names.
 */
namespace Selnotec.Domain
{
    public static class Constants
    {
        public const string NC_UNITOFWORK_TRANSACTION_CONNECTION = "NC_UNITOFWORK_TRANSACTION_CONNECTION";
        public const string NC_UNITOFWORK_STACK = "NC_UNITOFWORK_STACK";
    }
}
