using System;
using System.Runtime.Serialization;
using System.Resources;

namespace Talritix.NTag
{
	/// <summary>
	/// Represents an exception in the NTag library.
	/// </summary>
	[Serializable()]
	public sealed class ProcessorException : System.ApplicationException {
		/// <exclude/>
		public ProcessorException() {}
		/// <exclude/>
		public ProcessorException(String message) : base(message) {}
		/// <exclude/>
		public ProcessorException(string message, Exception ex) : base(message, ex) {}
		/// <exclude/>
		private ProcessorException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
