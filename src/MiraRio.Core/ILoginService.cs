/*
 * Declares a credential login returning a Session and a parameterless GetLogin.
 */
using MiraRio.Core.Schema;

namespace MiraRio.Core
{
    public interface ILoginService
    {
        Session DoLogin(string username, string password);

        Session GetLogin();
    }
}
