/*
 * Declares callback shapes for a finished WWW request, a string-keyed set of them, progress
 * updates, and parameterless async and finish notices.
 */
using UnityEngine;

public delegate void WWWEvent(string path, WWW www);
public delegate void WWWEvents(System.Collections.Generic.Dictionary<string,WWW> wwws);
public delegate void onAsync();
public delegate void onFinished();
public delegate void ProgressEvents(string path,WWW www,float progress);
