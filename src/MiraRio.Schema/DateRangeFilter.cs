using Newtonsoft.Json;
using System;

namespace MiraRio.Schema
{
    /// <summary>
    /// DateRangeFilter clase usada para modelar el filtro por rango de fechas en el
    /// Stepper de la empresa.
    /// </summary>
    public class DateRangeFilter
    {
        /// <summary>
        /// Fecha inicial del rango.
        /// </summary>
        public DateTime InitialDate { get; set; }
        /// <summary>
        /// Fecha final del rango.
        /// </summary>
        public DateTime FinalDate { get; set; }
    }
}
