/*
 * Holds the default sender name that SMSService uses when a caller gives none.
 */
namespace Valsadex.Services.Util.SMS;

public class SMSConfig
{
    public string Sender { get; set; }
}
