/*
 * A DomainException subtype that only forwards its message to the base constructor.
 */
using Selnotec.Common;

namespace Selnotec.Domain.Model.AfterSales
{
    public class PretreatmentExclusiveException : DomainException
    {
       public PretreatmentExclusiveException(string message):base(message) { }
    }
}
