/*
 * Declares the option sets for filtering and labelling payroll and accounting queries. A
 * Description attribute on most members holds the Spanish text for that option, and alias members
 * reuse an existing value so both names compare equal.
 */
namespace MiraRio.Schema
{
    using MiraRio.Schema;
    using System.ComponentModel;

    public enum KeySATDigitNumberFilter
    {
        [Description("Parcial")]
        Partial = 0,
        [Description("Todos")]
        All,
        [Description("Ocho dígitos")]
        Eight,
    }

    /// <summary>
    /// Values run issuer 0, receiver 1, employee 2. Emission and Invoiced equal issuer, Reception
    /// and Receiver equal receiver, and the aliases carry no Description of their own.
    /// </summary>
    public enum RfcType
    {
        [Description("Emisor")]
        issuer,
        [Description("Receptor")]
        receiver,
        [Description("Empleado")]
        employee,
        // The names the dialogs (001) give the same roles.
        Emission = issuer,
        Invoiced = issuer,
        Reception = receiver,
        Receiver = receiver
    }

    public enum ConceptsFilterType
    {
        SATKEY,
        ID,
        // The names the dialogs (001) give the same filters.
        KeySAT = SATKEY,
        CodIdentification = ID
    };

    /// <summary>
    /// Tipo de comprobante de nomina.
    /// </summary>
    public enum VoucherType
    {
        [Description("N")]
        N,
        [Description("I")]
        I,
        [Description("E")]
        E,
        [Description("P")]
        P,
        [Description("T")]
        T
    };

    /// <summary>
    /// Todas is -1, so the default value 0 is SeleccionRango. From 1 on, each account group takes
    /// an odd debtor value and the next even creditor value, as with Capital_Deudora 5 and
    /// Capital_Acreedora 6.
    /// </summary>
    public enum AccountingAccountOptions
    {
        [Description("Todas")]
        Todas = -1,
        [Description("Rango")]
        SeleccionRango = 0,
        [Description("Activo Deudora")]
        Activo_Deudora = 1,
        [Description("Activo Acreedora")]
        Activo_Acreedora = 2,
        [Description("Pasivo Deudora")]
        Pasivo_Deudora = 3,
        [Description("Pasivo Acreedora")]
        Pasivo_Acreedora = 4,
        [Description("Capital Deudora")]
        Capital_Deudora = 5,
        [Description("Capital Acreedora")]
        Capital_Acreedora = 6,
        [Description("Resultados Deudora")]
        Resultados_Deudora = 7,
        [Description("Resultados Acreedora")]
        Resultados_Acreedora = 8,
        [Description("Estadísticas Deudora")]
        Estadísticas_Deudora = 9,
        [Description("Estadísticas Acreedora")]
        Estadísticas_Acreedora = 10,
        [Description("Orden Deudora")]
        Orden_Deudora = 11,
        [Description("Orden Acreedora")]
        Orden_Acreedora = 12,

    }

}
