/*
 * Names a set of error codes; each hex literal exceeds int.MaxValue, so the unchecked casts store
 * them as negative ints, while NoError is zero.
 */
namespace MiraRio.Functions
{
    enum CVErrEnum
    {
        ErrDiv0 = unchecked((int)0x800A07D7),
        ErrGettingData = unchecked((int)0x800A07FB),
        ErrNA = unchecked((int)0x800A07FA),
        ErrName = unchecked((int)0x800A07ED),
        ErrNull = unchecked((int)0x800A07D0),
        ErrNum = unchecked((int)0x800A07F4),
        ErrRef = unchecked((int)0x800A07E7),
        ErrValue = unchecked((int)0x800A07DF),
        NoError = 0
    }
}
