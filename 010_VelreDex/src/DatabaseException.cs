using System;
using System.Linq;

namespace VelreDex
{
    /// <summary>
    /// Specialized exception for exceptions from the database
    /// </summary>
    public class DatabaseException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseException"/> class.
        /// </summary>
        public DatabaseException(string message)
            : base(message)
        {
        }
    }
}
