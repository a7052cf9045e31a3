/*
 * Exception carrying the Engage error code of a failed call, so callers can react to specific
 * faults by ErrorCode, as SilverpopService does with an exception filter.
 */
using Episerver.Marketing.Connector.Silverpop.Enums;
using System;

namespace Episerver.Marketing.Connector.Silverpop.APIs
{
    public class SilverpopException : Exception
    {
        public APIError ErrorCode { get; set; }

        public SilverpopException(string errorMessage, APIError eCode) : base(errorMessage)
        {
            ErrorCode = eCode;
        }
        public SilverpopException(string errorMessage, APIError eCode, Exception innerEx) : base(errorMessage, innerEx)
        {
            ErrorCode = eCode;
        }
    }
}
