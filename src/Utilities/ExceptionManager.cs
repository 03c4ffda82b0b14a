using System;
using System.Diagnostics;

namespace BelveNex.Utilities.v11
{
	/// <summary>
	/// Reports exceptions that the comparers catch. The report goes to System.Diagnostics.Trace,
	/// so the host decides where it ends up; reporting never throws.
	/// </summary>
	public static class ExceptionManager
	{
		private const string DefaultSourceName = "BelveNex";

		public static void HandleException(Exception exception)
		{
			HandleException(DefaultSourceName, exception);
		}

		public static void HandleException(string sourceName, Exception exception)
		{
			try
			{
				Trace.TraceError("{0}: {1}", sourceName, exception);
			}
			catch
			{
				// A failing trace listener must not turn a reported error into a new one.
			}
		}
	}
}
