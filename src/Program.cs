/*
 * Configures and runs the web API. It registers the services, a per-request LoggedInUser built
 * from token claims, a logger chosen by configuration and JWT bearer authentication. Requests then
 * pass through exception handling, authentication and authorization before reaching the
 * controllers.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using TaltaVel.Configuration;
using TaltaVel.Exceptions;
using TaltaVel.Extensions;
using TaltaVel.Logging;
using TaltaVel.Models;
using Valsadex.Common.Logging;

var builder = WebApplication.CreateBuilder(args);

builder.Services.RegisterConfigurations(builder.Configuration);
builder.Services.RegisterMongoDb();
builder.Services.RegisterAllServices();
builder.Services.RegisterExternalClients();
builder.Services.AddAutomapperDependancies();
builder.Services.RegisterAPIDependancies();
builder.Services.AddApplicationInsightsTelemetry();
builder.Services.AddHttpContextAccessor();
// Without a signed-in principal, every field stays null or false. IsSuperUser is true only for the
// exact text True, which is what bool.ToString writes into the token.
builder.Services.AddScoped(serviceProvider =>
{
    var principal = serviceProvider.GetRequiredService<IHttpContextAccessor>().HttpContext?.User;
    return new LoggedInUser
    {
        UserId = principal?.FindFirstValue(ClaimTypes.NameIdentifier),
        Name = principal?.FindFirstValue(ClaimTypes.Name),
        Email = principal?.FindFirstValue(ClaimTypes.Email),
        IsSuperUser = principal?.FindFirstValue(nameof(LoggedInUser.IsSuperUser)) == bool.TrueString
    };
});
// A non-empty Application Insights connection string selects AppInsightsLogger; otherwise
// ValsadexLogger is used.
var appInsightsLogging = !string.IsNullOrEmpty(builder.Configuration["ApplicationInsights:ConnectionString"]);
builder.Services.AddScoped(typeof(IPelmeVoLogger<>), appInsightsLogging ? typeof(AppInsightsLogger<>) : typeof(ValsadexLogger<>));
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    // Tokens must be signed with this key. Issuer and audience go unchecked, and CreateToken sets
    // neither.
    options.TokenValidationParameters = new TokenValidationParameters
    {
        IssuerSigningKey = new SymmetricSecurityKey(builder.Configuration.GetSection("Auhentication").Get<AuthSettings>().JWTAuthKey),
        ValidateIssuer = false,
        ValidateAudience = false
    };
});
builder.Services.AddControllers();

var app = builder.Build();

// Registered first so that it also catches exceptions thrown by authentication, authorization and
// the controllers.
app.UseMiddleware<ExceptionMiddleware>();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();

app.Run();
