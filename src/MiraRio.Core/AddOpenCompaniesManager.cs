using System;
using System.Collections.Generic;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using SDKCONTPAQNGLib;

namespace MiraRio.Core
{
    /// <summary>
    /// The companies the add-in has open, the active one, the systems they come from and the
    /// accounting SDK session the add-in signed in with. The add-in fills it at its start; the
    /// dialogs, the SDK providers and the add-in's automation object read it.
    /// </summary>
    public static class AddOpenCompaniesManager
    {
        /// <summary>
        /// The open companies; the one at 1-based position n is company n of the worksheet functions.
        /// </summary>
        public static List<CompanyInitiator> Companies { get; } = new List<CompanyInitiator>();

        /// <summary>
        /// 1-based position of the active company in Companies; 0 when none is active.
        /// </summary>
        public static int CompanyActiveIndex { get; set; }

        /// <summary>
        /// Null when no company is active.
        /// </summary>
        public static CompanyInitiator CompanyActive
        {
            get { return CompanyActiveIndex > 0 && CompanyActiveIndex <= Companies.Count ? Companies[CompanyActiveIndex - 1] : null; }
        }

        /// <summary>
        /// The systems the open companies come from; IsSystemOf answers from it.
        /// </summary>
        public static List<SystemName> Systems { get; } = new List<SystemName>();

        /// <summary>
        /// The add-in's signed-in session of the accounting SDK, which the SDK providers share.
        /// </summary>
        public static TSdkSesion AddInSession { get; set; }

        /// <summary>
        /// The active company's document storage GUID. ArgumentException when no active company
        /// has one.
        /// </summary>
        public static string GetGuid()
        {
            var company = CompanyActive;
            if (company == null || string.IsNullOrWhiteSpace(company.Guid))
                throw new ArgumentException("No hay una empresa activa con ADD.");
            return company.Guid;
        }

        /// <summary>
        /// The active company's alias: the database name the accounting SDK opens it by.
        /// </summary>
        public static string GetAlias()
        {
            return CompanyActive?.Alias;
        }

        public static bool IsSystemOf(SystemName systemName)
        {
            return Systems.Contains(systemName);
        }
    }
}
