// Stand-in for the accounting SDK (COM library SDKCONTPAQNGLib): bank accounts, bank document catalogues and bank documents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SDKCONTPAQNGLib
{
    /// <summary>
    /// One entry of a catalogue of the open company, found by id or code; past a miss every field is 0 or null.
    /// </summary>
    public abstract class SdkCatalogo : SdkObject
    {
        private SdkCode actual;

        internal abstract List<SdkCode> Catalogo { get; }

        public string Codigo => actual?.Code;
        public string Nombre => actual?.Name;

        public void iniciarInfo()
        {
            actual = null;
        }

        public int buscaPorId(int aId) => Find(c => c.Id == aId);
        public int buscaPorCodigo(string aCodigo) => Find(c => c.Code == aCodigo);

        private int Find(Func<SdkCode, bool> match)
        {
            actual = Catalogo.FirstOrDefault(match);
            return actual == null ? 0 : 1;
        }
    }

    public class TSdkCuentaCheque : SdkCatalogo
    {
        internal override List<SdkCode> Catalogo => Empresa.BankAccounts;
    }

    public class TSdkTipoDocumento : SdkCatalogo
    {
        internal override List<SdkCode> Catalogo => Empresa.DocumentTypes;
    }

    public class TSdkDocumentoDe : SdkCatalogo
    {
        internal override List<SdkCode> Catalogo => Empresa.DocumentFrom;
    }

    /// <summary>
    /// Bank documents of one kind between two dates, in date order: buscaPorLlave gives 1 when the
    /// range holds any, buscaPrimero and buscaSiguiente walk it (0 past the last).
    /// </summary>
    public abstract class SdkDocumentoBancario : SdkObject
    {
        private readonly string tipo;
        private readonly SdkCursor<SdkBankDocument> listado = new SdkCursor<SdkBankDocument>();

        protected SdkDocumentoBancario(string tipo)
        {
            this.tipo = tipo;
        }

        private SdkBankDocument Documento => listado.Current ?? new SdkBankDocument();

        public int IdCuentaCheques => Documento.BankAccountId;
        public string TipoDocumento => Documento.DocumentType;
        public int IdDocumentoDe => Documento.DocumentFromId;
        public DateTime Fecha => Documento.Date;
        public string Guid => Documento.Guid;
        public string Folio => Documento.Folio;

        protected int BuscaPorLlave(DateTime aFechaI, DateTime aFechaF)
        {
            return listado.Load(Empresa.BankDocuments
                .Where(d => d.Kind == tipo && d.Date.Date >= aFechaI.Date && d.Date.Date <= aFechaF.Date)
                .OrderBy(d => d.Date).ThenBy(d => d.Id)) > 0 ? 1 : 0;
        }

        protected int BuscaPrimero() => listado.First();
        protected int BuscaSiguiente() => listado.Next();
    }

    /// <summary>Bank documents selected by emission date.</summary>
    public abstract class SdkDocumentoPorEmision : SdkDocumentoBancario
    {
        protected SdkDocumentoPorEmision(string tipo) : base(tipo) { }

        public int consultaPorFechaEmision_buscaPorLlave(DateTime aFechaI, DateTime aFechaF) => BuscaPorLlave(aFechaI, aFechaF);
        public int consultaPorFechaEmision_buscaPrimero() => BuscaPrimero();
        public int consultaPorFechaEmision_buscaSiguiente() => BuscaSiguiente();
    }

    public class TSdkIngreso : SdkDocumentoPorEmision
    {
        public TSdkIngreso() : base("Ingreso") { }
    }

    public class TSdkEgreso : SdkDocumentoPorEmision
    {
        public TSdkEgreso() : base("Egreso") { }
    }

    public class TSdkCheque : SdkDocumentoPorEmision
    {
        public TSdkCheque() : base("Cheque") { }
    }

    /// <summary>Deposits, selected by application date.</summary>
    public class TSdkDeposito : SdkDocumentoBancario
    {
        public TSdkDeposito() : base("Deposito") { }

        public int consultaPorFechaAplicacion_buscaPorLlave(DateTime aFechaI, DateTime aFechaF) => BuscaPorLlave(aFechaI, aFechaF);
        public int consultaPorFechaAplicacion_buscaPrimero() => BuscaPrimero();
        public int consultaPorFechaAplicacion_buscaSiguiente() => BuscaSiguiente();
    }
}
