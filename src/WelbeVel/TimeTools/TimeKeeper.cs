using System;
using UnityEngine;

namespace WelbeVel.TimeTools
{
    // Keeps TimeEvents.CurrentUTCTime: set from the time server (from the local clock when the server
    // fails), moved on with unscaled time every frame, checked again every hour and whenever
    // TimeEvents.ForceTimeCheck is called. One per scene; a second one removes itself.
    public class TimeKeeper : MonoBehaviour
    {
        private static TimeKeeper _instance;

        private ServerTimeUtility _serverTimeUtility = new ServerTimeUtility();

        private ServerTimeResult _appliedResult;

        // CurrentUTCTime ticks up to which passing seconds, minutes and hours were raised.
        private long _countedTicks;

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(this);
                return;
            }

            _instance = this;
            TimeEvents._forceTimeCheck = this.ForceTimeCheck;
            this.CheckTime();
        }

        private void OnDestroy()
        {
            if (_instance == this)
                TimeEvents._forceTimeCheck = null;
        }

        // Within the utility's hour limit this replays the last result.
        public void CheckTime()
        {
            this._serverTimeUtility.GetServerTime(this.OnServerTime);
        }

        // A fresh utility has no last check, so it asks the server now.
        private void ForceTimeCheck()
        {
            this._serverTimeUtility = new ServerTimeUtility();
            this.CheckTime();
        }

        private void OnServerTime(ServerTimeResult result)
        {
            // A replayed result leaves the running clock alone.
            if (result != this._appliedResult)
            {
                this._appliedResult = result;
                this.SetTime(result.Success ? result.ServerTime : result.UtcTime);
                if (result.TamperedWithTime)
                    TimeEvents.CheatedDetected();
            }

            var last = TimeEvents.GetLastTimeCheck();
            int days = last.TimeChecked == default(DateTime) ? 0 : (TimeEvents.CurrentUTCTime - last.TimeChecked).Days;
            TimeEvents.UpdateTime(days, TimeEvents.CurrentUTCTime, result.Success);
        }

        private void SetTime(DateTime time)
        {
            TimeEvents.CurrentUTCTime = time;
            this._countedTicks = time.Ticks;
        }

        // Each event gets the number of its units that passed this frame.
        private void Update()
        {
            TimeEvents.CurrentUTCTime = TimeEvents.CurrentUTCTime.AddTicks((long)(Time.unscaledDeltaTime * TimeSpan.TicksPerSecond));
            long now = TimeEvents.CurrentUTCTime.Ticks;
            int seconds = this.Passed(now, TimeSpan.TicksPerSecond);
            int minutes = this.Passed(now, TimeSpan.TicksPerMinute);
            int hours = this.Passed(now, TimeSpan.TicksPerHour);
            this._countedTicks = now;

            if (seconds > 0)
                TimeEvents.SecondPassed(seconds);
            if (minutes > 0)
                TimeEvents.MinutePassed(minutes);
            if (hours > 0)
            {
                TimeEvents.HourPassed(hours);
                this.CheckTime();
            }
        }

        private int Passed(long now, long unit)
        {
            return (int)(now / unit - this._countedTicks / unit);
        }
    }
}
