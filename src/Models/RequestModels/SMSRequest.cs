/*
 * Request body carrying the text of an SMS message.
 */
namespace TaltaVel.Models.RequestModels;

public class SMSRequest
{
    public string Message { get; set; }
}
