// Stands in for Android's activity manager: creates activities and runs their lifecycle on the main
// thread (OnCreate, OnResume, OnPause), keeps the back stack, and turns intents that leave the app
// (a call, a browser) into device events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;

namespace SmartSchoolBus.Device
{
    internal static class Activities
    {
        static readonly List<Activity> stack = new List<Activity>();

        public static MainThread MainThread { get; set; }

        /// <summary>
        /// The activity the user sees, resumed; null on the home screen.
        /// </summary>
        public static Activity Front { get; private set; }

        /// <summary>
        /// The activity whose OnCreate is running.
        /// </summary>
        public static Activity Creating { get; private set; }

        public static Type LauncherActivity { get; set; }

        /// <summary>
        /// The native view that has the input focus.
        /// </summary>
        public static Android.Views.View FocusedView { get; set; }

        /// <summary>
        /// The user taps the app's icon: its launcher activity starts.
        /// </summary>
        public static void Launch()
        {
            MainThread.Post(() => Resume(Create(LauncherActivity, new Intent(Application.Context, LauncherActivity))));
        }

        /// <summary>
        /// Context.StartActivity: an activity of the app starts on the main thread's next turn; a call
        /// or a URI goes to another app.
        /// </summary>
        public static void Start(Context from, Intent intent)
        {
            if (intent.ComponentType == null)
            {
                var state = DeviceState.Current;
                if (intent.Action == Intent.ActionCall)
                {
                    state.Event("call placed: " + intent.Data);
                }
                else
                {
                    state.Event("intent " + intent.Action + " " + intent.Data);
                }
                return;
            }
            MainThread.Post(() =>
            {
                var previous = Front;
                Pause();
                var started = Create(intent.ComponentType, intent);
                Resume(started);
                if (previous != null && IsNoHistory(previous))
                {
                    stack.Remove(previous);
                }
            });
        }

        /// <summary>
        /// Back with nothing left to go back to in the app: the activity finishes and the one below
        /// it, if any, comes to the front.
        /// </summary>
        public static void Finish()
        {
            var finished = Front;
            Pause();
            stack.Remove(finished);
            if (stack.Count > 0)
            {
                Resume(stack.Last());
            }
        }

        /// <summary>
        /// The app goes to the background; the soft keyboard closes with its window.
        /// </summary>
        public static void Pause()
        {
            var front = Front;
            Front = null;
            front?.PerformPause();
            var device = DeviceState.Current;
            if (front != null && device.KeyboardShown)
            {
                device.KeyboardShown = false;
                device.Event("keyboard hidden");
            }
        }

        static Activity Create(Type type, Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            stack.Add(activity);
            Creating = activity;
            try
            {
                activity.PerformCreate(null);
            }
            finally
            {
                Creating = null;
            }
            return activity;
        }

        static void Resume(Activity activity)
        {
            Front = activity;
            activity.PerformResume();
            Ui.Current?.Sync();
        }

        static bool IsNoHistory(Activity activity)
        {
            return activity.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
        }

        public static void Reset()
        {
            stack.Clear();
            Front = null;
            Creating = null;
            FocusedView = null;
        }
    }
}
