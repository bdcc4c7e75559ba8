/*
 * Contract for sending one text message from a sender name to a recipient.
 */
namespace Valsadex.External.API;

public interface ISMSSender
{
    Task SendSMS(string sender, string recipient, string content);
}
