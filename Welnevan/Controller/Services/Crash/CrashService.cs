/*
 * Reports errors and exceptions to the data store as crash events. An unhandled exception with a
 * known declaring type is sent under that type's full name. Other exceptions, and Error or
 * Exception logs, are named by the first space-separated token of the trimmed stack trace. Only
 * the first two reports per instance are sent, and later ones are dropped.
 */
using System;
using UnityEngine;

namespace Welnevan.Controller.Services.Crash {
  public class CrashService {

    public const int limit = 2;

    public const char Separator = ' ';

    public const string EmptyStackTrace = "Empty";

    public const string DefaultName = "Exception";

    private readonly ICarServices Services;

    public ICrashWrapper CrashWrapper;

    public int count = 0;

    public CrashService(ICarServices services) {
      Services = services;
      CrashWrapper = new CrashWrapper();
    }

    public void Init() {
      CrashWrapper.OnHandleException += HandleException;
      CrashWrapper.OnHandleLog += HandleLog;
    }

    private void HandleException(Exception exception) {
      if (exception.TargetSite != null && exception.TargetSite.DeclaringType != null) {
        Send(exception.Message, exception.StackTrace.Trim(), exception.TargetSite.DeclaringType.FullName);
        return;
      }
      HandleLog(exception.Message, exception.StackTrace, LogType.Exception);
    }

    private void HandleLog(string message, string stackTrace, LogType type) {
      if (type != LogType.Exception && type != LogType.Error) {
        return;
      }
      stackTrace = stackTrace == null ? EmptyStackTrace : stackTrace.Trim();
      // For the trace "Game.Update () (at x)" the name is "Game.Update". A trace with no space,
      // including "Empty", uses DefaultName.
      string name = stackTrace.IndexOf(Separator) < 0 ? DefaultName : stackTrace.Substring(0, stackTrace.IndexOf(Separator));
      Send(message, stackTrace, name);
    }

    private void Send(string message, string stackTrace, string name) {
      // count keeps rising past limit, so with limit 2 only the first and second calls are sent.
      if (count++ < limit) {
        Services.DataStoreService.Crash(stackTrace.Replace(Environment.NewLine, " "), name, message);
      }
    }
  }
}
