/*
 * Sets how many minutes a one-time SMS code stays valid.
 */
namespace Valsadex.Services.Util.OTP;

public class SecurityCodeSettings
{
    public int ExpiryMinutes { get; set; }
}
