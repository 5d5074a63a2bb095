/*
 * Builds and starts the test server, points the app at it through environment variables, can store
 * a login before the app starts, and then drives and polls the app. Tap and Type find an item on
 * the rendered text screen by its label and send that item's number as a command. Until, Page,
 * Alert and Toast poll state on the UI thread until it appears or time runs out. Alerts are
 * recorded instead of shown, and console output is teed so toasts can be read back. Start must be
 * awaited first, since every other member uses the Server, Host and Screen it sets.
 */
using System.Text;
using Xunit;
using Host;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using MobileApi;
using Mopups.Services;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobileApp.Tests;

// Starts the replacement server from its seed on a free port and the app the way stubs/Host starts it, then
// drives the app through the host's text screen.
public sealed class TestApp : IAsyncDisposable
{
    /// <summary>
    /// Installed once per process on first use, and every instance reads the same captured text.
    /// </summary>
    static readonly ConsoleCapture Output = ConsoleCapture.Install();

    public WebApplication Server { get; private set; }
    public Store Store { get; private set; }
    public AppHost Host { get; private set; }
    public TextScreen Screen { get; private set; }
    public string Api { get; private set; }
    public List<AlertArguments> Alerts { get; } = new();
    /// <summary>
    /// Each instance gets a new temporary folder, so saved preferences from one test don't reach
    /// the next.
    /// </summary>
    readonly string dataFolder = Directory.CreateTempSubdirectory("mobileapp").FullName;
    /// <summary>
    /// Output length when this instance was created; Toast looks only at text written after this
    /// point.
    /// </summary>
    readonly int outputMark = Output.Length;

    public static async Task<TestApp> Start(string savedLogin = null, Action<TestApp> prepare = null)
    {
        var app = new TestApp();
        await app.StartServer();
        // prepare runs once the server is up but before any login is saved or the host starts, so
        // it can still change the Store.
        prepare?.Invoke(app);
        if (savedLogin != null)
            app.SaveLogin(savedLogin);
        app.StartHost();
        // Start returns only when the app shows sign-in or the dashboard, and otherwise times out.
        await app.Until(() => app.Host.CurrentPage is LordaNo.Pages.SignInView or LordaNo.Pages.DashBoardView, "the first page");
        return app;
    }

    async Task StartServer()
    {
        // Port 0 lets the operating system pick a free port, and the real address is read back
        // after StartAsync.
        Server = MobileApiServer.Build(new[] { "--urls", "http://127.0.0.1:0" }, Path.Combine(AppContext.BaseDirectory, "seed.json"));
        await Server.StartAsync();
        Store = MobileApiServer.StoreOf(Server);
        var address = Server.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        Api = $"{address}/api/MobileAPI/";
        // Both variables are set before StartHost runs, because Start calls StartServer first.
        Environment.SetEnvironmentVariable("MOBILE_API_URL", Api);
        Environment.SetEnvironmentVariable("MOBILEAPP_DATA_DIR", dataFolder);
    }

    void SaveLogin(string userName)
    {
        // Single throws unless exactly one seeded employee has this user name.
        var employee = Store.Employees.Single(e => e.userName == userName);
        // The server's raw GetLogin reply is stored under UserDetail in this instance's data
        // folder.
        new FilePreferences(dataFolder).Set("UserDetail", Post("GetLogin", $"{{\"userName\":\"{userName}\",\"password\":\"{employee.password}\"}}"));
    }

    public string Post(string endpoint, string json) =>
        new HttpClient().PostAsync(Api + endpoint, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;

    public void StartHost()
    {
        // Each alert is recorded under the lock and answered at once with false, so the app never
        // waits for a user.
        Host = new AppHost { OnAlert = args => { lock (Alerts) Alerts.Add(args); return Task.FromResult(false); } };
        Screen = new TextScreen(Host);
        Host.Start();
    }

    public void GoTo(string route, IDictionary<string, object> parameters = null) =>
        Host.Ui.Invoke(() => { _ = parameters == null ? Host.Shell.GoToAsync(route) : Host.Shell.GoToAsync(route, parameters); });

    /// <summary>
    /// false becomes null so that the generic overload keeps polling until the condition holds.
    /// </summary>
    public Task Until(Func<bool> condition, string what) => Until(() => Host.Ui.Invoke(condition) ? true : (bool?)null, what);

    public async Task<T> Until<T>(Func<T> value, string what)
    {
        // 200 tries 50 ms apart give about ten seconds, and each check runs on the UI thread.
        for (var i = 0; i < 200; i++)
        {
            var found = Host.Ui.Invoke(value);
            if (found != null)
                return found;
            await Task.Delay(50);
        }
        throw new TimeoutException($"waited in vain for {what}; the screen shows:\n{Screen.Render()}");
    }

    /// <summary>
    /// as T yields null until the current page has type T, which keeps Until polling.
    /// </summary>
    public Task<T> Page<T>() where T : Page => Until(() => Host.CurrentPage as T, typeof(T).Name);

    /// <summary>
    /// The cast throws if the current page's binding context is not a T.
    /// </summary>
    public T Model<T>() => (T)Host.Ui.Invoke(() => Host.CurrentPage.BindingContext);

    public string Render() => Screen.Render();

    int Find(string text, int skip)
    {
        // The rendered text is kept for the failure message.
        var shown = Screen.Render();
        // Items are numbered from 1, which are the numbers the screen's commands take.
        var items = Screen.Items.Select((item, n) => (item.Text, Number: n + 1)).ToList();
        var exact = items.Where(i => i.Text == text).ToList();
        // Exact matches win over substring matches, and skip chooses among them: skip 2 picks the
        // third 'Entry ():'. With no match the default tuple has Number 0 and the assertion fails.
        var found = (exact.Count > 0 ? exact : items.Where(i => i.Text != null && i.Text.Contains(text)).ToList()).Skip(skip).FirstOrDefault();
        Assert.True(found.Number > 0, $"no '{text}' on the screen:\n{shown}");
        return found.Number;
    }

    public async Task Tap(string text, int skip = 0)
    {
        await Until(() => Screen.Render().Contains(text), text);
        // The command is the item number alone, and the test expects an empty reply.
        Assert.Equal("", Screen.Command($"{Find(text, skip)}"));
    }

    public async Task Type(string label, string value, int skip = 0)
    {
        await Until(() => Screen.Render().Contains(label), label);
        // The item number, a space, then the text to enter.
        Assert.Equal("", Screen.Command($"{Find(label, skip)} {value}"));
    }

    public Task<AlertArguments> Alert(string title) =>
        Until(() => { lock (Alerts) return Alerts.LastOrDefault(a => a.Title == title); }, $"alert {title}");

    public Task Toast(string text) => Until(() => Output.Since(outputMark).Contains($"Toast: {text}"), $"toast {text}");

    public async ValueTask DisposeAsync()
    {
        Host.Ui.Invoke(() =>
        {
            // Popups are cleared on the UI thread so the shared Mopups stack starts empty for the
            // next test.
            while (MopupService.Instance.PopupStack.Count > 0)
                MopupService.Instance.PopAsync();
        });
        await Server.StopAsync();
        await Server.DisposeAsync();
    }

    sealed class ConsoleCapture : TextWriter
    {
        readonly TextWriter original = Console.Out;
        readonly StringBuilder text = new();

        public static ConsoleCapture Install()
        {
            var capture = new ConsoleCapture();
            Console.SetOut(capture);
            return capture;
        }

        public override Encoding Encoding => original.Encoding;

        /// <summary>
        /// TextWriter's other Write overloads end in Write(char) by default, so this records all
        /// console text and still passes it on.
        /// </summary>
        public override void Write(char value)
        {
            lock (text) text.Append(value);
            original.Write(value);
        }

        public int Length
        {
            get { lock (text) return text.Length; }
        }

        public string Since(int mark)
        {
            // Returns everything written between the mark and now.
            lock (text) return text.ToString(mark, text.Length - mark);
        }
    }
}
