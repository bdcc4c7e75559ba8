/*
 * Sender address and display name that EmailService puts on every outgoing email.
 */
namespace Valsadex.Services.Email;

public class EmailConfiguration
{
    public string SenderEmail { get; set; }

    public string SenderName { get; set; }
}
