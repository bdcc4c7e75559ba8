/*
 * Sends a transactional SMS by posting the sender, recipient and text as JSON to the provider's
 * SMS endpoint with an api-key header. A non-success response throws HttpRequestException.
 */
using System.Net.Http.Json;
using Valsadex.External.API;

namespace Valsadex.External.SMS;

public class BrevoSMSSender : ISMSSender
{
    /// <summary>
    /// A single client is shared by all senders.
    /// </summary>
    private static readonly HttpClient httpClient = new HttpClient();
    private readonly BrevoSMSConfig config;

    public BrevoSMSSender(BrevoSMSConfig config)
    {
        this.config = config;
    }

    public async Task SendSMS(string sender, string recipient, string content)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, config.BaseUrl + "/v3/transactionalSMS/sms");
        request.Headers.Add("api-key", config.ApiKey);
        request.Content = JsonContent.Create(new { sender, recipient, content, type = "transactional" });
        (await httpClient.SendAsync(request)).EnsureSuccessStatusCode();
    }
}
