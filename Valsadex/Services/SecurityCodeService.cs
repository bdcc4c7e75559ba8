/*
 * Issues one-time SMS codes and signs users in with them. SendOTP stores a six-digit code with an
 * expiry, only for numbers that belong to a user, and then texts it. AuthenticateByMobileOTP
 * accepts a stored, unexpired code for that number, deletes it so that it works only once, and
 * returns the matching user.
 */
using System.Security.Cryptography;
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Valsadex.Services.Util.OTP;
using Valsadex.Services.Util.SMS;

namespace Valsadex.Services;

public class SecurityCodeService
{
    private readonly ISecurityCodeRespository securityCodeRepository;
    private readonly IUserRepository userRepository;
    private readonly SMSService smsService;
    private readonly SecurityCodeSettings settings;

    public SecurityCodeService(ISecurityCodeRespository securityCodeRepository, IUserRepository userRepository, SMSService smsService, SecurityCodeSettings settings)
    {
        this.securityCodeRepository = securityCodeRepository;
        this.userRepository = userRepository;
        this.smsService = smsService;
        this.settings = settings;
    }

    public async Task SendOTP(string mobileNumber)
    {
        // Unknown numbers return quietly, with nothing stored or sent.
        if (await userRepository.Count(u => u.MobileNumber == mobileNumber) == 0)
        {
            return;
        }

        // GetInt32(1000000) yields 0 to 999999, and D6 pads the result to six digits, so 42
        // becomes 000042.
        var code = new SecurityCode
        {
            MobileNumber = mobileNumber,
            Code = RandomNumberGenerator.GetInt32(1000000).ToString("D6"),
            Expires = DateTime.UtcNow.AddMinutes(settings.ExpiryMinutes)
        };
        await securityCodeRepository.Add(code);
        await smsService.SendSMS(mobileNumber, $"Your code is {code.Code}");
    }

    public async Task<User> AuthenticateByMobileOTP(string mobileNumber, string otp)
    {
        var now = DateTime.UtcNow;
        // Expires must be strictly later than now, so a code whose expiry equals this instant is
        // rejected.
        var code = (await securityCodeRepository.Find(c => c.MobileNumber == mobileNumber && c.Code == otp && c.Expires > now)).FirstOrDefault();
        if (code == null)
        {
            return null;
        }

        await securityCodeRepository.DeleteById(code.Id);
        return (await userRepository.Find(u => u.MobileNumber == mobileNumber)).FirstOrDefault();
    }
}
