/*
 * Calls the page classes in process, as ASP.NET would. Each test gets its own data folder through
 * Backend's static folder settings, then sets HttpContext.Current with Env.Context or Env.Login
 * before calling the static page methods directly. Because Backend's folders and the current
 * context are static, the constructor's settings must be in place before any page call, and the
 * tests rely on the assembly running them one at a time. The tests cover sign-in checks, menus by
 * application type, search filter strings, company version conversion, mail settings and
 * reindexing.
 */
using HttpDefault.App;
using HttpDefault.App_Code;
using Newtonsoft.Json.Linq;
using Saci.Services;
using SaciReferences.DigitalStorageServices;
using System;
using System.IO;
using System.Linq;
using System.Web;
using Xunit;

namespace HttpDefault.Tests
{
    /// <summary>The page classes as ASP.NET calls them, in process, over a data folder of the tests.</summary>
    public class PageTests : IDisposable
    {
        /// <summary>
        /// Created per test, since xUnit builds a new class instance for each test.
        /// </summary>
        readonly string data = Env.NewData();

        public PageTests()
        {
            // Set before any page call, so the back end reads this test's files.
            Backend.DataFolder = data;
            Backend.CatalogueFolder = Env.Catalogue;
        }

        /// <summary>
        /// Backend.DataFolder still points at the deleted folder until the next test's constructor
        /// sets it again.
        /// </summary>
        public void Dispose() => Directory.Delete(data, true);

        [Fact]
        public void Security_checks_the_session_the_admin_flag_and_the_company()
        {
            // A context without an ObSession counts as not signed in.
            Env.Context(null);
            Assert.False(Security.ValidLogin());
            // The user whose users.txt flag is 0, so IsAdmin is false below.
            var ob = Env.Login("beto", "b2");
            Assert.True(Security.ValidLogin());
            Assert.False(Security.IsAdmin());
            // No company yet: ValidCompany needs SetCompany, which in turn needs GetCompanies
            // first.
            Assert.False(Security.ValidCompany());
            AjaxServices.GetCompanies();
            Assert.Equal("Empresa Seleccionada Correctamente.", AjaxServices.SetCompany(Env.Co));
            Assert.True(Security.ValidCompany());
            // SetCompany copies the company's RFC from companies.txt into the session's
            // ControlTagSaci.
            Assert.Equal("CMR180512KT3", ((SaciEntities.Sessions.Etc.ObSession)HttpContext.Current.Session["ObSession"]).ControlTagSaci.Rfc);
            Env.Login("ana", "a1");
            Assert.True(Security.IsAdmin());
            // Restores the first session in the context and then releases it on the service, so
            // ValidLogin checks a session the service no longer knows.
            Env.Context(ob);
            new SaciReferences.SecurityService.SecurityServicesClient().Release(new SaciEntities.Sessions.Session { guid = ob.Guid });
            Assert.False(Security.ValidLogin());
            // A wrong password yields null, not an exception.
            Assert.Null(new SaciReferences.SecurityService.SecurityServicesClient().Login(new SaciEntities.Sessions.Session { user = new SaciEntities.Sessions.User { name = "ana", password = "x" } }));
        }

        [Fact]
        public void MenuManager_menus_follow_the_application_type_and_admin_flag_of_a_live_session()
        {
            Env.Login("ana", "a1");
            // Menus follow the ObSession's application type; Env.Login defaults to Administrator.
            var saci = MenuManager.GetMainMenu("Saci");
            Assert.Contains(saci, m => m.Title == "Administración" && m.Url == "HomeAdmin.aspx");
            Assert.Contains(saci.Single(m => m.Title == "ADD" && m.SubMenu != null).SubMenu, m => m.Url == "AddUpload.aspx");
            // With no company chosen, the menu holds a placeholder entry whose JSFunction is
            // empty.
            Assert.Contains(saci, m => m.Title == "Sin Empresa Seleccionada" && m.JSFunction == "");
            Assert.Equal("site.CloseApp();", MenuManager.GetMainMenu("ExternalApp").Single(m => m.Title == " Salir ").JSFunction);

            // The new login replaces the context, so the menu below follows the Admin type.
            Env.Login("ana", "a1", SaciEntities.Sessions.Type.Admin);
            Assert.Equal("SACI.Site.OpenCompany(false,'Seleccionar Empresa');", MenuManager.GetMainMenu("Add").Single(m => m.Title == " Abrir Empresa").JSFunction);

            // The non-admin user with the Comercial type keeps the viewer but loses the upload and
            // validation entries.
            var beto = Env.Login("beto", "b2", SaciEntities.Sessions.Type.Comercial);
            var add = MenuManager.GetMainMenu("Add");
            Assert.DoesNotContain(add, m => m.Url == "AddUpload.aspx" || m.Url == "ReceptionValidations.aspx");
            Assert.Contains(add, m => m.Url == "AddViewer.aspx");
            Assert.DoesNotContain(MenuManager.GetMainMenu("Saci"), m => m.Title == "Administración");
            Assert.DoesNotContain(MenuManager.GetMainMenu("Admin-Config"), m => m.JSFunction != null && m.JSFunction.StartsWith("admin."));
            // Once the session is released, the menu is empty rather than an error.
            new SaciReferences.SecurityService.SecurityServicesClient().Release(new SaciEntities.Sessions.Session { guid = beto.Guid });
            Assert.Empty(MenuManager.GetMainMenu("Add"));
        }

        [Fact]
        public void SearchExtensions_build_filters_date_ranges_and_sort_fields()
        {
            // Filters come as a relaxed JSON array with unquoted keys and single quotes; the entry
            // with an empty Value is left out of the result.
            var json = "[{Filter:'rfc',Value:'AAA'},{Filter:'folio',Value:'1 a 5'},{Filter:'chconta',Value:'N'},{Filter:'razonsocial',Value:'A&B'},{Filter:'fecha',Value:'2024-03-05'},{Filter:'uuid',Value:''}]";
            var day = new DateTime(2024, 3, 5);
            // Each filter becomes a quoted term. rfc maps to the emisor side under the
            // appStatus:Recibido base, text gets a trailing * and & is HTML-encoded, a folio "1 a
            // 5" becomes [1 TO 5], chconta N becomes NOT Contabilidad, and fecha is appended as a
            // date range.
            Assert.Equal(" \"emisor rfc:AAA*\" \"folio#:[1 TO 5]\" \"appTypeReference:NOT Contabilidad\" \"emisor nombre:A&amp;B*\"" + day.GetFilterDates(day),
                json.GetFilters("\"appStatus:Recibido\""));
            // The hour is dropped: 09:00 on the day still yields ticks from midnight to 23:59:59
            // of that day.
            Assert.Equal(" \"fecha:[" + day.Ticks + " TO " + day.AddDays(1).AddSeconds(-1).Ticks + "]\" ", day.AddHours(9).GetFilterDates(day));
            // Under a NOT Recibido base, rfc maps to the receptor side, and total is a numeric
            // term marked with #.
            Assert.Equal(" \"receptor rfc:X*\" \"total#:7\"", "[{Filter:'rfc',Value:'X'},{Filter:'total',Value:'7'}]".GetFilters("\"NOT Recibido\""));
            // A null list yields an empty string, not the base filter.
            Assert.Equal("", ((string)null).GetFilters("x"));
            // Names are translated by the base filter: under a payroll filter, nombreempleado
            // becomes the receptor name and Periodo a payroll field.
            Assert.Equal("receptor nombre", SearchExtensions.GetFilterNameByString("nombreempleado", "\"Nom NumEmpleado:[1 TO 9]\""));
            Assert.Equal("Nom Periodo", SearchExtensions.GetFilterNameByString("Periodo", "\"Nom NumEmpleado:[1 TO 9]\""));
            Assert.Equal("documentType", SearchExtensions.GetFilterNameByString("tipo", "\"type:Other\""));
            Assert.Equal("receptor nombre", SearchExtensions.GetSortColumn("razonsocial", "\"receptor rfc:X\""));
            Assert.Equal("total", SearchExtensions.GetSortColumn("Total", "\"receptor rfc:X\""));
            // Folio sorts as a number, fecha as a string.
            Assert.Equal(SortFieldType.Numeric, SearchExtensions.GetSortFieldType("Folio"));
            Assert.Equal(SortFieldType.String, SearchExtensions.GetSortFieldType("fecha"));
            // Here 2 and 10 give 20.
            Assert.Equal(20, SearchExtensions.GetRange(2, 10));
        }

        [Fact]
        public void Company_choice_converts_an_index_of_an_older_version_first()
        {
            Env.Login("ana", "a1");
            // SetCompany throws until GetCompanies has loaded the list in this session.
            Assert.Throws<Exception>(() => AjaxServices.SetCompany(Env.Co));
            Assert.Equal(2, JArray.Parse(AjaxServices.GetCompanies()).Count);
            // Co is on the current version (0, no update needed); Old carries 11.0.0 and lucene
            // (1, update needed).
            Assert.Equal("0", AjaxServices.NeedUpdateCompanies(Env.Co));
            Assert.Equal("1", AjaxServices.NeedUpdateCompanies(Env.Old));
            Assert.Equal("sql", AjaxServices.showSQLDialog(Env.Co));
            Assert.Equal("lucene", AjaxServices.showSQLDialog(Env.Old));
            Assert.Equal("1", AjaxServices.UpdateCompanies(Env.Old));
            Assert.Equal("Terminado", AjaxServices.ReadStatusUpdateCompanies(Env.Old));
            // Converting rewrites Old's line, the second in companies.txt, with the current
            // version.
            Assert.EndsWith("|12.1.0", File.ReadAllLines(data + "/companies.txt")[1]);
            // Converting does not select the company; only SetCompany below does.
            Assert.False(AjaxServices.IsCompanySelected());
            AjaxServices.SetCompany(Env.Old);
            Assert.True(AjaxServices.IsCompanySelected());
        }

        [Fact]
        public void Mail_configuration_and_detail_mail_to_the_outbox()
        {
            Env.Context(null);
            // Sending mail with no signed-in session throws.
            Assert.Throws<Exception>(() => AjaxServices.SendDetailMail("<p>x</p>", new MailIntoSend { From = "a@b.com", To = "c@d.com" }));
            Env.Login("ana", "a1");
            // The configuration is stored from relaxed JSON; a non-numeric port is refused with a
            // message mentioning puerto.
            AjaxServices.SaveEmailConfig("Create", "{mailService:'Smtp',smtp:'smtp.b.com',port:'587',username:'a@b.com',password:'p',enableSSL:true}");
            var config = JArray.Parse(AjaxServices.LoadConfigEmail()).Single();
            Assert.Equal("Smtp", (string)config["mailService"]);
            Assert.Equal("587", (string)config["port"]);
            Assert.Contains("puerto", Assert.Throws<Exception>(() => AjaxServices.SaveEmailConfig("Create", "{mailService:'Smtp',port:'x'}")).Message);
            // Delete needs only the service name to remove the entry.
            AjaxServices.SaveEmailConfig("Delete", "{mailService:'Smtp'}");
            Assert.Empty(JArray.Parse(AjaxServices.LoadConfigEmail()));

            // The message is written as one file in the outbox folder from Delivery's
            // PickupDirectory setting, with a body of Message followed by the detail HTML.
            AjaxServices.SendDetailMail("<table>r</table>", new MailIntoSend { From = "conta@miraro.com", To = "c@d.com", Title = "Carga", Message = "Hola " });
            var mail = File.ReadAllText(Directory.GetFiles(data + "/outbox").Single());
            Assert.Contains("To: c@d.com", mail);
            Assert.Contains("X-Mail-Service: Exchange miraro", mail);
            Assert.EndsWith("Hola <table>r</table>", mail);
        }

        [Fact]
        public void Reindex_reads_the_company_documents_again()
        {
            Env.Context(null);
            // Both page classes refuse a reindex without a session by throwing an HttpException.
            Assert.Throws<HttpException>(() => App.IndexTools.ReIndex(Env.Co));
            Assert.Throws<HttpException>(() => Add.IndexTools.ReIndex(Env.Co));
            Env.Login("ana", "a1");
            // Adds one document straight to the store, so the reindex has something to read.
            Backend.Store.AddDocument(Guid.Parse(Env.Co), File.ReadAllText(Env.Cfdi("F-101.xml")));
            App.IndexTools.ReIndex("");
            Add.IndexTools.ReIndex(Env.Co);
            // The status is the company's name followed by the number of documents read again.
            Assert.StartsWith("MIRA RIO: 1 documentos reindexados", App.IndexTools.getReIndexStatus());
            // An unknown company guid also throws an HttpException.
            Assert.Throws<HttpException>(() => App.IndexTools.ReIndex(Guid.NewGuid().ToString()));
        }
    }
}
