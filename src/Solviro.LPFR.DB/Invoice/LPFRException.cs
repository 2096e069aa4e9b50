using System;

namespace Solviro.LPFR.Invoice
{
    /// <summary>
    /// Error with a status code.
    /// </summary>
    public class LPFRException : Exception
    {
        /// <summary>
        /// Gets the status code.
        /// </summary>
        public LPFRStatusCodes Code { get; }

        /// <summary>
        /// Creates the exception with its status code.
        /// </summary>
        /// <param name="code"></param>
        public LPFRException(LPFRStatusCodes code) : base(code.ToString())
        {
            Code = code;
        }
    }
}
