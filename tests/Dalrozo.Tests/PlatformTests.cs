/*
 * Tests basic authentication on api/Utilisateurs. A request with no credentials, one with a wrong
 * password and one from a blocked account are each answered 401. Only the correct password for an
 * active account gets any other status.
 */
using System.Net;
using Xunit;

namespace Dalrozo.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void BasicAuthenticationAcceptsTheRightPasswordOnlyAndRefusesABlockedAccount()
        {
            var login = "agent" + System.Guid.NewGuid().ToString("N").Substring(0, 8);
            Host.CreateUser(login, "secret");
            Host.CreateUser(login + "b", "secret", bloque: true);

            Assert.Equal(HttpStatusCode.Unauthorized, Host.Client().GetAsync("api/Utilisateurs").Result.StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Host.Client(login, "wrong").GetAsync("api/Utilisateurs").Result.StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Host.Client(login + "b", "secret").GetAsync("api/Utilisateurs").Result.StatusCode);
            // The test requires only that the request is not refused; the status may be anything
            // other than 401.
            Assert.NotEqual(HttpStatusCode.Unauthorized, Host.Client(login, "secret").GetAsync("api/Utilisateurs").Result.StatusCode);
            // Whatever its name and password, a blocked account is refused.
            Host.CreateUser("DalrozoAdmin", "<ADMIN_PASSWORD>", bloque: true);
            Assert.Equal(HttpStatusCode.Unauthorized, Host.Client("DalrozoAdmin", "<ADMIN_PASSWORD>").GetAsync("api/Utilisateurs").Result.StatusCode);
        }
    }
}
