/*
 * Sends SMS through ISMSSender and fills in the configured sender when none is passed. Only null
 * falls back, so an empty sender string goes through unchanged.
 */
using Valsadex.External.API;

namespace Valsadex.Services.Util.SMS;

public class SMSService
{
    private readonly ISMSSender smsSender;
    private readonly SMSConfig config;

    public SMSService(ISMSSender smsSender, SMSConfig config)
    {
        this.smsSender = smsSender;
        this.config = config;
    }

    public async Task SendSMS(string recipient, string message, string sender = null)
    {
        await smsSender.SendSMS(sender ?? config.Sender, recipient, message);
    }
}
