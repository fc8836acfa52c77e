using System;
using UnityEngine;

/// <summary>
/// Reports exceptions that the code caught and handled. No crash report service is linked, so the
/// exception goes to the log.
/// </summary>
public static class CrashReportToolWrapper
{
    public static void LogHandledException(Exception e)
    {
        Debug.LogException(e);
    }
}
