/*
 * Raises events for log messages with their LogType and for exceptions.
 */
using System;

using UnityEngine;

namespace Welnevan.Controller.Services.Crash
{
	public interface ICrashWrapper
	{
		event Action<string, string, LogType> OnHandleLog;
		event Action<Exception> OnHandleException;
	}
}
