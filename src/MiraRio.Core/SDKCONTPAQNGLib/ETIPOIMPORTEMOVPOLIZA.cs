/*
 * Embedded COM interop enum matched by TypeIdentifier; MOVPOLIZA_CARGO is 1 and MOVPOLIZA_ABONO
 * follows as 2.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SDKCONTPAQNGLib
{
	[TypeIdentifier("4a6a81f3-b2b3-448c-a557-a005091be801", "SDKCONTPAQNGLib.ETIPOIMPORTEMOVPOLIZA")]
	public enum ETIPOIMPORTEMOVPOLIZA
	{
		MOVPOLIZA_CARGO = 1,
		MOVPOLIZA_ABONO
	}
}
