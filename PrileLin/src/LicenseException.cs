/*
 * Declares an internal exception type whose only constructor passes a message to Exception.
 */
using System;

namespace PrileLin
{
	class LicenseException : Exception
	{
		public LicenseException(string msg) : base(msg)
		{
		}
	}
}
