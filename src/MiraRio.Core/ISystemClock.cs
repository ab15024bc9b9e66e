/*
 * Exposes the current time as a UTC DateTimeOffset behind an interface.
 */
using System;

namespace MiraRio.Core
{
    public interface ISystemClock
    {
        DateTimeOffset UtcNow { get; }
    }
}
