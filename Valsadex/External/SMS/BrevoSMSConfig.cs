/*
 * Base URL and API key that BrevoSMSSender uses for each SMS request.
 */
namespace Valsadex.External.SMS;

public class BrevoSMSConfig
{
    public string BaseUrl { get; set; }

    public string ApiKey { get; set; }
}
