using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using TaltaVel.Security;
using System.Threading.Tasks;
using Valsadex.Services;
using TaltaVel.Exceptions;
using static TaltaVel.Security.JWTAuthenticationService;

namespace TaltaVel.Controllers
{
    /// <summary>
    /// Authentication controller
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private IAuthenticationService authService;
        private SecurityCodeService securityCodeService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="service"></param>
        /// <param name="codeService"></param>
        public AuthController(IAuthenticationService service, SecurityCodeService codeService)
        {
            authService = service;
            securityCodeService = codeService;
        }

        /// <summary>
        /// Controller for authentication new user
        /// </summary>
        /// <param name="model">User identification</param>
        /// <returns></returns>
        [HttpPost("user")]
        public async Task<IActionResult> Authenticate([FromBody] UserTokenRequestModel model)
        {
            // Any failed sign-in returns a bare 401 with no reason, so wrong username and wrong
            // password look the same.
            var token = await authService.AuthenticateUser(model.Username, model.Password);
            
            if (token == null)
            {
                return new UnauthorizedResult();
            }

            return Ok(token);
        }

        /// <summary>
        /// Only used when doing local development of the api
        /// </summary>
        /// <returns></returns>
        [HttpPost("devuser")]
        public async Task<IActionResult> AuthenticateDevuser()
        {
            // Outside Development this endpoint answers 404, so it appears not to exist rather
            // than refusing.
            var environment = HttpContext.RequestServices.GetService<IWebHostEnvironment>();
            if (environment == null || !environment.IsDevelopment())
            {
                return NotFound();
            }

            // Fixed development credentials. This only works if a matching user exists in the
            // development store.
            var token = await authService.AuthenticateUser("dev.user@devmail.example", "DEV_PASSWORD_PLACEHOLDER");
            if (token == null)
            {
                return new UnauthorizedResult();
            }

            return Ok(token);
        }

        /// <summary>
        /// For driver is authentication handled by mobile number only.
        /// </summary>
        /// <param name="otp"></param>
        /// <returns></returns>
        [HttpPost("bymobile")]
        public async Task<IActionResult> AuthenticateMyMobileNumber(MobileNumberTokenRequestModel otp)
        {
            // Drivers sign in with mobile number plus one-time code. A null token means the pair
            // was rejected and yields 401.
            var token = await authService.AuthenticateByMobileOTP(otp.MobileNumber, otp.OTP);
            if (token == null)
            {
                return new UnauthorizedResult();
            }

            return Ok(token);
        }

        /// <summary>
        /// Will call service to generate and send another otp for user authentcication with driver app.
        /// </summary>
        /// <param name="otp"></param>
        /// <returns></returns>
        [HttpPost("otp/mobile")]
        public async Task<IActionResult> RequestMobileOTP(MobileNumberTokenRequestModel otp)
        {
            // Always answers 200 once SendOTP completes. The response does not reveal whether the
            // number is known.
            await securityCodeService.SendOTP(otp.MobileNumber);
            return Ok();
        }
    }
}
