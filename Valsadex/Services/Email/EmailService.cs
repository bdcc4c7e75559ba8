/*
 * Sends email through the injected IEmailSender, adding the configured sender address and name, so
 * callers supply only the recipient, subject and HTML body.
 */
using Valsadex.External.API;

namespace Valsadex.Services.Email;

public class EmailService
{
    private readonly IEmailSender emailSender;
    private readonly EmailConfiguration config;

    public EmailService(IEmailSender emailSender, EmailConfiguration config)
    {
        this.emailSender = emailSender;
        this.config = config;
    }

    public async Task SendEmail(string toEmail, string subject, string htmlContent)
    {
        await emailSender.SendEmail(config.SenderEmail, config.SenderName, toEmail, subject, htmlContent);
    }
}
