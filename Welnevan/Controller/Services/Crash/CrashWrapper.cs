/*
 * Turns the domain's unhandled exceptions and every Unity log message into two events, subscribed
 * to in the constructor. Each event is raised only when it has a subscriber, so messages that
 * arrive before subscription are lost.
 */
using UnityEngine;
using System;

namespace Welnevan.Controller.Services.Crash {
  public class CrashWrapper : ICrashWrapper {

    public event Action<string, string, LogType> OnHandleLog;

    public event Action<Exception> OnHandleException;

    public CrashWrapper() {
      AppDomain.CurrentDomain.UnhandledException += HandleException;
      Application.logMessageReceived += HandleLog;
    }

    private void HandleException(object sender, UnhandledExceptionEventArgs e) {
      if (OnHandleException != null) {
        OnHandleException((Exception)e.ExceptionObject);
      }
    }

    private void HandleLog(string condition, string stackTrace, LogType type) {
      if (OnHandleLog != null) {
        OnHandleLog(condition, stackTrace, type);
      }
    }
  }
}
