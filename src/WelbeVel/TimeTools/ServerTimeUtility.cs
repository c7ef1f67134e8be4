/*
 * Fetches server time through ServerTimeChecker at most once per hour window, caches the outcome
 * as a ServerTimeResult and passes it to a callback. GetServerTime either runs a fresh check or
 * hands back the stored result. A check marks the clock as tampered with when a successful server
 * time differs from local UTC by more than _dayLimit whole days.
 */
using System;
using WelbeVel.Services.Impl;

namespace WelbeVel.TimeTools
{
    public class ServerTimeUtility
    {
        private const int DefaultDayLimit = 0;

        private const int DefaultHourLimit = 0;

        private DateTime _cachedServerTime;

        private DateTime _utcTime;

        private bool _tamperedWithTime;

        private ServerTimeResult _lastServerTimeResult;

        private DateTime _lastTimeChecked;

        private int _dayLimit;

        private int _hourLimit;

        public DateTime CachedServerTime
        {
            get { return this._cachedServerTime; }
        }

        public bool IsTamperedWithTime
        {
            get { return this._tamperedWithTime; }
        }

        public ServerTimeResult LastServerTimeResult
        {
            get { return this._lastServerTimeResult; }
        }

        public ServerTimeUtility() 
        {
        }

        public void GetServerTime(Action<ServerTimeResult> callback)
        {
            if (this.IsAllowedToCheck())
                this.CheckServerTime(callback);
            else
                this.SendCallback(callback, this._lastServerTimeResult);
        }

        private void CheckServerTime(Action<ServerTimeResult> callback)
        {
            bool succesState = false;
            using (var checker = new ServerTimeChecker())
            {
                // The result below is built after this block from what the callback stored; if the
                // checker answered later, succesState would still be false and the fields would
                // hold earlier values.
                checker.GetServerTime((DateTime time, bool succes) =>
                    {
                        succesState = succes;
                        if (succes)
                            this._cachedServerTime = time;

                        this._utcTime = DateTime.UtcNow;

                        var success = Math.Abs(this.GetDays(time, this._utcTime)) <= this._dayLimit;
                        // Tampering needs a successful check and a gap over the limit: with
                        // _dayLimit at 0, 23 hours apart gives 0 days and no flag, while 1 day 2
                        // hours gives 1 and sets it.
                        this._tamperedWithTime = success ? false : succes;

                        // Updated even when the check fails, so a failed check also waits out the
                        // hour window.
                        this._lastTimeChecked = this._utcTime;
                    });
            }

            this._lastServerTimeResult = new ServerTimeResult(this._cachedServerTime, succesState, this._utcTime, this._tamperedWithTime);
            this.SendCallback(callback, this._lastServerTimeResult);
        }

        private void SendCallback(Action<ServerTimeResult> callback, ServerTimeResult result)
        {
            if (callback != null)
                callback(result);
        }

        private TimeSpan GetDifference(DateTime first, DateTime second)
        {
            return first - second;
        }

        private int GetDays(DateTime first, DateTime second)
        {
            var difference = this.GetDifference(first, second);
            return difference.Days;
        }

        private int GetHours(DateTime first, DateTime second)
        {
            var difference = this.GetDifference(first, second);
            return (int)difference.TotalHours;
        }

        private bool IsAllowedToCheck()
        {
            if (this._lastTimeChecked == default(DateTime))
                return true;

            // Whole hours of the gap: a 1h10m gap gives 1, a 24h20m gap gives 24.
            var hours = this.GetHours(this._lastTimeChecked, DateTime.UtcNow);
            // _hourLimit is never assigned, so it stays 0 and a check runs again only after at
            // least one whole hour; a 59-minute gap reuses the last result.
            return Math.Abs(hours) > this._hourLimit;
        }
    }
}
