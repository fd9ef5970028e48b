using Xunit;

namespace Tests
{
    [Collection("site")]
    public class StartTests
    {
        private readonly SiteFixture site;

        public StartTests(SiteFixture site)
        {
            this.site = site;
        }

        [Fact]
        public void AdminSignsInAndReadsTheBackOffice()
        {
            var browser = new Browser(site).SignIn("admin", "admin123");
            browser.Get("/Account/List");
            Assert.Equal("/Account/List", browser.Url);
            Assert.Contains("admin@localhost", browser.Text);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var browser = new Browser(site).SignIn("admin", "wrong-password");
            Assert.StartsWith("/Account/LogOn", browser.Url);
            browser.Get("/Account/List");
            Assert.StartsWith("/Account/LogOn", browser.Url);
        }
    }
}
