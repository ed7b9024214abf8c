/*
 * Defines an exception type, raised with or without a message.
 */
using System;

internal class HashException : Exception
{
	public HashException()
	{
	}

	public HashException(string message) : base(message)
	{
	}
}
