using System.Collections.Generic;

namespace HttpDefault.App_Code
{
    /// <summary>
    /// Class for Menu Info
    /// </summary>
    public class TopMenu
    {
        #region properties
        /// <summary>
        /// Name of the menu item
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Url of the menu item
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Function of javascript for the menu item
        /// </summary>
        public string JSFunction { get; set; }

        /// <summary>
        /// Property for show where the item is active
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Option to extend the classes of css for the menu item
        /// </summary>
        public string ExtraCls { get; set; }

        /// <summary>
        /// Name of the css class to show the icon
        /// </summary>
        public string IconCls { get; set; }

        /// <summary>
        /// List of menu items, for menus with submenus
        /// </summary>
        public List<TopMenu> SubMenu { get; set; }
        #endregion
    }
}
