/*
 * Application exception carrying a message and, optionally, the exception that caused it.
 */
using System;

public class FilterException : ApplicationException
{
	public FilterException(string Message) : base(Message)
	{
	}
	public FilterException(string Message, Exception Inner) : base(Message, Inner)
	{
	}
}
