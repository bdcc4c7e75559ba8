/*
 * Checks that exceptions and requests reach Application Insights when a connection string is
 * configured. The fixture is its own telemetry channel, so everything the host sends is kept in
 * memory and inspected after a short wait.
 */
using System.Net;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Valsadex.Common.Logging;
using Xunit;

// Application Insights tracks each request through whichever host in the process sees it first,
// so hosts must not serve requests side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaltaVel.Tests;

public class ErrorTests : IClassFixture<ErrorTests.TelemetryFixture>
{
    /// <summary>
    /// Inherits the per-fixture database setting and adds the connection string, which makes
    /// Program pick AppInsightsLogger. It also registers itself as the singleton channel.
    /// </summary>
    public class TelemetryFixture : ApiFixture, ITelemetryChannel
    {
        public List<ITelemetry> Sent { get; } = new();

        public bool? DeveloperMode { get; set; }

        public string EndpointAddress { get; set; }

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            base.ConfigureWebHost(builder);
            builder.UseSetting("ApplicationInsights:ConnectionString", "InstrumentationKey=00000000-0000-0000-0000-000000000001;IngestionEndpoint=http://127.0.0.1:9/");
            builder.ConfigureServices(services => services.AddSingleton<ITelemetryChannel>(this));
        }

        public void Send(ITelemetry item)
        {
            // Telemetry may arrive on other threads, so both adding and reading lock the list.
            lock (Sent)
            {
                Sent.Add(item);
            }
        }

        public void Flush()
        {
        }
    }

    private readonly TelemetryFixture api;

    public ErrorTests(TelemetryFixture api)
    {
        this.api = api;
    }

    private async Task<T[]> Sent<T>(Func<T, bool> match)
    {
        // A half-second wait gives telemetry time to arrive before the list is filtered.
        await Task.Delay(500);
        lock (api.Sent)
        {
            return api.Sent.OfType<T>().Where(match).ToArray();
        }
    }

    [Fact]
    public async Task ErrorsAreLoggedToApplicationInsights()
    {
        var (client, _, _) = await api.SignIn(superUser: true);
        // The unknown order gives a BaseException and a 400. The unknown user on the next line
        // gives a NullReferenceException and a 500, and each must be logged exactly once.
        await client.Send("POST", "/orders/x/pickupStatus", new { status = 1 }, HttpStatusCode.BadRequest);
        await client.Send("PATCH", "/users/x/isSuperUser", new { value = true }, HttpStatusCode.InternalServerError);
        Assert.Single(await Sent<ExceptionTelemetry>(t => t.Properties.TryGetValue("Message", out var m) && m.Contains("Action: Status set to Ordered")));
        Assert.Single(await Sent<ExceptionTelemetry>(t => t.Exception is NullReferenceException));
        // Logging outside any request must still work without throwing.
        api.Get<IPelmeVoLogger<ErrorTests>>().LogDebug("Outside a request");
        Assert.NotEmpty(await Sent<RequestTelemetry>(t => t.Properties["AppCategory"] == "Pickup" && t.Properties["AppName"] == "TaltaVel"));
    }
}
