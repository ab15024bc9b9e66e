using MiraRio.Core;
using System;

namespace MiraRio.Functions
{
    public sealed class GetHEManager
    {
        static HEManager _provider;

        /// <summary>
        /// The provider is created once. Tags are initialized on every call until
        /// TagDomain.Initialized is set; without an active company's GUID they are left
        /// uninitialized. Any exception returns null.
        /// </summary>
        public static HEManager HEManager()
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetHEManager();
                    _provider = new HEManager() { ServerURL = SaciServerEP.getServer };
                }

                if (!MiraRio.Schema.TagDomain.Initialized && !string.IsNullOrEmpty(GetCompanyInfo.GetGUID()))
                {
                    _provider.InitializeTags(Guid.Parse(GetCompanyInfo.GetGUID()));
                }
                return _provider;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region Singleton
        static GetHEManager instance = null;
        static readonly object padlock = new object();
        #endregion
    }
}
