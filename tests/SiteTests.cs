using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using ConnexionAPIWEB;
using Xunit;

// Runs against the site and PLC stand-in that "./start test" serves, with MB0 = 42.
public class SiteTests
{
    const string Password = "Passw0rd!";
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own GUID-based user name and
    /// registration does not hit an existing account.
    /// </summary>
    readonly string user = "user" + Guid.NewGuid().ToString("N");

    class Browser : HttpClient
    {
        public Browser() : base(new HttpClientHandler { AllowAutoRedirect = false })
        {
            BaseAddress = new Uri("http://127.0.0.1:8080");
        }

        /// <summary>
        /// Sign-in is judged by whether the change-password page answers 200; an anonymous request
        /// there is redirected to the login page, as the last test checks.
        /// </summary>
        public bool SignedIn => GetAsync("/Account/ChangePassword.aspx").Result.StatusCode == HttpStatusCode.OK;

        // Posts the form back as a browser does: its fields kept, the named ones set, one button pressed.
        public HttpResponseMessage Submit(string url, string button, params string[] fields)
        {
            // Each input name maps to its value attribute, or empty when it has none; submit
            // inputs are dropped unless their markup contains the button name, so only that button
            // is posted. ToDictionary throws if two inputs share a name.
            var form = Regex.Matches(GetStringAsync(url).Result, "<input [^>]*name=\"([^\"]*)\"[^>]*>").Cast<Match>()
                .Where(input => !input.Value.Contains("submit") || input.Value.Contains(button))
                .ToDictionary(input => input.Groups[1].Value, input => Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value);
            // Fields come as name, value pairs and match the control name ending after a $; Single
            // throws when no input or more than one input ends that way.
            for (int i = 0; i < fields.Length; i += 2)
                form[form.Keys.Single(k => k.EndsWith("$" + fields[i]))] = fields[i + 1];
            return PostAsync(url, new FormUrlEncodedContent(form)).Result;
        }

        /// <summary>
        /// Returns the redirect target after registration; a response without a Location header, as
        /// when registration fails, makes this throw.
        /// </summary>
        public string Register(string user, string returnUrl) => Submit("/Account/Register.aspx?ReturnUrl=" + returnUrl,
            "StepNextButtonButton", "UserName", user, "Password", Password, "ConfirmPassword", Password,
            "Email", user + "@example.org").Headers.Location.OriginalString;

        public HttpResponseMessage SignIn(string user, string password) =>
            Submit("/Account/Login.aspx?ReturnUrl=%2fDefault.aspx", "LoginButton", "UserName", user, "Password", password);
    }

    [Fact]
    public void PlcPageShowsMb0AndReadmemoAnswersIt()
    {
        // All twenty requests are started before any result is read, so the page must show MB0
        // correctly under concurrent loads.
        var pages = Enumerable.Range(0, 20).Select(i => new Browser().GetStringAsync("/")).ToArray();
        Assert.All(pages, page => Assert.Contains("<span id=\"mb0\">42</span>", page.Result));
        // Posts an empty JSON body to the page method, whose string result comes back wrapped in
        // d.
        var answer = new Browser().PostAsync("/Default.aspx/readmemo", new StringContent("{}", Encoding.UTF8, "application/json")).Result;
        Assert.Equal("{\"d\":\"42\"}", answer.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void ConnexionApiConnectsThenReadsMb0()
    {
        Assert.Equal("Not connected", ConnexionApi.readmemo());
        ConnexionApi.connect();
        Assert.Equal("OK", ConnexionApi.erreur);
        Assert.Equal("42", ConnexionApi.readmemo());
    }

    [Fact]
    public void VariableDecodesBigEndianValues()
    {
        // Byte 0 is 0x05, binary 101, so bit 2 is set and bit 1 clear. Bytes 1 and 2 give 0x0102 =
        // 258, and bytes 3 to 6, 0x3F800000, are 1.0 as an IEEE 754 float. Bytes 7 and 8 give
        // 65535, so GetInt is unsigned, while bytes 7 to 10 read as a signed 32-bit value give -2.
        byte[] buffer = { 0x05, 0x01, 0x02, 0x3F, 0x80, 0, 0, 0xFF, 0xFF, 0xFF, 0xFE };
        Assert.True(variable.GetBool(buffer, 0, 2));
        Assert.False(variable.GetBool(buffer, 0, 1));
        Assert.Equal(258, variable.GetInt(buffer, 1));
        Assert.Equal(65535, variable.GetInt(buffer, 7));
        Assert.Equal(-2, variable.GetDint(buffer, 7));
        Assert.Equal(1.0f, variable.GetReal(buffer, 3));
        Assert.Equal(0x3F, variable.GetByte(buffer, 3));
    }

    [Fact]
    public void RegisterSignsInAndRedirectsOnlyToALocalReturnUrl()
    {
        var browser = new Browser();
        // A local return URL is followed, but //example.org is protocol-relative and would leave
        // the site, so the redirect must fall back to /.
        Assert.Equal("/Default.aspx", browser.Register(user, "%2fDefault.aspx"));
        Assert.True(browser.SignedIn);
        Assert.Equal("/", new Browser().Register(user + "b", "%2f%2fexample.org"));
    }

    [Fact]
    public void SignInNeedsTheRightPassword()
    {
        // Registration signs in only the browser that registered, so a second browser is used to
        // try the wrong password and then the right one.
        new Browser().Register(user, "");
        var browser = new Browser();
        string refused = browser.SignIn(user, "wrong").Content.ReadAsStringAsync().Result;
        Assert.Contains("Your login attempt was not successful", refused);
        Assert.Contains("href=\"Register.aspx?ReturnUrl=%2fDefault.aspx\"", refused);
        Assert.False(browser.SignedIn);
        // A correct password answers 302 Found, the redirect to the return URL.
        Assert.Equal(HttpStatusCode.Found, browser.SignIn(user, Password).StatusCode);
        Assert.True(browser.SignedIn);
    }

    [Fact]
    public void ChangePasswordNeedsASignedInUser()
    {
        var browser = new Browser();
        browser.Register(user, "");
        var changed = browser.Submit("/Account/ChangePassword.aspx", "ChangePasswordPushButton",
            "CurrentPassword", Password, "NewPassword", "New" + Password, "ConfirmNewPassword", "New" + Password);
        // The redirect is followed by hand because the client does not follow it.
        Assert.Contains("Your password has been changed.", browser.GetStringAsync(changed.Headers.Location).Result);
        var again = new Browser();
        again.SignIn(user, "New" + Password);
        Assert.True(again.SignedIn);
        var anonymous = new Browser().GetAsync("/Account/ChangePassword.aspx").Result;
        Assert.StartsWith("/Account/Login.aspx?ReturnUrl=", anonymous.Headers.Location.OriginalString);
    }
}
