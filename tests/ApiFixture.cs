/*
 * Hosts the API in memory for tests and gives each fixture its own database. It offers helpers to
 * sign in, to read the SMS and email outbox file, and to send JSON requests that assert the
 * status. Send parses the body as JSON, and Field, Fields, Id and Ids read values from it as text.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Valsadex.Data.API;
using Xunit;

namespace TaltaVel.Tests;

public class ApiFixture : WebApplicationFactory<Program>
{
    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        // A fresh database name per fixture keeps out data from other fixtures and from earlier
        // runs.
        builder.UseSetting("DatabaseSettings:DatabaseName", "test" + Guid.NewGuid().ToString("N"));
    }

    public T Get<T>()
    {
        // Each call opens a new scope, so scoped services such as repositories can be used outside
        // a request.
        return Services.CreateScope().ServiceProvider.GetRequiredService<T>();
    }

    public async Task<(HttpClient Client, string Id, string Email)> SignIn(bool superUser = false, string mobileNumber = null)
    {
        var client = CreateClient();
        var email = Guid.NewGuid() + "@example.com";
        var id = (await client.Send("POST", "/users", new { name = "Test", email, mobileNumber, password = "secret" })).Id();
        // The flag is set in storage before the token is requested, because the token copies it at
        // sign-in.
        if (superUser)
        {
            var users = Get<IUserRepository>();
            var user = await users.GetById(id);
            user.IsSuperUser = true;
            await users.Update(user);
        }

        var token = await client.Send("POST", "/auth/user", new { username = email, password = "secret" });
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token.GetString());
        return (client, id, email);
    }

    /// <summary>
    /// Polls up to 50 times at 100 ms intervals, about five seconds, for the last line containing
    /// the text. A null result means nothing arrived.
    /// </summary>
    public static async Task<string> Outbox(string text)
    {
        for (var i = 0; i < 50; i++)
        {
            var line = File.ReadLines(Environment.GetEnvironmentVariable("BREVO_OUTBOX")).LastOrDefault(l => l.Contains(text));
            if (line != null)
            {
                return line;
            }

            await Task.Delay(100);
        }

        return null;
    }
}

public static class HttpClientExtensions
{
    public static async Task<JsonElement> Send(this HttpClient client, string method, string url, object body = null, HttpStatusCode status = HttpStatusCode.OK)
    {
        var response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url) { Content = body == null ? null : JsonContent.Create(body) });
        var text = await response.Content.ReadAsStringAsync();
        Assert.True(status == response.StatusCode, $"{method} {url}: {response.StatusCode} {text}");
        try
        {
            return JsonDocument.Parse(text).RootElement;
        }
        catch (JsonException)
        {
            // A body that is not JSON, such as a plain error message or an empty body, comes back
            // as a JSON string.
            return JsonSerializer.SerializeToElement(text);
        }
    }

    public static string Field(this JsonElement element, string name)
    {
        // JsonElement.ToString gives True or False for booleans and the raw text for numbers, so a
        // false boolean reads as False.
        return element.GetProperty(name).ToString();
    }

    public static string Fields(this JsonElement element, params string[] names)
    {
        return string.Join(" ", names.Select(name => element.Field(name)));
    }

    public static string Id(this JsonElement element)
    {
        return element.Field("id");
    }

    public static string[] Ids(this JsonElement list)
    {
        return list.EnumerateArray().Select(e => e.Id()).ToArray();
    }
}
