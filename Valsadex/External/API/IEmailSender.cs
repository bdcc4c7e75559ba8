/*
 * Contract for sending one HTML email from a given sender to one recipient.
 */
namespace Valsadex.External.API;

public interface IEmailSender
{
    Task SendEmail(string senderEmail, string senderName, string toEmail, string subject, string htmlContent);
}
