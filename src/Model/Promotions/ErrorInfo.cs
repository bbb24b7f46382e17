/*
 * Serializable holder of an error flag and a message list. The list is created on first read, and
 * HasError is set independently of it.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class ErrorInfo
    {
        private List<string> errorMessages;

        private bool hasError;

        public bool HasError
        {
            get { return hasError; }
            set { hasError = value; }
        }

        public List<string> ErrorMessages
        {
            get { return errorMessages ?? (errorMessages = new List<string>()); }
            set { errorMessages = value; }
        }
    }
}
