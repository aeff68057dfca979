// The Android host's part: launches MainActivity, and pauses and stops it when standard input ends.
using System;
using Android.App;
using AnyPDF.Droid;

var instrumentation = new Instrumentation();
var activity = new MainActivity();
instrumentation.CallActivityOnCreate(activity, null);
instrumentation.CallActivityOnStart(activity);
instrumentation.CallActivityOnResume(activity);

while (Console.ReadLine() != null) { }

instrumentation.CallActivityOnPause(activity);
instrumentation.CallActivityOnStop(activity);
