// Part of the stand-in for the Android host: starts the app as MainApplication does on a phone
// (MauiProgram.CreateMauiApp(), the App's window) and gives the window, the Shell and each current page a
// minimal handler, so that alerts reach this host. As a platform's Shell renderer does, it creates the
// Shell's first page.
using LordaNo;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Handlers;
using Mopups.Services;

namespace Host;

public sealed class AppHost
{
    const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";

    public UiThread Ui { get; } = new();
    public Window Window { get; private set; }
    public Shell Shell => Window?.Page as Shell;

    public Func<AlertArguments, Task<bool>> OnAlert { get; set; } = _ => Task.FromResult(false);

    MauiContext context;

    public static string DataFolder =>
        Environment.GetEnvironmentVariable("MOBILEAPP_DATA_DIR") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileApp");

    public void Start()
    {
        DispatcherProvider.SetCurrent(Ui);
        Ui.Invoke(() =>
        {
            DeviceServices.Install(DataFolder);
            var mauiApp = MauiProgram.CreateMauiApp();
            context = new MauiContext(new HostServices(mauiApp.Services, this));
            var app = mauiApp.Services.GetRequiredService<IApplication>();
            Window = (Window)app.CreateWindow(new ActivationState(context));
            Attach(Window, new WindowHandler());
            Attach(Shell, new PageHandler());
            Shell.Navigated += (_, _) => AttachCurrentPage();
            ((IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem).GetOrCreateContent();
            AttachCurrentPage();
        });
    }

    void AttachCurrentPage()
    {
        var page = Shell?.CurrentPage;
        if (page != null && page.Handler == null)
            Attach(page, new PageHandler());
    }

    void Attach(IElement element, IElementHandler handler)
    {
        handler.SetMauiContext(context);
        element.Handler = handler;
    }

    public Page CurrentPage => Ui.Invoke(() =>
        (Page)MopupService.Instance.PopupStack.LastOrDefault()
        ?? Window?.Navigation.ModalStack.LastOrDefault()
        ?? Shell?.CurrentPage);

    sealed class HostServices : IServiceProvider, IKeyedServiceProvider
    {
        readonly IServiceProvider inner;
        readonly Func<Page, AlertArguments, Task<bool>> alert;

        public HostServices(IServiceProvider inner, AppHost host)
        {
            this.inner = inner;
            alert = (_, args) => host.OnAlert(args);
        }

        public object GetService(Type serviceType) => inner.GetService(serviceType);

        public object GetKeyedService(Type serviceType, object serviceKey) =>
            AlertKey.Equals(serviceKey) && serviceType.IsInstanceOfType(alert) ? alert : (inner as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey);

        public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
            GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} under {serviceKey}");
    }

    /// <summary>
    /// Like PageHandler below, it creates a bare object as its platform element, so nothing is
    /// drawn, unlike the platform's handlers, which create native windows and views.
    /// </summary>
    sealed class WindowHandler : ElementHandler<IElement, object>
    {
        public WindowHandler() : base(new PropertyMapper<IElement, IElementHandler>()) { }
        protected override object CreatePlatformElement() => new();
    }

    sealed class PageHandler : ViewHandler<IView, object>
    {
        public PageHandler() : base(new PropertyMapper<IView, IViewHandler>()) { }
        protected override object CreatePlatformView() => new();
    }
}
