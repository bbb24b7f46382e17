/*
 * Declares no members, so any class can implement it as it is.
 */
namespace Selnotec.Domain.Service
{
    public interface IGlobalContext
    {
    }
}
