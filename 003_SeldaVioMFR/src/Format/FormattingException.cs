/*
 * Exceptions for formatting-parameter text that cannot be parsed. The parameter variant builds its
 * message from the parameter's description, its value and the reason.
 */
using System;

namespace SeldaVio.MFR.Format
{
	public class FormattingException : ApplicationException
	{
		public FormattingException(string Message) : base(Message)
		{
		}
		public FormattingException(string Message, Exception InnerException) : base(Message, InnerException)
		{
		}
	}

	public class FormatParamException : FormattingException
	{
		public readonly string ParamDesc;
		public readonly string ParamValue;
		public readonly string ErrorMessage;

		/// <summary>
		/// The empty base message is never used, because Message is composed on demand, for example
		/// "'x' is not a valid 'Count' value. Must be a number".
		/// </summary>
		public FormatParamException(string ParamDesc, string ParamValue, string ErrorMessage) : base("")
		{
			this.ParamDesc = ParamDesc;
			this.ParamValue = ParamValue;
			this.ErrorMessage = ErrorMessage;
		}

		public override string Message
		{
			get
			{
				return string.Format("'{0}' is not a valid '{1}' value. {2}",
					ParamValue,
					ParamDesc,
					ErrorMessage);
			}
		}
	}
}
