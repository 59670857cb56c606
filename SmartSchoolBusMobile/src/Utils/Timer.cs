/*
 * Runs a countdown on a background task. Each tick calls a per-second callback with the remaining
 * time as mm:ss. A normal run-out then calls a completion callback on the main thread. Cancel
 * pushes the counter below the loop bound, which skips completion.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SmartSchoolBusMobile.Utils
{
    public delegate void CallBackMethod();
    public delegate void CallBackEverySecondMethod(string time);
    public class Timer
    {
        private CallBackEverySecondMethod _callBackEverySecondMethod;
        public bool isTimerFinished;
        private int _countDown;
        private CallBackMethod _callBackMethod;
        private Task task;

        public Timer(int countDown, CallBackEverySecondMethod _CallBackEverySecondMethod, CallBackMethod _CallBackMethod)
        {
            // Stored one lower so the first tick shows countDown minus 1. With 3, the ticks read
            // 00:02, 00:01 and 00:00, then the counter hits -1 and completion fires.
            _countDown = countDown - 1;
            _callBackMethod = _CallBackMethod;
            _callBackEverySecondMethod = _CallBackEverySecondMethod;
        }

        public void Start()
        {
            isTimerFinished = false;
            task = new Task(() =>
            {
                while (_countDown >= 0)
                {
                    // This callback runs on the background task's thread, not on the UI thread.
                    _callBackEverySecondMethod(ToString());
                    // Atomic, so a Cancel from the UI thread is not overwritten by this decrement.
                    Interlocked.Decrement(ref _countDown);
                    Task.Delay(1000).Wait();
                }
                isTimerFinished = true;

                // Only a natural finish leaves exactly -1; after Cancel the counter is -2 or
                // lower, so completion is skipped.
                if (_countDown == -1)
                    Device.BeginInvokeOnMainThread(() => _callBackMethod());

            });
            task.Start();
        }

        public void Cancel()
        {
            _countDown = -2;
        }

        public override string ToString()
        {
            // For example, 125 gives minute 2 and second 5, shown as 02:05.
            int minute = _countDown / 60;
            int second = _countDown % 60;
            string minuteString = minute >= 10 ? Convert.ToString(minute) : string.Format("0{0}", Convert.ToString(minute));
            string secondString = second >= 10 ? Convert.ToString(second) : string.Format("0{0}", Convert.ToString(second));
            return minuteString + ":" + secondString;
        }
    }
}
