/*
 * Declares a managed view of a COM interface so .NET code can call into a COM object by vtable
 * position, with no implementation here. The interface exposes a read-only Id, read-write Numero
 * and Nombre, two lookup calls that report through a ref int, and setSesion, which hands the
 * object a TSdkSesion.
 */
namespace SDKCONTPAQNGLib
{
    /// <summary>
    /// Guid must equal the COM interface's IID, and TypeIdentifier lets the runtime treat this
    /// embedded copy as the same type as any other declaration with that Guid. Members must keep
    /// this order and these signatures, because calls map to slots by position.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("7424B4E2-53ED-46F8-91CC-2C8D816AE4CA")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    public interface ITSdkTipoPoliza
    {
        [global::System.Runtime.InteropServices.DispId(4)]
        int Id
        {
            // InternalCall leaves the body to the runtime, which forwards the call to the COM
            // object.
            [global::System.Runtime.InteropServices.DispId(4), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }

        [global::System.Runtime.InteropServices.DispId(5)]
        int Numero
        {
            [global::System.Runtime.InteropServices.DispId(5), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [global::System.Runtime.InteropServices.DispId(5), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][param: global::System.Runtime.InteropServices.In]
            set;
        }

        [global::System.Runtime.InteropServices.DispId(6)]
        string Nombre
        {
            // The returned BSTR is converted into a .NET string.
            [global::System.Runtime.InteropServices.DispId(6), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The incoming string is marshaled as a BSTR and passed in one direction only.
            [global::System.Runtime.InteropServices.DispId(6), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)][param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr), global::System.Runtime.InteropServices.In]
            set;
        }

        /// <summary>
        /// The result comes back through pValRet, which the caller passes by reference.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(32), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void consultaPorNumero_buscaPrimero(ref int pValRet);

        [global::System.Runtime.InteropServices.DispId(33), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void consultaPorNumero_buscaSiguiente(ref int pValRet);

        /// <summary>
        /// The session is marshaled as a COM interface pointer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(38), global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void setSesion([global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)] TSdkSesion newVal);
    }
}
