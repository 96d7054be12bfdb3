using System;

namespace Shared.Bl.Common
{
	/// <summary>
	/// Exception of the SOLLETOR framework; the data access rethrows provider errors as this type
	/// with the original error as InnerException.
	/// </summary>
	public class SolletorException : Exception
	{
		public SolletorException(string message) : base(message) { }

		public SolletorException(string message, Exception inner) : base(message, inner) { }

		public SolletorException(Exception inner) : base(inner.Message, inner) { }
	}
}
