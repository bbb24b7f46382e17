using System;

namespace Selnotec.Domain.Model.Promotions.RuleEngine
{
    /// <summary>
    /// Thrown when a non-repeatable promotion would be applied a second time.
    /// </summary>
    public class CannotApplyNoneRepeatableMoreThanOnceException : Exception
    {
    }
}
