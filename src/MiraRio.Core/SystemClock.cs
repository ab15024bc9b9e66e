/*
 * Gives the UTC time truncated to whole seconds: integer division drops the sub-second ticks, so
 * 10:15:30.750 becomes 10:15:30.
 */
using System;

namespace MiraRio.Core
{
    public class SystemClock : ISystemClock
    {
        public DateTimeOffset UtcNow
        {
            get { return new DateTimeOffset(DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond, TimeSpan.Zero); }
        }
    }
}
