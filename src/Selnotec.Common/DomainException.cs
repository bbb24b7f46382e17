using System;

namespace Selnotec.Common
{
    /// <summary>
    /// Base of the exceptions that break a domain rule.
    /// </summary>
    [Serializable]
    public class DomainException : Exception
    {
        public DomainException()
        {
        }

        public DomainException(string message)
            : base(message)
        {
        }
    }
}
