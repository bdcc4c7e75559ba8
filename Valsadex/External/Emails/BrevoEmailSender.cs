/*
 * Sends each email as one JSON POST to the provider's SMTP email endpoint, authenticated with an
 * api-key header. A non-success status throws HttpRequestException.
 */
using System.Net.Http.Json;
using Valsadex.External.API;

namespace Valsadex.External.Emails;

public class BrevoEmailSender : IEmailSender
{
    /// <summary>
    /// This client is shared by all instances, so connections are reused rather than opened for
    /// each send.
    /// </summary>
    private static readonly HttpClient httpClient = new HttpClient();
    private readonly BrevoEmailConfig config;

    public BrevoEmailSender(BrevoEmailConfig config)
    {
        this.config = config;
    }

    public async Task SendEmail(string senderEmail, string senderName, string toEmail, string subject, string htmlContent)
    {
        using var request = new HttpRequestMessage(HttpMethod.Post, config.BaseUrl + "/v3/smtp/email");
        request.Headers.Add("api-key", config.ApiKey);
        request.Content = JsonContent.Create(new { sender = new { name = senderName, email = senderEmail }, to = new[] { new { email = toEmail } }, subject, htmlContent });
        (await httpClient.SendAsync(request)).EnsureSuccessStatusCode();
    }
}
