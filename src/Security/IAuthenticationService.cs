/*
 * Signs a user in by password or SMS code and returns a token string.
 */
namespace TaltaVel.Security;

public interface IAuthenticationService
{
    Task<string> AuthenticateUser(string username, string password);

    Task<string> AuthenticateByMobileOTP(string mobileNumber, string otp);
}
