// Stand-in for the school-bus service's backend and Google's web APIs, not the real ones. Started by
// `dotnet run --project stubs/SmartSchoolBusApi --urls http://127.0.0.1:5080`, or in-process by tests
// through ApiServer.StartAsync.
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using SmartSchoolBusApi;

ApiServer.Build(args, Store.Load()).Run();

namespace SmartSchoolBusApi
{
    public static class ApiServer
    {
        /// <summary>
        /// The whole server on 127.0.0.1, with a fresh copy of seed.json. Without --urls it listens on
        /// http://127.0.0.1:5080.
        /// </summary>
        internal static WebApplication Build(string[] args, Store store)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(ApiServer).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            store.SmsCodeSeconds = builder.Configuration.GetValue("SmsCodeSeconds", store.SmsCodeSeconds);
            var app = builder.Build();
            ParentApi.Map(app, store);
            GoogleApi.Map(app, store);
            return app;
        }

        /// <summary>Starts a server with its own fresh state; url's port 0 picks a free port.</summary>
        public static async Task<RunningApi> StartAsync(string url = "http://127.0.0.1:0", int smsCodeSeconds = 180)
        {
            var store = Store.Load();
            var app = Build(new[] { "--urls", url, "--Logging:LogLevel:Default", "Warning", "--SmsCodeSeconds", smsCodeSeconds.ToString() }, store);
            await app.StartAsync();
            string address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningApi(app, store, address.TrimEnd('/'));
        }
    }

    /// <summary>A server started in-process by ApiServer.StartAsync.</summary>
    public sealed class RunningApi : IDisposable, IAsyncDisposable
    {
        private readonly WebApplication app;
        private readonly Store store;
        private Task stopping;

        internal RunningApi(WebApplication app, Store store, string baseUrl)
        {
            this.app = app;
            this.store = store;
            BaseUrl = baseUrl;
        }

        /// <summary>The bound address, e.g. http://127.0.0.1:43567; the app's API base is BaseUrl + "/api".</summary>
        public string BaseUrl { get; }

        /// <summary>The last SMS code sent to the phone, or null.</summary>
        public string LastSmsCode(string phone)
        {
            lock (store)
            {
                string normalized = Store.NormalizePhone(phone);
                return store.Outbox.LastOrDefault(c => c.Phone == normalized)?.Code;
            }
        }

        public Task StopAsync()
        {
            lock (app)
            {
                return stopping ??= Stop();
            }
        }

        private async Task Stop()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        public void Dispose() => StopAsync().GetAwaiter().GetResult();

        public ValueTask DisposeAsync() => new ValueTask(StopAsync());
    }
}
