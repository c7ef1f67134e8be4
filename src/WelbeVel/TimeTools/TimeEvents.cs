/*
 * Static event hub: internal methods raise the public hour, minute, second, cheat and check-result
 * delegates only when something has subscribed, and UpdateTime stores the latest HourCheckResult.
 */
using System;

namespace WelbeVel.TimeTools
{
    public static class TimeEvents
    {
        public static Action<int> OnHourPassed;
        public static Action<int> OnMinutePassed;
        public static Action<int> OnSecondPassed;

        public static Action OnCheatDetected;

        /// <summary>
        /// Before any UpdateTime call this returns a fresh placeholder of 0 days, default time and
        /// false, without storing it.
        /// </summary>
        public static HourCheckResult GetLastTimeCheck()
        {
            return _lastHourCheck == null ? new HourCheckResult(0, default(DateTime), false) : _lastHourCheck;
        }
        private static HourCheckResult _lastHourCheck;

        public static DateTime CurrentUTCTime;

        public static Action<HourCheckResult> OnCheckResult;

        public static void ForceTimeCheck()
        {
            if (_forceTimeCheck != null)
                _forceTimeCheck();
        }

        /// <summary>
        /// Hook for code in this assembly to install; ForceTimeCheck does nothing while it is null.
        /// </summary>
        internal static Action _forceTimeCheck;

        internal static void MinutePassed(int minutes)
        {
            if (OnMinutePassed != null)
                OnMinutePassed(minutes);
        }

        internal static void HourPassed(int hours)
        {
            if (OnHourPassed != null)
                OnHourPassed(hours);
        }

        internal static void SecondPassed(int seconds)
        {
            if (OnSecondPassed != null)
                OnSecondPassed(seconds);
        }

        internal static void UpdateTime(int days, DateTime timeChecked, bool succesFullChecked)
        {
            // Stored before notifying, so handlers that call GetLastTimeCheck see this result.
            _lastHourCheck = new HourCheckResult(days, timeChecked, succesFullChecked);
            if (OnCheckResult != null)
                OnCheckResult(_lastHourCheck);
        }

        internal static void CheatedDetected()
        {
            if (OnCheatDetected != null)
                OnCheatDetected();
        }
    }
}
