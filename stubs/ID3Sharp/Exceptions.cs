// Stand-in for ID3Sharp's exception namespace (ID3Sharp is not part of this source).
using System;

namespace ID3Sharp.Exceptions
{
	/// <summary>
	/// Thrown when a tag found in a file cannot be parsed.
	/// </summary>
	public class InvalidTagException : Exception
	{
		public InvalidTagException(string pMessage, Exception pInner)
			: base(pMessage, pInner)
		{
		}
	}
}
