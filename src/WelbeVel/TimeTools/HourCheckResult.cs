using System;

namespace WelbeVel.TimeTools
{
    // One time check as TimeEvents reports it: whole days since the check before, the time it set,
    // and whether the server answered.
    public class HourCheckResult
    {
        private readonly int _days;

        private readonly DateTime _timeChecked;

        private readonly bool _success;

        public int Days
        {
            get { return this._days; }
        }

        public DateTime TimeChecked
        {
            get { return this._timeChecked; }
        }

        public bool Success
        {
            get { return this._success; }
        }

        public HourCheckResult(int days, DateTime timeChecked, bool success)
        {
            this._days = days;
            this._timeChecked = timeChecked;
            this._success = success;
        }
    }
}
