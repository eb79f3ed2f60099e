// Stand-in for the phone: starts the app named by RangerApp's AndroidManifest.xml on the Android stand-in,
// then takes commands from standard input (or from a script file given as the argument) and prints the screen after each, once the app has settled.
//   dotnet run --project stubs/Device [script]
// Commands (ids are the names in Resource.Id; a view without one, such as a preference's, goes by its content description; a command acts only on a view shown,
// and select takes the item whose text is the one given before one that only contains it):
//   screen | type <id> <text> | tap <id> | check <id> | select <spinner-id> <text> | item <list-id> <index>
//   menu <item-id> | dialog ok|cancel | back | gps <lat> <lon> | wait <ms>
// The camera app: when the app asks it for a picture (an IMAGE_CAPTURE intent), the device writes a blank PNG to the intent's output file
// (the n-th picture is 64n x 48n pixels), answers OK and prints the screen again. A picture shown in an image view prints as "picture <w>x<h>",
// a map its markers as rows.
// The app's log goes to the file named by DEVICE_LOG (default: ranger-device.log in the temp folder).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static class Program
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static Dictionary<int, string> s_oIdNames;
        static TextWriter s_oScreen;
        static Type s_oApplicationType, s_oLauncherType;
        static int s_iIntentsShown, s_iPictures;
        /// <summary>The app's web calls in flight, as HttpClient reports them.</summary>
        static readonly ConcurrentDictionary<System.Diagnostics.Activity, bool> s_oCalls = new ConcurrentDictionary<System.Diagnostics.Activity, bool>();

        public static int Main(string[] args)
        {
            s_oScreen = Console.Out;
            string sLog = Environment.GetEnvironmentVariable("DEVICE_LOG") ?? Path.Combine(Path.GetTempPath(), "ranger-device.log");
            Console.SetOut(TextWriter.Synchronized(new StreamWriter(sLog) { AutoFlush = true }));

            ActivitySource.AddActivityListener(new ActivityListener
            {
                ShouldListenTo = s => s.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> o) => ActivitySamplingResult.AllData,
                ActivityStarted = a => s_oCalls[a] = true,
                ActivityStopped = a => s_oCalls.TryRemove(a, out _)
            });
            ReadManifest(Assembly.Load("RangerApp"));
            s_oIdNames = s_oLauncherType.Assembly.GetType("Shared.Droid.Resource+Id").GetFields()
                .GroupBy(f => (int)f.GetValue(null)).ToDictionary(g => g.Key, g => g.First().Name);

            ActivityHost.Start((Application)Activator.CreateInstance(s_oApplicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer), s_oLauncherType);
            Print();

            TextReader oInput = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
            string sLine;
            while ((sLine = oInput.ReadLine()) != null)
            {
                sLine = sLine.Trim();
                if (sLine.Length == 0 || sLine.StartsWith("#"))
                {
                    continue;
                }
                s_oScreen.WriteLine("> " + sLine);
                // What the command acts on may not be on screen yet while the app still works: tried again, as a user waits for it, for up to 10 s
                for (Stopwatch oClock = Stopwatch.StartNew(); ; Thread.Sleep(200))
                {
                    try
                    {
                        Execute(sLine.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries));
                    }
                    catch (ArgumentException) when (oClock.ElapsedMilliseconds < 10000)
                    {
                        continue;
                    }
                    catch (Exception e)
                    {
                        s_oScreen.WriteLine("! " + e.Message);
                    }
                    break;
                }
                Print();
                if (TakePictures())
                {
                    Print();
                }
            }
            return 0;
        }

        /// <summary>The application class and the MAIN/LAUNCHER activity, as the Android system finds them.</summary>
        static void ReadManifest(Assembly oApp)
        {
            XDocument oManifest = XDocument.Load(oApp.GetManifestResourceStream("AndroidManifest.xml"));
            XElement oApplication = oManifest.Root.Element("application");
            ActivityHost.PackageName = (string)oManifest.Root.Attribute("package");
            ActivityHost.PackageInfo.VersionName = (string)oManifest.Root.Attribute(AndroidNs + "versionName");
            s_oApplicationType = FindType((string)oApplication.Attribute(AndroidNs + "name"));
            s_oLauncherType = FindType(oApplication.Elements("activity")
                .First(a => a.Descendants("action").Any(x => (string)x.Attribute(AndroidNs + "name") == "android.intent.action.MAIN"))
                .Attribute(AndroidNs + "name").Value);
        }

        static Type FindType(string sName) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(sName)).FirstOrDefault(t => t != null)
            ?? Assembly.Load("Shared.Droid").GetType(sName, true);

        static void Execute(string[] sWords)
        {
            string sArg = sWords.Length > 1 ? sWords[1] : "";
            string sRest = sWords.Length > 2 ? sWords[2] : "";
            switch (sWords[0])
            {
                case "screen":
                    break;
                case "type":
                    ActivityHost.Run(() => { View<TextView>(sArg).Text = sRest; });
                    break;
                case "tap":
                    ActivityHost.Run(() => View<View>(sArg).PerformClick());
                    break;
                case "check":
                    ActivityHost.Run(() => { CompoundButton oButton = View<CompoundButton>(sArg); if (!oButton.Checked) oButton.PerformClick(); });
                    break;
                case "select":
                    ActivityHost.Run(() =>
                    {
                        AdapterView oSpinner = View<AdapterView>(sArg);
                        int iIndex = Enumerable.Range(0, oSpinner.ChildCount).OrderBy(i => Texts(oSpinner.GetChildAt(i)) != sRest).FirstOrDefault(i => Texts(oSpinner.GetChildAt(i)).Contains(sRest), -1);
                        if (iIndex < 0)
                        {
                            throw new ArgumentException("no item '" + sRest + "' in " + sArg);
                        }
                        oSpinner.SetSelection(iIndex);
                    });
                    break;
                case "item":
                    ActivityHost.Run(() =>
                    {
                        if (!View<AdapterView>(sArg).PerformItemClick(int.Parse(sRest.Length > 0 ? sRest : "0")))
                        {
                            throw new ArgumentException("no item " + sRest + " in " + sArg);
                        }
                    });
                    break;
                case "menu":
                    if (!ActivityHost.SelectMenuItem(IdOf(sArg)))
                    {
                        throw new ArgumentException("no menu item " + sArg);
                    }
                    break;
                case "dialog":
                    ActivityHost.Run(() => (ActivityHost.Dialogs.LastOrDefault() as AlertDialog ?? throw new ArgumentException("no dialog on screen")).PerformClick(sArg != "cancel"));
                    break;
                case "back":
                    ActivityHost.Back();
                    break;
                case "gps":
                    Xamarin.Essentials.Geolocation.Current = new Xamarin.Essentials.Location(double.Parse(sArg), double.Parse(sRest));
                    break;
                case "wait":
                    Thread.Sleep(int.Parse(sArg));
                    break;
                default:
                    throw new NotSupportedException("unknown command " + sWords[0]);
            }
        }

        /// <summary>Plays the camera app for each picture asked for: a blank PNG in the intent's output file, and the answer OK.</summary>
        static bool TakePictures()
        {
            List<Android.Content.Intent> oAsked = ActivityHost.Intents.Where(i => i.Action == Android.Provider.MediaStore.ActionImageCapture).ToList();
            foreach (Android.Content.Intent oIntent in oAsked)
            {
                s_iPictures++;
                string sFile = new Uri(oIntent.Extras[Android.Provider.MediaStore.ExtraOutput].ToString()).LocalPath;
                using (FileStream oFile = File.Create(sFile))
                {
                    Android.Graphics.Bitmap.CreateBitmap(64 * s_iPictures, 48 * s_iPictures, Android.Graphics.Bitmap.Config.Rgb565).Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, oFile);
                }
                s_oScreen.WriteLine("(the camera takes picture " + 64 * s_iPictures + "x" + 48 * s_iPictures + " into " + Path.GetFileName(sFile) + ")");
                ActivityHost.Answer(oIntent, Result.Ok);
            }
            s_iIntentsShown = ActivityHost.Intents.Count;
            return oAsked.Count > 0;
        }

        static int IdOf(string sName) => s_oIdNames.FirstOrDefault(p => p.Value == sName, new KeyValuePair<int, string>(0, null)).Key is int iId && iId != 0
            ? iId : throw new ArgumentException("no id " + sName);

        /// <summary>The view of that id or description that is shown on the screen (it and every view around it visible).</summary>
        static T View<T>(string sName) where T : View =>
            (s_oIdNames.ContainsValue(sName) ? ActivityHost.CurrentActivity?.FindViewById(IdOf(sName)) : Described(ActivityHost.CurrentActivity?.FindViewById(global::Android.Resource.Id.Content), sName)) is T oView && Shown(oView)
            ? oView : throw new ArgumentException("no " + typeof(T).Name + " " + sName + " on screen");

        static bool Shown(View oView) => oView == null || (oView.Visibility == ViewStates.Visible && Shown(oView.Parent));

        /// <summary>The view (or child of it) whose content description is the name.</summary>
        static View Described(View oView, string sName) => oView == null || oView.ContentDescription == sName ? oView
            : oView is ViewGroup oGroup ? Enumerable.Range(0, oGroup.ChildCount).Select(i => Described(oGroup.GetChildAt(i), sName)).FirstOrDefault(v => v != null) : null;

        /// <summary>Prints the screen once the app has settled (nothing changed for a second, no handler at work and no web call out but the push hub's long poll, at most 20 s);
        /// reopens the app when it closed.</summary>
        static void Print()
        {
            string sScreen = null;
            Stopwatch oClock = Stopwatch.StartNew();
            for (int iStable = 0; iStable < 5 && oClock.ElapsedMilliseconds < 20000; )
            {
                Thread.Sleep(200);
                string sNow = ActivityHost.Run(Render);
                iStable = sNow == sScreen && ActivityHost.Working == 0 && !s_oCalls.Keys.Any(a => !(a.GetTagItem("url.full") as string ?? "").Contains("/signalr/")) ? iStable + 1 : 0;
                sScreen = sNow;
                if (ActivityHost.CurrentActivity == null)
                {
                    s_oScreen.WriteLine("(the app closed; opening it again)");
                    ActivityHost.Run(() => ActivityHost.Application.StartActivity(new Android.Content.Intent(ActivityHost.Application, s_oLauncherType)));
                }
            }
            s_oScreen.Write(sScreen);
            s_oScreen.Flush();
            s_iIntentsShown = ActivityHost.Intents.Count;
        }

        static string Render()
        {
            StringBuilder sb = new StringBuilder();
            Activity oActivity = ActivityHost.CurrentActivity;
            sb.AppendLine("=== " + ActivityHost.Title + " (" + oActivity?.GetType().Name + ") ===");
            if (oActivity != null)
            {
                Render(oActivity.FindViewById(global::Android.Resource.Id.Content), sb);
            }
            foreach (Dialog oDialog in ActivityHost.Dialogs)
            {
                AlertDialog oAlert = oDialog as AlertDialog;
                sb.AppendLine("[dialog] " + oAlert?.Title + ": " + oAlert?.Message + "  [" + oAlert?.PositiveButton + "|" + oAlert?.NegativeButton + "]");
            }
            foreach (Android.Content.Intent oIntent in ActivityHost.Intents.Skip(s_iIntentsShown))
            {
                sb.AppendLine("[intent] " + oIntent.Action + " " + oIntent.Data + " " + string.Join(" ", oIntent.Extras.Select(p => p.Key + "=" + p.Value)));
            }
            return sb.ToString();
        }

        static void Render(View oView, StringBuilder sb)
        {
            if (oView == null || oView.Visibility != ViewStates.Visible)
            {
                return;
            }
            string sName = s_oIdNames.TryGetValue(oView.Id, out string sIdName) ? sIdName : oView.ContentDescription;
            string sState = oView switch
            {
                CompoundButton b => (b.Checked ? "[x] " : "[ ] ") + b.Text,
                Spinner s => "= " + (s.SelectedItemPosition >= 0 && s.SelectedItemPosition < s.ChildCount ? Texts(s.GetChildAt(s.SelectedItemPosition)) : ""),
                AdapterView a => a.ChildCount + " rows",
                EditText e => "\"" + e.Text + "\"" + (e.Text.Length == 0 && e.Hint != null ? " (" + e.Hint + ")" : ""),
                ImageView i when i.Bitmap != null => Picture(i),
                TextView t => t.Text,
                _ => null,
            };
            if (sName != null && (sState != null || oView is not ViewGroup))
            {
                sb.AppendLine("  " + sName + " " + oView.GetType().Name + (oView.Enabled ? "" : " (disabled)") + (sState != null ? " " + sState : ""));
            }
            if (oView is Android.Gms.Maps.MapView oMap)
            {
                sb.AppendLine("  map " + oMap.Map.Markers.Count + " markers");
                for (int i = 0; i < oMap.Map.Markers.Count; i++)
                {
                    sb.AppendLine("    [" + i + "] marker at " + oMap.Map.Markers[i].Position);
                }
            }
            else if (oView is AdapterView oList && oView is not Spinner)
            {
                for (int i = 0; i < oList.ChildCount; i++)
                {
                    sb.AppendLine("    [" + i + "] " + Texts(oList.GetChildAt(i)));
                }
            }
            else if (oView is ViewGroup oGroup && oView is not Spinner)
            {
                for (int i = 0; i < oGroup.ChildCount; i++)
                {
                    Render(oGroup.GetChildAt(i), sb);
                }
            }
        }

        static string Picture(ImageView oImage) => "picture " + oImage.Bitmap.Width + "x" + oImage.Bitmap.Height;

        /// <summary>The texts shown in a view and its visible children, joined.</summary>
        static string Texts(View oView)
        {
            if (oView == null || oView.Visibility != ViewStates.Visible)
            {
                return "";
            }
            if (oView is TextView oText)
            {
                return oText.Text;
            }
            if (oView is ImageView oImage)
            {
                return oImage.Bitmap != null ? Picture(oImage) : "";
            }
            ViewGroup oGroup = oView as ViewGroup;
            return oGroup == null ? "" : string.Join(" | ", Enumerable.Range(0, oGroup.ChildCount).Select(i => Texts(oGroup.GetChildAt(i))).Where(s => s.Length > 0));
        }
    }
}
