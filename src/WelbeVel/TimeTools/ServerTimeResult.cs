using System;

namespace WelbeVel.TimeTools
{
    // One answer of ServerTimeUtility: the server's time, whether the server answered, the local
    // UTC clock at the check, and whether the two clocks disagree by a day or more.
    public class ServerTimeResult
    {
        private readonly DateTime _serverTime;

        private readonly bool _success;

        private readonly DateTime _utcTime;

        private readonly bool _tamperedWithTime;

        public DateTime ServerTime
        {
            get { return this._serverTime; }
        }

        public bool Success
        {
            get { return this._success; }
        }

        public DateTime UtcTime
        {
            get { return this._utcTime; }
        }

        public bool TamperedWithTime
        {
            get { return this._tamperedWithTime; }
        }

        public ServerTimeResult(DateTime serverTime, bool success, DateTime utcTime, bool tamperedWithTime)
        {
            this._serverTime = serverTime;
            this._success = success;
            this._utcTime = utcTime;
            this._tamperedWithTime = tamperedWithTime;
        }
    }
}
