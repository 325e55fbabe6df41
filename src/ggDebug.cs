/*
 * Logs call-stack details to the Unity console for debugging.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class ggDebug {
    public static void PrintCS() {
        StackTrace stackTrace = new StackTrace();
        StackFrame[] frames = stackTrace.GetFrames();
 
        String temp = string.Empty;
        // Frames run innermost first, so the line starts with PrintCS itself.
        foreach (StackFrame sf in frames) {
            temp = temp + sf.GetMethod().Name + " ";
        }
 
        Debug.Log(temp);
    }
    
    public static void LogThis(){
        StackTrace stackTrace = new StackTrace();
        StackFrame[] frames = stackTrace.GetFrames();
        // Frame 0 is LogThis itself, so frame 1 names the method that called it.
        StackFrame sf = frames[1];
        Debug.Log(sf.GetMethod().Name);
    }
}
