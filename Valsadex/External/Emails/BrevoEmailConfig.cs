/*
 * Base URL and API key that BrevoEmailSender uses for every email request.
 */
namespace Valsadex.External.Emails;

public class BrevoEmailConfig
{
    public string BaseUrl { get; set; }

    public string ApiKey { get; set; }
}
