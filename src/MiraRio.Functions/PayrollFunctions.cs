/*
 * Exposes worksheet functions that read payroll receipt data. There are four single-value lookups:
 * by UUID, by line position, by concept type and number, and by concept type and SAT key. There
 * are also six accumulators that total a field over a period range or a payment-date range, each
 * with up to eight extra Filtro/Valor pairs. Every function first packs its sheet inputs into
 * parentsValues. It then gives ExecuteFunction a lambda that turns those inputs into Filter lists
 * through TagDomain.ConvertFromEntry and queries the provider (GetDataInGeneral for lookups,
 * GetSumGeneral for totals). The lambda's return value becomes the cell value. The only
 * class-level data the functions share are the constant HelpURL and the static _systemNames list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExcelDna.Integration;
using MiraRio.Core;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;

namespace MiraRio.Functions
{
  /// <summary>
  /// Excel-DNA worksheet functions over payroll receipts. Each method builds provider filters and
  /// hands the lookup to ExecuteFunction with the payroll system name and the "Nóminas" and "solo"
  /// arguments.
  /// </summary>
  public class PayrollFunctions : BaseFunctions
  {
    /// <summary>
    /// Declared const so it can be joined with a page name inside the ExcelFunction attribute
    /// arguments, which accept only compile-time constants. Each function's HelpTopic is this base
    /// followed by its own page file.
    /// </summary>
    const string HelpURL = "https://knowledgebase.example/2018/General/Manual_HE/";

    #region Constructor
    /// <summary>
    /// Every function in the class is static, so creating an instance sets up nothing those
    /// functions read.
    /// </summary>
    public PayrollFunctions() { }
    #endregion

    #region Functions
    /// <summary>
    /// Marked IsMacroType and not thread safe, so Excel runs it on the main calculation thread.
    /// </summary>
    [ExcelFunction(Description = "Obtener dato de un CFDI Nómina por UUID"
          , Category = "BriteVex ADD CFDI"
          , IsThreadSafe = false
          , IsMacroType = true
          , SuppressOverwriteError = true
          , HelpTopic = HelpURL + "_datonominauuid.htm")]
    public static object DatoNominaUUID(
          [ExcelArgument(Name = "UUID", Description = "Folio fiscal del documento (UUID).")]
          string uuid,
          [ExcelArgument(Name = "Dato", Description = "Dato")] string Data,
          [ExcelArgument(Name = "Empresa", Description = "Empresa")] string Empresa)
    {
      // Built before ExecuteFunction runs, so it holds the raw sheet values in argument order:
      // uuid, then Data. The company is not in this list; it travels as the separate Empresa
      // argument.
      List<object> parentsValues = new List<object>() { uuid, Data };
      // ExecuteFunction receives the company argument, parentsValues, the requested field name and
      // the field set to resolve it in. It supplies provider, guidAddGuid and the resolved doField
      // to this lambda, whose return value becomes the cell result.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // The UUID tag always comes from the document field set, even in the functions whose
        // requested field is resolved against the concept fields.
        TagDomain uuidTag = TagDomain.ConvertFromEntry("UUID", TagDomain.PayrollDocumentFields);
        // This lookup has a single filter, the UUID. Besides it, the provider call receives only
        // guidAddGuid and the one requested column.
        var filters = new List<Filter>() { new Filter() { Tag = uuidTag, Value = uuid } };
        // Only doField is requested as a column, so the row passed to GetDataFromInvoiceDynamic
        // holds just that field.
        var results = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });
        // A null result set and a result set with no rows both give 0 in the cell rather than an
        // error or a blank.
        if (results == null) { return 0; }
        // Only the first row is read. If the provider returns several rows for one UUID, the
        // others are dropped, and which row comes first depends on the provider's order.
        var result = results.FirstOrDefault();
        if (result == null) { return 0; }
        // The value stays a string from the row until ConvertResultType. That call also receives
        // doField, so the type of the cell value can depend on the field requested.
        string dataResult = DataSolver.GetDataFromInvoiceDynamic(result, doField);
        return FunctionValidator.ConvertResultType(dataResult, doField);
      }, Empresa, parentsValues, Data, TagDomain.PayrollDocumentFields, MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "solo");
    }
    #endregion

    #region Functions CONCEPTO ADDPRO2018-1416

    /// <summary>
    /// Registered with the same flags as DatoNominaUUID. Here doField is resolved against
    /// PayrollConceptFields, so Dato must name a concept field, while the UUID filter is still
    /// built from the document field set.
    /// </summary>
    [ExcelFunction(Description = "Obtener los conceptos de un CFDI Nómina por su llave."
          , Category = "BriteVex ADD CFDI"
          , IsThreadSafe = false
          , IsMacroType = true
          , SuppressOverwriteError = true
          , HelpTopic = HelpURL + "_datomvtonominaid.htm")]
    public static object DatoMovtoNominaId(
          [ExcelArgument(Name = "UUID"
                , Description = "Folio fiscal del documento (UUID).")] string UUID,
          [ExcelArgument(Name = "NumMovto"
                , Description = "Número de Concepto en la factura.")] int NumMovto,
          [ExcelArgument(Name = "Dato"
                , Description = "Dato a obtener del movimiento.")] string Data,
          [ExcelArgument(Name = "Empresa"
                , Description = "Empresa.")] string Empresa
    )
    {
      // NumMovto is listed here before the 1-based to 0-based shift inside the lambda.
      List<object> parentsValues = new List<object>() { UUID, NumMovto, Data };
      // The lambda captures the NumMovto parameter itself, so the decrement below changes that
      // variable. parentsValues already holds a boxed copy of the sheet value, so for an input of
      // 3 the list keeps 3 while the lambda indexes row 2.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        TagDomain uuidTag = TagDomain.ConvertFromEntry("UUID", TagDomain.PayrollDocumentFields);
        // UUID is the only filter, so results holds every concept row the provider returns for
        // that receipt, and NumMovto then selects one of them by position.
        var filters = new List<Filter>()
              {
                new Filter() { Tag = uuidTag, Value = UUID }
              };

        // Every row returned for the UUID is kept, not just the first, because the position chosen
        // in the sheet picks the row afterwards.
        var results = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });

        // Offset -1
        NumMovto -= 1;

        // Any position outside the returned rows gives 0 instead of an error. This covers 0 or a
        // negative number typed in the sheet (below 0 after the shift) and a position past the
        // last row, e.g. 5 when only 4 rows came back.
        if (results == null || NumMovto < 0 || NumMovto >= results.Count)
        {
          // The int 0 matches what the other lookups return when nothing is found. Because ||
          // tests results == null first, results.Count is never read on a null list.
          return 0;
        }

        // The position refers to the order in which GetDataInGeneral returns rows for this UUID; a
        // different order from the provider changes which line a given NumMovto reads.
        string dataResult = DataSolver.GetDataFromInvoiceDynamic(results[NumMovto], doField);
        // Worked example: a NumMovto of 1 becomes index 0 and reads the first returned row. A
        // NumMovto of 4 with four rows becomes index 3, the last row.
        return FunctionValidator.ConvertResultType(dataResult, doField);
      }, Empresa, parentsValues, Data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "solo");
    }

    /// <summary>
    /// Shares its Description text with DatoMovtoNominaId and DatoMovtoNominaClaveSAT, so all three
    /// show the same help line in Excel's function wizard. Only HelpTopic tells them apart.
    /// </summary>
    [ExcelFunction(Description = "Obtener los conceptos de un CFDI Nómina por su llave."
          , Category = "BriteVex ADD CFDI"
          , IsThreadSafe = false
          , IsMacroType = true
          , SuppressOverwriteError = true
          , HelpTopic = HelpURL + "_datomvtonominapdo.htm")]
    public static object DatoMovtoNominaPDO(
          [ExcelArgument(Name = "UUID"
                , Description = "Folio fiscal del documento (UUID).")] string UUID,
          [ExcelArgument(Name = "TipoConcepto"
                , Description = "Tipo de Concepto del Movimiento")] string TipoConcepto,
          [ExcelArgument(Name = "NumConcept"
                , Description = "Número de Concepto en el movimiento de Nómina.")] string NumConcept,
          [ExcelArgument(Name = "Dato"
                , Description = "Dato a obtener del movimiento.")] string Data,
          [ExcelArgument(Name = "Empresa"
                , Description = "Empresa.")] string Empresa)
    {
      // NumConcept arrives as a string and goes unchanged into the Núm Concepto filter, unlike the
      // int position in DatoMovtoNominaId. It is a concept number to match, not a 1-based index,
      // so no offset is applied.
      List<object> parentsValues = new List<object>() { UUID, TipoConcepto, NumConcept, Data };
      // This lambda can return three kinds of value: the int 0 when nothing is found, the string
      // total from the Sum branch, or whatever ConvertResultType produces for a single row.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // Tipo Concepto and Núm Concepto are resolved against the concept field set, and UUID
        // against the document field set. The provider has to combine document and line data to
        // apply all three filters.
        TagDomain tipoConceptoTag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields);
        TagDomain numConceptoTag = TagDomain.ConvertFromEntry("Núm Concepto", TagDomain.PayrollConceptFields);

        // Each filter takes its Value straight from the sheet argument. A blank TipoConcepto or
        // NumConcept is not skipped; whatever Excel-DNA passes for it becomes that filter's Value.
        var filters = new List<Filter>()
              {
                new Filter() { Tag = TagDomain.ConvertFromEntry("UUID", TagDomain.PayrollDocumentFields), Value = UUID },
                new Filter() { Tag = tipoConceptoTag, Value = TipoConcepto },
                new Filter() { Tag = numConceptoTag, Value = NumConcept }
              };

        // Only doField is requested. The Sum branch needs nothing else either, because it parses
        // that same field from each row.
        var results = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });

        // Only a null result set returns 0 here. An empty set in the Sum branch returns the string
        // "0" from the sum.
        if (results == null)
        {
          return 0;
        }

        // Only the non-Sum branch assigns this, because the Sum branch returns directly. The final
        // ConvertResultType call is therefore reached only after a value has been read from a row.
        string dataResult = string.Empty;

        // When the requested field is flagged Sum, every row matching the UUID, concept type and
        // number is added up. Otherwise only the first matching row is read.
        if (!doField.Sum)
        {
          // FirstOrDefault takes the first row in provider order. If a type and number pair
          // matches several lines, the others are ignored unless the field is flagged Sum.
          var result = results.FirstOrDefault();

          // No matching line gives 0, so a missing concept cannot be told apart from a concept
          // whose value is 0.
          if (result == null)
          {
            return 0;
          }

          // The single row's value for doField is read as text, and conversion to the cell type is
          // left to the return statement at the end of the lambda.
          dataResult = DataSolver.GetDataFromInvoiceDynamic(result, doField);
        }
        else
        {
          // Values that fail double.TryParse count as 0 rather than failing the whole sum, so rows
          // "10.5", "abc" and "4" give 14.5. The parse uses the current culture, so a decimal
          // separator that differs from that culture misreads the value. The total is returned as
          // a string and does not pass through ConvertResultType.
          return results.Sum(x =>
          {
            // double.TryParse leaves tempResult at 0 when parsing fails, and the ternary makes
            // that 0 explicit in the returned value.
            double tempResult;
            // The ToString after Sum also uses the current culture, so a total of 14.5 comes back
            // as "14,5" under a culture whose decimal separator is a comma.
            return double.TryParse(DataSolver.GetDataFromInvoiceDynamic(x, doField), out tempResult)
                ? tempResult : 0;
          }).ToString();
        }

        // On the non-Sum path the text of one row is converted according to doField, so this
        // branch can yield a number or text, while the Sum branch always yields a string.
        return FunctionValidator.ConvertResultType(dataResult, doField);
      }, Empresa, parentsValues, Data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "solo");
    }

    /// <summary>
    /// Works like DatoMovtoNominaPDO, with the Núm Concepto filter replaced by a Clave SAT filter.
    /// The Excel argument is named "Clave SAT" with a space, and that is the name the function
    /// wizard shows.
    /// </summary>
    [ExcelFunction(Description = "Obtener los conceptos de un CFDI Nómina por su llave."
          , Category = "BriteVex ADD CFDI"
          , IsThreadSafe = false
          , IsMacroType = true
          , SuppressOverwriteError = true
          , HelpTopic = HelpURL + "_datomvtonominaclavesat.htm")]
    public static object DatoMovtoNominaClaveSAT(
          [ExcelArgument(Name = "UUID"
                , Description = "Folio fiscal del documento (UUID).")] string UUID,
          [ExcelArgument(Name = "TipoConcepto"
                , Description = "Tipo de Concepto del Movimiento")] string TipoConcepto,
          [ExcelArgument(Name = "Clave SAT"
                , Description = "Clave SAT")] string claveSAT,
          [ExcelArgument(Name = "Dato"
                , Description = "Dato a obtener del movimiento.")] string Data,
          [ExcelArgument(Name = "Empresa"
                , Description = "Empresa.")] string Empresa)
    {
      // Lists the four sheet inputs in argument order. Empresa is passed to ExecuteFunction on its
      // own.
      List<object> parentsValues = new List<object>() { UUID, TipoConcepto, claveSAT, Data };
      // The lambda receives doField already resolved against PayrollConceptFields, the field set
      // named in the ExecuteFunction arguments below.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // Only the Tipo Concepto tag is held in a variable. The UUID and Clave SAT tags are
        // converted inline, UUID from the document set and Clave SAT from the concept set.
        TagDomain tipoConceptoTag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields);

        // The list passes three conditions together, in this order: UUID, concept type, SAT key. A
        // key shared by several concept types is narrowed by TipoConcepto.
        var filters = new List<Filter>()
              {
                new Filter() { Tag = TagDomain.ConvertFromEntry("UUID", TagDomain.PayrollDocumentFields), Value = UUID },
                new Filter() { Tag = tipoConceptoTag, Value = TipoConcepto },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Clave SAT", TagDomain.PayrollConceptFields), Value = claveSAT }
              };

        // One column, doField, is requested per row. The Sum branch relies on it being present in
        // every row it parses.
        var results = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });

        // A null result set gives the int 0 before any branch runs. An empty but non-null set is
        // handled differently by each branch below.
        if (results == null)
        {
          return 0;
        }

        string dataResult = string.Empty;
        // doField.Sum decides between reading one line and adding up every line that matches the
        // UUID, type and key.
        if (!doField.Sum)
        {
          // When the field is not summed, the first matching line in provider order is the one
          // read.
          var result = results.FirstOrDefault();

          // No line for this UUID, type and key gives 0, which looks the same in the cell as a
          // line whose value is 0.
          if (result == null)
          {
            return 0;
          }

          // The text of the selected line is kept for the conversion at the end of the lambda.
          dataResult = DataSolver.GetDataFromInvoiceDynamic(result, doField);
        }
        else
        {
          // Same summing rule as DatoMovtoNominaPDO: each value that fails double.TryParse adds 0,
          // and the total is returned as a string that does not pass through ConvertResultType.
          return results.Sum(x =>
          {
            // As in the other summing branch, a failed parse leaves tempResult at 0, so the row
            // adds nothing to the total.
            double tempResult;
            // Each row is parsed with the current culture. Rows "7" and "" give 7, and an empty
            // result set gives the string "0".
            return double.TryParse(DataSolver.GetDataFromInvoiceDynamic(x, doField), out tempResult)
                ? tempResult : 0;
          }).ToString();
        }

        // Reached only from the non-Sum branch with a value read from a row. Unlike the Sum
        // branch, this result passes through ConvertResultType.
        return FunctionValidator.ConvertResultType(dataResult, doField);
      }, Empresa, parentsValues, Data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "solo");
    }
    #endregion

    #region Functions ACUMULADO NOM
    /// <summary>
    /// Period accumulator over whole receipts. Dato is resolved against PayrollDocumentFields, and
    /// the total is computed by GetSumGeneral, not by summing rows here.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
        Category = "BriteVex ADD CFDI",
        IsThreadSafe = false,
        IsMacroType = true,
        SuppressOverwriteError = true,
        HelpTopic = HelpURL + "_acumuladonomperiodo.htm")]
    public static object AcumuladoNOMPeriodo(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante")]
        string data,
        [ExcelArgument(Name = "Tipo Periodo", Description = "Tipo Periodo")]
        string periodType,
        [ExcelArgument(Name = "Ejercicio", Description = "Ejercicio")]
        string year,
        [ExcelArgument(Name = "Periodo Inicial", Description = "Periodo Inicial")]
        string initPeriod,
        [ExcelArgument(Name = "Periodo Final", Description = "Periodo Final")]
        string endPeriod,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // parentsValues lists the arguments passed to ExecuteFunction along with the company. The
      // Filtro/Valor pairs are not included.
      List<object> parentsValues = new List<object>() { data, periodType, year, initPeriod, endPeriod };
      // Period type, year and the two period bounds are taken as strings and put into filters
      // without parsing. For example, "1" and "12" reach the provider exactly as Excel-DNA passed
      // them.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // GetFilters builds the optional filter list from eight name/value pairs in order, Filtro
        // 1 with Valor 1 and so on up to Filtro 8 with Valor 8.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // These fixed filters are handed to GetSumGeneral separately from the up to eight user
        // filters. Period type, year and period range are all resolved from TagDomain.PayrollAll
        // here, while the concept-level accumulators take period type and year from
        // PayrollDocumentFields.
        var filtersExtra = new List<Filter>()
              {
                new Filter() { Tag = TagDomain.ConvertFromEntry("Tipo Periodo Desc", TagDomain.PayrollAll), Value = periodType },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Ejercicio", TagDomain.PayrollAll), Value = year },
                new Filter()
                {
                  Tag = TagDomain.ConvertFromEntry("Período", TagDomain.PayrollAll),
                  MultipleValue = new List<string>() { initPeriod, endPeriod },
                  O = (int)SqlOperator.And
                }
              };
        // doField is both the field summed and the only column requested. The fixed filters and
        // the user filters go to GetSumGeneral as separate lists.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // ConvertResultType is called twice, once for the empty check and once for the value. A
        // result that converts to an empty string becomes 0.0, so an empty range shows as zero
        // rather than blank. A null return from ConvertResultType would throw on ToString.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollDocumentFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }

    /// <summary>
    /// Has the same shape as AcumuladoNOMPeriodo, but its fixed condition is a payment-date range
    /// instead of period type, year and period numbers.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
        Category = "BriteVex ADD CFDI",
        IsThreadSafe = false,
        IsMacroType = true,
        SuppressOverwriteError = true,
        HelpTopic = HelpURL + "_acumuladonomfechapago.htm")]
    public static object AcumuladoNOMFechaPago(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante.")]
        string data,
        [ExcelArgument(Name = "Fecha inicial", Description = "Fecha pago inicial para la búsqueda.")]
        DateTime dateStart,
        [ExcelArgument(Name = "Fecha final", Description = "Fecha pago final para la búsqueda.")]
        DateTime dateEnd,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // dateStart and dateEnd are listed here as DateTime values, while the filter below receives
      // them formatted as strings.
      List<object> parentsValues = new List<object>() { data, dateStart, dateEnd };
      // As in the period variant, doField is resolved against PayrollDocumentFields, so the total
      // is over a document-level field.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // The same eight Filtro/Valor pairs feed GetFilters as in the period variant. They stay
        // separate from the fixed date filter.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // This is the only fixed filter. No year or period type is added, so the date pair alone
        // limits which receipts are totalled.
        var filtersExtra = new List<Filter>() {
          new Filter() {
            // Fecha Pago comes from PayrollDocumentFields, while the period functions take Período
            // from PayrollAll. Both dates are formatted with DateFormat and listed start first, so
            // swapping the two cells in the sheet swaps them in the filter.
            Tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PayrollDocumentFields),
            MultipleValue = new List<string>() { dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat) },
            O = (int)SqlOperator.And
          }
        };
        // Accumulators pass true to ExecuteFunction where the single-value lookups pass false.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // Same empty-to-0.0 rule as AcumuladoNOMPeriodo. The fallback 0.0 is a double, while any
        // other result keeps whatever type ConvertResultType gives it.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollDocumentFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }

    /// <summary>
    /// Concept-level period accumulator. Dato is resolved against PayrollConceptFields, so the
    /// summed field is a concept field limited to one concept type and concept number.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
        Category = "BriteVex ADD CFDI",
        IsThreadSafe = false,
        IsMacroType = true,
        SuppressOverwriteError = true,
        HelpTopic = HelpURL + "_acumuladopdoperiodo.htm")]
    public static object AcumuladoPDOPeriodo(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante.")]
        string data,
        [ExcelArgument(Name = "Tipo Periodo", Description = "Tipo Periodo")]
        string periodType,
        [ExcelArgument(Name = "Ejercicio", Description = "Ejercicio")]
        string year,
        [ExcelArgument(Name = "Periodo Inicial", Description = "Periodo Inicial")]
        string initPeriod,
        [ExcelArgument(Name = "Periodo Final", Description = "Periodo Final")]
        string endPeriod,
        [ExcelArgument(Name = "Tipo de Concepto", Description = "Tipo de Concepto")]
        string conceptType,
        [ExcelArgument(Name = "Número del Concepto", Description = "Número del Concepto")]
        string conceptNumber,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // conceptType is included here but conceptNumber is not; any handling that ExecuteFunction
      // bases on parentsValues sees only the values listed.
      List<object> parentsValues = new List<object>() { data, periodType, year, initPeriod, endPeriod, conceptType };
      // The lambda runs inside ExecuteFunction with doField already resolved from the concept set
      // passed after data below.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // User filter pairs are gathered exactly as in the receipt-level accumulators. They come
        // on top of the five fixed filters built next.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // The fixed filters mix document-level tags (period type, year), the period tag from
        // PayrollAll, and concept-level tags (concept type and number). The sum therefore applies
        // to payroll lines that match both document and line conditions.
        var filtersExtra = new List<Filter>()
              {
                new Filter() {
                  // Period type and year come from PayrollDocumentFields here, while
                  // AcumuladoNOMPeriodo resolves the same entry names against PayrollAll. The two
                  // functions therefore pass different field sets for the same names.
                  Tag = TagDomain.ConvertFromEntry("Tipo Periodo Desc", TagDomain.PayrollDocumentFields),
                  Value = periodType
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Ejercicio", TagDomain.PayrollDocumentFields), Value = year },
                new Filter()
                {
                  Tag = TagDomain.ConvertFromEntry("Período", TagDomain.PayrollAll),
                  MultipleValue = new List<string>() { initPeriod, endPeriod },
                  O = (int)SqlOperator.And
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields), Value = conceptType },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Núm Concepto", TagDomain.PayrollConceptFields), Value = conceptNumber }
              };
        // This code does not check the user filters against the fixed ones. A user filter on Tipo
        // Concepto, for example, is sent alongside the fixed one rather than replacing it.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // An empty converted total becomes the double 0.0. A period range that no concept line
        // falls into therefore shows zero, not a blank cell.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }

    /// <summary>
    /// Works like AcumuladoPDOPeriodo, but each concept line is identified by concept type plus
    /// Clave SAT instead of concept type plus concept number.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
        Category = "BriteVex ADD CFDI",
        IsThreadSafe = false,
        IsMacroType = true,
        SuppressOverwriteError = true,
        HelpTopic = HelpURL + "_acumuladoclavesatperiodo.htm")]
    public static object AcumuladoClaveSATPeriodo(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante.")]
        string data,
        [ExcelArgument(Name = "Tipo Periodo", Description = "Tipo Periodo")]
        string periodType,
        [ExcelArgument(Name = "Ejercicio", Description = "Ejercicio")]
        string year,
        [ExcelArgument(Name = "Periodo Inicial", Description = "Periodo Inicial")]
        string initPeriod,
        [ExcelArgument(Name = "Periodo Final", Description = "Periodo Final")]
        string endPeriod,
        [ExcelArgument(Name = "Tipo Concepto", Description = "Tipo de Concepto")]
        string conceptType,
        [ExcelArgument(Name = "Clave SAT", Description = "Clave SAT")]
        string claveSAT,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // claveSAT is included here but conceptType is not, the reverse of the choice in
      // AcumuladoPDOPeriodo.
      List<object> parentsValues = new List<object>() { data, periodType, year, initPeriod, endPeriod, claveSAT };
      // doField comes from PayrollConceptFields, the same set used for the Tipo Concepto and Clave
      // SAT filter tags.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // The optional Filtro/Valor pairs are collected in order from the eight argument pairs,
        // the same way as in every accumulator.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // Same fixed filters as AcumuladoPDOPeriodo, except that the line is matched by Clave SAT
        // instead of Núm Concepto.
        var filtersExtra = new List<Filter>()
              {
                new Filter() {
                  // Period type and year are resolved from the document field set, as in
                  // AcumuladoPDOPeriodo, while the period bounds use PayrollAll.
                  Tag = TagDomain.ConvertFromEntry("Tipo Periodo Desc", TagDomain.PayrollDocumentFields),
                  Value = periodType
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Ejercicio", TagDomain.PayrollDocumentFields), Value = year },
                new Filter()
                {
                  Tag = TagDomain.ConvertFromEntry("Período", TagDomain.PayrollAll),
                  MultipleValue = new List<string>() { initPeriod, endPeriod },
                  O = (int)SqlOperator.And
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields), Value = conceptType },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Clave SAT", TagDomain.PayrollConceptFields), Value = claveSAT }
              };
        // The fixed list sent here has five entries: period type, year, the period pair, concept
        // type and SAT key.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // Same empty-to-0.0 rule as the other accumulators, applied to the total returned by
        // GetSumGeneral for the matching concept lines.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }

    /// <summary>
    /// Concept-level accumulator bounded by payment date. It has no period type, year or period
    /// numbers, only the date pair plus concept type and number.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
       Category = "BriteVex ADD CFDI",
       IsThreadSafe = false,
       IsMacroType = true,
       SuppressOverwriteError = true,
       HelpTopic = HelpURL + "_acumuladopdofechapago.htm")]
    public static object AcumuladoPDOFechaPago(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante.")]
        string data,
        [ExcelArgument(Name = "Fecha inicial Pago", Description = "Fecha inicial pago para la búsqueda (dd/MM/yyyy).")]
        DateTime dateStart,
        [ExcelArgument(Name = "Fecha final Pago", Description = "Fecha final pago para la búsqueda (dd/MM/yyyy).")]
        DateTime dateEnd,
        [ExcelArgument(Name = "Tipo Concepto", Description = "Tipo de Concepto")]
        string conceptType,
        [ExcelArgument(Name = "Número del Concepto", Description = "Número del Concepto")]
        string conceptNumber,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // Both concept values are listed here, unlike in AcumuladoPDOPeriodo.
      List<object> parentsValues = new List<object>() { data, dateStart, dateEnd, conceptType, conceptNumber };
      // doField is resolved against PayrollConceptFields. The date filter still uses a
      // document-level tag, so each line is selected by a field of its receipt.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // The user filter pairs are read in Filtro 1 to Filtro 8 order, the same as in the period
        // accumulators.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // There are three fixed filters: the payment-date pair, the concept type and the concept
        // number.
        var filtersExtra = new List<Filter>()
              {
                new Filter() {
                  // The argument descriptions mention dd/MM/yyyy, but the values arrive as
                  // DateTime. The text sent to the provider is shaped by DateFormat, not by the
                  // way the sheet displays the dates.
                  Tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PayrollDocumentFields),
                  MultipleValue = new List<string>() { dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat) },
                  O = (int)SqlOperator.And
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields), Value = conceptType },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Núm Concepto", TagDomain.PayrollConceptFields), Value = conceptNumber }
              };
        // GetSumGeneral receives doField both as the field to total and as the single requested
        // column, as in every accumulator.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // An empty converted total returns the double 0.0. Any other result is returned as
        // ConvertResultType produced it.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }

    /// <summary>
    /// Combines the payment-date bounds of AcumuladoPDOFechaPago with the Clave SAT line match of
    /// AcumuladoClaveSATPeriodo.
    /// </summary>
    [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos",
        Category = "BriteVex ADD CFDI",
        IsThreadSafe = false,
        IsMacroType = true,
        SuppressOverwriteError = true,
        HelpTopic = HelpURL + "_acumuladoclavesatfechapago.htm")]
    public static object AcumuladoClaveSATFechaPago(
        [ExcelArgument(Name = "Dato", Description = "Dato a obtener del comprobante.")]
        string data,
        [ExcelArgument(Name = "Fecha inicial Pago", Description = "Fecha inicial pago para la búsqueda (dd/MM/yyyy).")]
        DateTime dateStart,
        [ExcelArgument(Name = "Fecha final Pago", Description = "Fecha final pago para la búsqueda (dd/MM/yyyy).")]
        DateTime dateEnd,
        [ExcelArgument(Name = "Tipo Concepto", Description = "Tipo de Concepto")]
        string conceptType,
        [ExcelArgument(Name = "Clave SAT", Description = "Clave SAT")]
        string claveSAT,
        [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")]
        string companyId,
        [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")]
        string FilterData1,
        [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")]
        string FilterValue1,
        [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")]
        string FilterData2,
        [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")]
        string FilterValue2,
        [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")]
        string FilterData3,
        [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")]
        string FilterValue3,
        [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")]
        string FilterData4,
        [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")]
        string FilterValue4,
        [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")]
        string FilterData5,
        [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")]
        string FilterValue5,
        [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")]
        string FilterData6,
        [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")]
        string FilterValue6,
        [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")]
        string FilterData7,
        [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")]
        string FilterValue7,
        [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")]
        string FilterData8,
        [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")]
        string FilterValue8)
    {
      // claveSAT is not listed here, though AcumuladoClaveSATPeriodo does list it.
      List<object> parentsValues = new List<object>() { data, dateStart, dateEnd, conceptType };
      // doField comes from PayrollConceptFields, so Dato must name a concept field even though the
      // rows are also bounded by their receipt's payment date.
      return ExecuteFunction((provider, guidAddGuid, doField, companyRfc) =>
      {
        // The eight optional filter pairs are built into their own list, kept apart from the fixed
        // filters below.
        List<Filter> filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3
          , FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6
          , FilterData7, FilterValue7, FilterData8, FilterValue8);
        // The fixed filters are the payment-date pair, the concept type and the SAT key. There are
        // no period type, year or period filters.
        var filtersExtra = new List<Filter>()
              {
                new Filter() {
                  // Both bounds are formatted with the same DateFormat and listed start first,
                  // then end, joined with SqlOperator.And as in the other date-range accumulators.
                  Tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PayrollDocumentFields),
                  MultipleValue = new List<string>() { dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat) },
                  O = (int)SqlOperator.And
                },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Tipo Concepto", TagDomain.PayrollConceptFields), Value = conceptType },
                new Filter() { Tag = TagDomain.ConvertFromEntry("Clave SAT", TagDomain.PayrollConceptFields), Value = claveSAT }
              };
        // The total is computed by the provider from the fixed filters and the user filters, which
        // are passed as two separate lists.
        string result = provider.GetSumGeneral(doField, filtersExtra, filters, guidAddGuid, new List<TagDomain>() { doField });
        // Same empty-to-0.0 rule as every accumulator in the class. A date range with no matching
        // concept line therefore shows 0.
        return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(result, doField);
      }, companyId, parentsValues, data, TagDomain.PayrollConceptFields
      , MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");
    }
    #endregion

    #region Variables
    /// <summary>
    /// Every function in this class passes this single-item list to ExecuteFunction, which limits
    /// it to the Payroll system.
    /// </summary>
    readonly static List<SystemName> _systemNames = new List<SystemName> { SystemName.Payroll };
    #endregion
  }
}
