// Stand-in for Excel-DNA (ExcelDna.Integration, ExcelDna.Registration, ExcelDna.ComInterop, ExcelDna.IntelliSense):
// the add-in interface and attributes, the caller of a worksheet function and the function registry that
// stubs/ExcelHost calls functions from. The COM server and IntelliSense have nothing to do in this host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.Excel;

namespace ExcelDna.Integration
{
    public interface IExcelAddIn
    {
        void AutoOpen();
        void AutoClose();
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ExcelFunctionAttribute : Attribute
    {
        public string Description, Category, HelpTopic;
        public bool IsThreadSafe, IsMacroType, SuppressOverwriteError, IsHidden;
    }

    [AttributeUsage(AttributeTargets.Parameter)]
    public class ExcelArgumentAttribute : Attribute
    {
        public string Name, Description;
    }

    public static class ExcelDnaUtil
    {
        public static object Application { get; internal set; }
        // The host has no function wizard, so no function ever runs inside it.
        public static bool IsInFunctionWizard() => false;
    }

    public static class XlCall
    {
        public const int xlfCaller = 89;
        internal static ExcelReference Caller;

        /// <summary>Only xlfCaller: the cell whose formula is being calculated (null outside a calculation).</summary>
        public static object Excel(int xlFunction, params object[] parameters) =>
            xlFunction == xlfCaller ? Caller : throw new NotSupportedException("XlCall.Excel " + xlFunction);
    }

    public class ExcelReference
    {
        readonly Range cell;
        internal ExcelReference(Range cell) { this.cell = cell; }
        public object GetValue() => cell.Value;
    }
}

namespace ExcelDna.Registration
{
    using ExcelDna.Integration;

    public class ExcelFunctionRegistration
    {
        internal MethodInfo Method;
    }

    public static class ExcelRegistration
    {
        /// <summary>The registered worksheet functions by name (Excel's names are not case-sensitive).</summary>
        internal static readonly Dictionary<string, MethodInfo> Functions = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<ExcelFunctionRegistration> GetExcelFunctions() => GetExcelFunctions(Assembly.GetCallingAssembly());

        /// <summary>Every public static method of the assembly that carries [ExcelFunction].</summary>
        internal static IEnumerable<ExcelFunctionRegistration> GetExcelFunctions(Assembly assembly) =>
            from t in Types(assembly)
            from m in t.GetMethods(BindingFlags.Public | BindingFlags.Static)
            where m.IsDefined(typeof(ExcelFunctionAttribute), false)
            select new ExcelFunctionRegistration { Method = m };

        public static void RegisterFunctions(this IEnumerable<ExcelFunctionRegistration> registrations)
        {
            foreach (var r in registrations) Functions[r.Method.Name] = r.Method;
        }

        internal static Type[] Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }
    }
}

namespace ExcelDna.ComInterop
{
    public static class ComServer
    {
        // There is no COM registry to write: registering succeeds (S_OK) with nothing to do.
        public static int DllRegisterServer() => 0;
        public static int DllUnregisterServer() => 0;
    }
}

namespace ExcelDna.IntelliSense
{
    public static class IntelliSenseServer
    {
        // The host shows no function tips.
        public static void Install() { }
        public static void Refresh() { }
        public static void Uninstall() { }
    }
}
