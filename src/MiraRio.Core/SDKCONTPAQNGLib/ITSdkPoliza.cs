/*
 * Embedded COM interop interface, matched to its type library by the Guid and TypeIdentifier
 * attributes, for reading and setting fields of a server object and calling its methods. Each
 * member is dispatched by its DispId, so those numbers, not the declaration order, must match the
 * server. Accessors are calls implemented by the runtime. Strings cross as BSTRs, the two totals
 * as COM currency and dates as COM DATE values. Methods take other interop objects as COM
 * interfaces and return int results defined by the server.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SDKCONTPAQNGLib
{
	/// <summary>
	/// With TypeIdentifier, this Guid must equal the interface's IID for type equivalence with
	/// other embedded copies and for casts of COM objects to succeed.
	/// </summary>
	[ComImport]
	[Guid("1013FCF8-89CF-4661-96E9-8EC71E6E73C8")]
	[TypeIdentifier]
	public interface ITSdkPoliza
	{
		/// <summary>
		/// Only a getter is declared, so Id can be read but not assigned through this interface;
		/// the same holds for each get-only member.
		/// </summary>
		[DispId(1)]
		int Id
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			get;
		}

		[DispId(2)]
		int Ejercicio
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(2)]
			get;
		}

		[DispId(3)]
		int Periodo
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(3)]
			get;
		}

		/// <summary>
		/// DateTime is marshaled as a COM DATE value in both directions.
		/// </summary>
		[DispId(4)]
		DateTime Fecha
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(4)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(4)]
			[param: In]
			set;
		}

		/// <summary>
		/// The enum crosses as its underlying integer, so only the values 1 to 5 of ETIPOPOLIZA
		/// have names.
		/// </summary>
		[DispId(5)]
		ETIPOPOLIZA Tipo
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			[param: In]
			set;
		}

		[DispId(6)]
		int Numero
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(6)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(6)]
			[param: In]
			set;
		}

		/// <summary>
		/// DispIds need not be contiguous; each must equal the id the server assigns to that
		/// member.
		/// </summary>
		[DispId(8)]
		int Impresa
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(8)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(8)]
			[param: In]
			set;
		}

		[DispId(9)]
		string Concepto
		{
			// BStr marshaling converts between .NET strings and COM BSTRs; the same applies to
			// every string member here.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(9)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(9)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(10)]
		decimal Cargos
		{
			// Currency is a 64-bit integer scaled by 10000, so values arrive as decimal with at
			// most four fractional digits.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10)]
			[return: MarshalAs(UnmanagedType.Currency)]
			get;
		}

		[DispId(11)]
		decimal Abonos
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(11)]
			[return: MarshalAs(UnmanagedType.Currency)]
			get;
		}

		[DispId(12)]
		int Diario
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(12)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(12)]
			[param: In]
			set;
		}

		[DispId(14)]
		int Ajuste
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(14)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(14)]
			[param: In]
			set;
		}

		[DispId(15)]
		string Usuario
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(15)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(19)]
		int buscaPorId(int aId);

		[DispId(22)]
		string UltimoMsjError
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(22)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(23)]
		int NumeroMovtos
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(23)]
			get;
		}

		/// <summary>
		/// [In] with Interface passes a reference to the caller's COM object rather than a copy, so
		/// changes the server makes to that object remain visible afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(25)]
		int getMovimientoPrimero([In] [MarshalAs(UnmanagedType.Interface)] TSdkMovimientoPoliza aSdkMovimientoPoliza);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(26)]
		int getMovimientoSiguiente([In] [MarshalAs(UnmanagedType.Interface)] TSdkMovimientoPoliza aSdkMovimientoPoliza);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(34)]
		int getTipoPoliza([In] [MarshalAs(UnmanagedType.Interface)] TSdkTipoPoliza aSdkTipoPoliza);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(70)]
		void setSesion([MarshalAs(UnmanagedType.Interface)] TSdkSesion newVal);

		[DispId(79)]
		int NumeroMovtosControlIVA
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(79)]
			get;
		}

		[DispId(86)]
		string CodigoDiario
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(86)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(86)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(92)]
		string Guid
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(92)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(92)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		[DispId(97)]
		string ReferenciaAsoc
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(97)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// The two DateTime bounds cross as COM DATE values and both strings as BSTRs.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(98)]
		int consultaPolizasPorSistOrigenRango_buscaListado([MarshalAs(UnmanagedType.BStr)] string aSistOrigen, [MarshalAs(UnmanagedType.BStr)] string aTipoPol, DateTime aFechaI, DateTime aFechaF);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(99)]
		int consultaPolizasPorSistOrigenRango_buscaUltimo();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(101)]
		int consultaPolizasPorSistOrigenRango_buscaSiguiente();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(102)]
		int consultaPolizasPorSistOrigenRango_buscaPrimero();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(103)]
		int consultaPolizasPorSistOrigenRango_getNumRegistros();
	}
}
