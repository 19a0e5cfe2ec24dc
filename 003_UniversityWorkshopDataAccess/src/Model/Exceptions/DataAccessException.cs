/*
 * An exception for data access failures, with an optional inner exception that carries the
 * underlying cause.
 */
using System;

namespace University.Workshop.Model.Exceptions
{
	public class DataAccessException : Exception
	{
		public DataAccessException(string message) : base(message)
		{
		}

		public DataAccessException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
