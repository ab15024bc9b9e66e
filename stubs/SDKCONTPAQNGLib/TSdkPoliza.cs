// Stand-in for the accounting SDK (COM library SDKCONTPAQNGLib): journal entries (pólizas), their types and movements.
using System;
using System.Linq;

namespace SDKCONTPAQNGLib
{
    /// <summary>
    /// Journal entries of the open company. buscaPorId loads one; the listing by origin system,
    /// type and date range is walked in date and number order.
    /// </summary>
    public class TSdkPoliza : SdkObject, ITSdkPoliza
    {
        private readonly SdkCursor<SdkJournalEntry> listado = new SdkCursor<SdkJournalEntry>();
        private SdkJournalEntry poliza;
        private int movimiento;

        private SdkJournalEntry Poliza => poliza ?? new SdkJournalEntry();

        public int Id => Poliza.Id;
        public int Ejercicio => Poliza.Date.Year;
        public int Periodo => Poliza.Date.Month;
        public DateTime Fecha { get => Poliza.Date; set => Poliza.Date = value; }
        public ETIPOPOLIZA Tipo { get => (ETIPOPOLIZA)Poliza.Type; set => Poliza.Type = (int)value; }
        public int Numero { get => Poliza.Number; set => Poliza.Number = value; }
        public int Impresa { get => Poliza.Printed; set => Poliza.Printed = value; }
        public string Concepto { get => Poliza.Concept; set => Poliza.Concept = value; }
        public decimal Cargos => Poliza.Movements.Where(m => m.Kind == (int)ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_CARGO).Sum(m => m.Amount);
        public decimal Abonos => Poliza.Movements.Where(m => m.Kind == (int)ETIPOIMPORTEMOVPOLIZA.MOVPOLIZA_ABONO).Sum(m => m.Amount);
        public int Diario { get => Poliza.Diary; set => Poliza.Diary = value; }
        public int Ajuste { get => Poliza.Adjust; set => Poliza.Adjust = value; }
        public string Usuario => Poliza.User;
        public string UltimoMsjError { get; private set; } = "";
        public int NumeroMovtos => Poliza.Movements.Count;
        /// <summary>The data file records no IVA control movements.</summary>
        public int NumeroMovtosControlIVA => 0;
        public string CodigoDiario { get => Poliza.DiaryCode; set => Poliza.DiaryCode = value; }
        public string Guid { get => Poliza.Guid; set => Poliza.Guid = value; }
        public string ReferenciaAsoc => Poliza.Reference;

        public int buscaPorId(int aId)
        {
            poliza = Empresa.JournalEntries.FirstOrDefault(p => p.Id == aId);
            UltimoMsjError = poliza == null ? "No existe la póliza " + aId : "";
            return poliza == null ? 0 : 1;
        }

        public int getMovimientoPrimero(TSdkMovimientoPoliza aSdkMovimientoPoliza)
        {
            movimiento = 0;
            return aSdkMovimientoPoliza.Load(Empresa, Poliza, movimiento);
        }

        public int getMovimientoSiguiente(TSdkMovimientoPoliza aSdkMovimientoPoliza)
        {
            return aSdkMovimientoPoliza.Load(Empresa, Poliza, ++movimiento);
        }

        public int getTipoPoliza(TSdkTipoPoliza aSdkTipoPoliza)
        {
            return aSdkTipoPoliza.Load(Empresa.JournalTypes.FirstOrDefault(t => t.Number == Poliza.Type));
        }

        /// <summary>Lists the entries of one origin system and type number between the dates; 1 when any.</summary>
        public int consultaPolizasPorSistOrigenRango_buscaListado(string aSistOrigen, string aTipoPol, DateTime aFechaI, DateTime aFechaF)
        {
            poliza = null;
            return listado.Load(Empresa.JournalEntries
                .Where(p => p.Origin == aSistOrigen && p.Type.ToString() == aTipoPol && p.Date.Date >= aFechaI.Date && p.Date.Date <= aFechaF.Date)
                .OrderBy(p => p.Date).ThenBy(p => p.Number)) > 0 ? 1 : 0;
        }

        public int consultaPolizasPorSistOrigenRango_buscaPrimero() => Move(listado.First());
        public int consultaPolizasPorSistOrigenRango_buscaSiguiente() => Move(listado.Next());
        public int consultaPolizasPorSistOrigenRango_buscaUltimo() => Move(listado.Last());
        public int consultaPolizasPorSistOrigenRango_getNumRegistros() => listado.Count;

        private int Move(int found)
        {
            poliza = listado.Current;
            return found;
        }
    }

    /// <summary>
    /// Journal types of the open company in number order. Past the last one every field is 0 or null.
    /// </summary>
    public class TSdkTipoPoliza : SdkObject, ITSdkTipoPoliza
    {
        private readonly SdkCursor<SdkJournalType> tipos = new SdkCursor<SdkJournalType>();

        public int Id { get; private set; }
        public int Numero { get; set; }
        public string Nombre { get; set; }

        public void consultaPorNumero_buscaPrimero(ref int pValRet)
        {
            tipos.Load(Empresa.JournalTypes.OrderBy(t => t.Number));
            tipos.First();
            pValRet = Load(tipos.Current);
        }

        public void consultaPorNumero_buscaSiguiente(ref int pValRet)
        {
            tipos.Next();
            pValRet = Load(tipos.Current);
        }

        internal int Load(SdkJournalType tipo)
        {
            Id = tipo?.Id ?? 0;
            Numero = tipo?.Number ?? 0;
            Nombre = tipo?.Name;
            return tipo == null ? 0 : 1;
        }
    }

    public interface ITSdkMovimientoPoliza
    {
        string CodigoCuenta { get; }
    }

    /// <summary>
    /// A movement of a journal entry, filled by the entry's getMovimientoPrimero/Siguiente.
    /// NumMovto counts from 1; the account object given to setSdkCuenta follows the movement's account.
    /// </summary>
    public class TSdkMovimientoPoliza : SdkObject, ITSdkMovimientoPoliza
    {
        private TSdkCuenta cuenta;

        public int Id { get; private set; }
        public string Guid { get; private set; }
        public int NumMovto { get; private set; }
        public int IdCuenta { get; private set; }
        public string CodigoCuenta { get; private set; }
        public ETIPOIMPORTEMOVPOLIZA TipoMovto { get; private set; }
        public decimal Importe { get; private set; }

        public void setSdkCuenta(TSdkCuenta aSdkCuenta)
        {
            cuenta = aSdkCuenta;
        }

        internal int Load(SdkCompany empresa, SdkJournalEntry poliza, int index)
        {
            var m = index < poliza.Movements.Count ? poliza.Movements[index] : null;
            var c = empresa.Accounts.FirstOrDefault(a => a.Id == m?.AccountId);
            Id = m?.Id ?? 0;
            Guid = m?.Guid;
            NumMovto = m == null ? 0 : index + 1;
            IdCuenta = m?.AccountId ?? 0;
            CodigoCuenta = c?.Code;
            TipoMovto = (ETIPOIMPORTEMOVPOLIZA)(m?.Kind ?? 0);
            Importe = m?.Amount ?? 0;
            cuenta?.Load(c);
            return m == null ? 0 : 1;
        }
    }

    public interface ITSdkCuenta
    {
        int Tipo { get; }
    }

    /// <summary>
    /// An account of the open company. ejecutaBusquedaCuenta shows the accounts and writes the code picked.
    /// </summary>
    public class TSdkCuenta : SdkObject, ITSdkCuenta
    {
        public int Tipo { get; private set; }

        public int buscaPorId(int aId) => Load(Empresa.Accounts.FirstOrDefault(a => a.Id == aId));

        internal int Load(SdkAccount cuenta)
        {
            Tipo = cuenta?.Type ?? 0;
            return cuenta == null ? 0 : 1;
        }

        /// <summary>Account search window at (x, y); 1 and the code in aCodigo when one is picked.</summary>
        public int ejecutaBusquedaCuenta(int ahWnd, int aX, int aY, ref string aCodigo)
        {
            var cuentas = Empresa.Accounts;
            using (var ventana = new System.Windows.Forms.Form { Text = "Cuentas", StartPosition = System.Windows.Forms.FormStartPosition.Manual, Location = new System.Drawing.Point(aX, aY), Size = new System.Drawing.Size(360, 300) })
            {
                var lista = new System.Windows.Forms.ListBox { Dock = System.Windows.Forms.DockStyle.Fill };
                lista.Items.AddRange(cuentas.Select(c => (object)(c.Code + "  " + c.Name)).ToArray());
                lista.SelectedIndex = cuentas.Count > 0 ? 0 : -1;
                lista.DoubleClick += (s, e) => ventana.DialogResult = System.Windows.Forms.DialogResult.OK;
                lista.KeyDown += (s, e) => { if (e.KeyCode == System.Windows.Forms.Keys.Enter) ventana.DialogResult = System.Windows.Forms.DialogResult.OK; };
                ventana.Controls.Add(lista);
                if (ventana.ShowDialog() != System.Windows.Forms.DialogResult.OK || lista.SelectedIndex < 0)
                    return 0;
                aCodigo = cuentas[lista.SelectedIndex].Code;
                return Load(cuentas[lista.SelectedIndex]);
            }
        }
    }

    public interface ITSdkAsocCFDI
    {
        void setSesion(TSdkSesion newVal);
        int buscaPorGuid(string aGuid);
        string getAsociaciones();
        Array getListaAsociaciones();
    }

    /// <summary>
    /// The CFDI UUIDs linked to a journal entry, movement or bank document, found by its Guid.
    /// </summary>
    public class TSdkAsocCFDI : SdkObject, ITSdkAsocCFDI
    {
        private SdkCfdiLink asociacion = new SdkCfdiLink();

        public int buscaPorGuid(string aGuid)
        {
            asociacion = Empresa.CfdiLinks.FirstOrDefault(a => string.Equals(a.Guid, aGuid, StringComparison.OrdinalIgnoreCase)) ?? new SdkCfdiLink();
            return asociacion.Uuids.Count > 0 ? 1 : 0;
        }

        public int getNumAsociaciones() => asociacion.Uuids.Count;

        /// <summary>The UUIDs joined by '|'; "" when there are none.</summary>
        public string getAsociaciones() => string.Join("|", asociacion.Uuids);

        /// <summary>The UUIDs as an array; one empty element when there are none.</summary>
        public Array getListaAsociaciones() => getAsociaciones().Split('|');
    }
}
