/*
 * Signs users in by password or SMS code and issues a signed JWT for the user found. Both paths
 * share CreateToken, so a failed lookup gives a null token instead of an exception. Program reads
 * the token's claims back into LoggedInUser, so the super-user flag is fixed at sign-in and a
 * later change needs a new token.
 */
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using TaltaVel.Configuration;
using Valsadex.Domain.Models;
using Valsadex.Services;

namespace TaltaVel.Security;

public class JWTAuthenticationService : IAuthenticationService
{
    private readonly UserService userService;
    private readonly SecurityCodeService securityCodeService;
    private readonly AuthSettings authSettings;

    public JWTAuthenticationService(UserService userService, SecurityCodeService securityCodeService, AuthSettings authSettings)
    {
        this.userService = userService;
        this.securityCodeService = securityCodeService;
        this.authSettings = authSettings;
    }

    public async Task<string> AuthenticateUser(string username, string password)
    {
        return CreateToken(await userService.AuthenticateUser(username, password));
    }

    public async Task<string> AuthenticateByMobileOTP(string mobileNumber, string otp)
    {
        return CreateToken(await securityCodeService.AuthenticateByMobileOTP(mobileNumber, otp));
    }

    private string CreateToken(User user)
    {
        if (user == null)
        {
            return null;
        }

        // A null name or email becomes an empty string because a Claim cannot hold a null value.
        // The key and HMAC-SHA256 used here must match what Program validates against.
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Subject = new ClaimsIdentity(new[]
            {
                new Claim(ClaimTypes.NameIdentifier, user.Id),
                new Claim(ClaimTypes.Name, user.Name ?? string.Empty),
                new Claim(ClaimTypes.Email, user.Email ?? string.Empty),
                new Claim(nameof(User.IsSuperUser), user.IsSuperUser.ToString())
            }),
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(authSettings.JWTAuthKey), SecurityAlgorithms.HmacSha256)
        });
    }

    public class UserTokenRequestModel
    {
        public string Username { get; set; }

        public string Password { get; set; }
    }

    public class MobileNumberTokenRequestModel
    {
        public string MobileNumber { get; set; }

        public string OTP { get; set; }
    }
}
