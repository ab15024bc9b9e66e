/*
 * Embedded COM interop enum matched to its type library by TypeIdentifier, with five members
 * numbered 1 through 5.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace SDKCONTPAQNGLib
{
	[TypeIdentifier("4a6a81f3-b2b3-448c-a557-a005091be801", "SDKCONTPAQNGLib.ETIPOPOLIZA")]
	public enum ETIPOPOLIZA
	{
		TIPO_INGRESOS = 1,
		TIPO_EGRESOS,
		TIPO_DIARIO,
		TIPO_ORDEN,
		TIPO_ESTADISTICAS
	}
}
