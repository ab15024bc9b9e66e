namespace HttpDefault.App
{
	public partial class AjaxServices
	{
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
	}
}
