/*
 * Public fields hold an origin system key, record count, journal type and elapsed time.
 */
using System;

public class Search
{
    public string OriginSystemKey;

    public int RecordsQuantity;

    public string JournalType;

    public TimeSpan ElapsedTime;
}
