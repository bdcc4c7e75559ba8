/*
 * Extension methods on IServiceCollection that register the application's dependencies in groups:
 * the MongoDB context and repositories, the domain services, the email and SMS senders, settings
 * objects bound from configuration, AutoMapper profiles, and the API-level mapper and telemetry
 * initializer. Startup code calls each group separately. The container builds instances only when
 * they are first resolved, so calling these methods in a different order changes nothing unless
 * two calls register the same service type; in that case the last registration wins for single
 * resolution. Most registrations are scoped, so each request scope gets its own instance, which
 * every class resolved in that scope shares.
 */
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Valsadex.Data.API;
using Valsadex.Data.Mongo;
using Valsadex.Data.Mongo.Configuration;
using Valsadex.External.API;
using Valsadex.External.Emails;
using Valsadex.External.SMS;
using Valsadex.Services;
using Valsadex.Services.Email;
using Valsadex.Services.Interfaces;
using Valsadex.Services.Util;
using Valsadex.Services.Util.Encryption;
using Valsadex.Services.Util.ObjectMapping;
using Valsadex.Services.Util.OTP;
using Valsadex.Services.Util.SMS;
using TaltaVel.Configuration;
using TaltaVel.Logging;
using TaltaVel.Security;
using TaltaVel.Util;
using TaltaVel.Util.ModelMapping;
using System.Reflection;

namespace TaltaVel.Extensions
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the MongoDB context and every repository as scoped, so any repository that
        /// takes IMongoDBContext in the same request receives the same context instance.
        /// </summary>
        public static void RegisterMongoDb(this IServiceCollection services)
        {
            services.AddScoped<IMongoDBContext, MongoDBContext>();
            services.AddScoped<IRepositoryFactory, RepositoryFactory>();
            services.AddScoped<IUserRepository, UserRepository>();
            services.AddScoped<IExternalApplicationRepository, ExternalApplicationRepository>();
            services.AddScoped<ICarRepository, CarRepository>();
            services.AddScoped<ICompanyRepository, CompanyRepository>();
            services.AddScoped<IOrdersRepository, OrdersRepository>();
            services.AddScoped<ICompanyUserRespoitory, CompanyUserRespoitory>();
            services.AddScoped<ISecurityCodeRespository, SecurityCodeRespository>();
            services.AddScoped<IOrderImageRepository, OrderImageRepository>();
            services.AddScoped<IPickupGroupRepository, PickupGroupRepository>();
            services.AddScoped<IPostNumberRepository, PostNumberRepository>();
            services.AddScoped<ICompanyPostNumberRepository, CompanyPostNumberRepository>();
            services.AddScoped<IPickupImageRepository, PickupImageRepository>();
            services.AddScoped<ICompanyPickupGroupRepository, CompanyPickupGroupRepository>();
            services.AddScoped<IPickupRouteRepository, PickupRouteRepository>();
            services.AddScoped<IOrderIssueMessageRepository, OrderIssueMessageRepository>();
            services.AddScoped<IOrderLogRepository, OrderLogRepository>();
            services.AddScoped<ICompanySmsSettingRepository, CompanySmsSettingRepository>();
        }

        public static void RegisterAllServices(this IServiceCollection services)
        {
            // Authentication is reached only through IAuthenticationService, but most of the
            // services below are registered by their concrete class, so a consumer must ask for
            // the class itself, as AuthController does with SecurityCodeService.
            services.AddScoped<IAuthenticationService, JWTAuthenticationService>();
            services.AddScoped<UserService>();
            services.AddScoped<CarService>();
            services.AddScoped<CompanyService>();
            services.AddScoped<SecurityCodeService>();
            services.AddScoped<OrderService>();
            services.AddScoped<PickupGroupService>();
            services.AddScoped<BackofficeService>();
            services.AddScoped<PickupRouteService>();
            services.AddScoped<EmailService>();
            services.AddScoped<SMSService>();
            services.AddScoped<IEncryptor, Encryptor>();
            services.AddScoped<IServiceModelMapper, ServiceModelAutoMapper>();
        }

        public static void RegisterExternalClients(this IServiceCollection services)
        {
            // Consumers depend on IEmailSender and ISMSSender, so pointing these two lines at
            // other implementations changes which sender they receive.
            services.AddScoped<IEmailSender, BrevoEmailSender>();
            services.AddScoped<ISMSSender, BrevoSMSSender>();
        }

        /// <summary>
        /// Each line binds a configuration section to its settings class and also registers the
        /// bound object as a singleton, so a class can take, for example, EncryptionSettings
        /// directly instead of IOptions&lt;EncryptionSettings&gt;. The singleton reads .Value once,
        /// on first resolution. A missing section does not raise an error: the object is created
        /// with default property values, so its strings are null.
        /// </summary>
        public static void RegisterConfigurations(this IServiceCollection services, ConfigurationManager configuration)
        {
            services.Configure<EncryptionSettings>(configuration.GetSection("Encryption")).AddSingleton(sp => sp.GetRequiredService<IOptions<EncryptionSettings>>().Value);
            services.Configure<DatabaseSettings>(configuration.GetSection("DatabaseSettings")).AddSingleton(sp => sp.GetRequiredService<IOptions<DatabaseSettings>>().Value);
            services.Configure<AuthSettings>(configuration.GetSection("Auhentication")).AddSingleton(sp => sp.GetRequiredService<IOptions<AuthSettings>>().Value);
            services.Configure<BrevoEmailConfig>(configuration.GetSection("Brevo:Email")).AddSingleton(sp => sp.GetRequiredService<IOptions<BrevoEmailConfig>>().Value);
            services.Configure<EmailConfiguration>(configuration.GetSection("Email")).AddSingleton(sp => sp.GetRequiredService<IOptions<EmailConfiguration>>().Value);
            services.Configure<BrevoSMSConfig>(configuration.GetSection("Brevo:SMS")).AddSingleton(sp => sp.GetRequiredService<IOptions<BrevoSMSConfig>>().Value);
            services.Configure<SecurityCodeSettings>(configuration.GetSection("SecurityCode")).AddSingleton(sp => sp.GetRequiredService<IOptions<SecurityCodeSettings>>().Value);
            services.Configure<SMSConfig>(configuration.GetSection("SMS")).AddSingleton(sp => sp.GetRequiredService<IOptions<SMSConfig>>().Value);
            // A colon addresses a nested key, so this binds the CustomerMessageDescriptions child
            // of the same "SMS" section that SMSConfig binds on the line above.
            services.Configure<CustomerMessageDesriptionConfig>(configuration.GetSection("SMS:CustomerMessageDescriptions")).AddSingleton(sp => sp.GetRequiredService<IOptions<CustomerMessageDesriptionConfig>>().Value);
            // LoggingSettings is a singleton because ValsadexTelemetryInitializer, also a
            // singleton, depends on it. A scoped registration would fail to resolve from it.
            services.Configure<LoggingSettings>(configuration.GetSection("AppLogging")).AddSingleton(sp => sp.GetRequiredService<IOptions<LoggingSettings>>().Value);
            
        }

        public static void AddAutomapperDependancies(this IServiceCollection services)
        {
            // AutoMapper scans two assemblies for profiles: the one that defines AutoMapperCreator
            // and the assembly containing this code. A profile defined in any other assembly is
            // not picked up.
            Assembly mapperAssembly = Assembly.GetAssembly(typeof(AutoMapperCreator));
            Assembly appAssembly = Assembly.GetExecutingAssembly();
            services.AddAutoMapper(mapperAssembly, appAssembly);
        }

        public static void RegisterAPIDependancies(this IServiceCollection services)
        {
            services.AddScoped<IRESTModelMapper, RESTModelAutoMapper>();
            // Application Insights runs every ITelemetryInitializer registered in the container on
            // each telemetry item. This one is a singleton and needs the LoggingSettings singleton
            // from RegisterConfigurations, so both methods must be called before the provider is
            // built.
            services.AddSingleton<ITelemetryInitializer, ValsadexTelemetryInitializer>();
        }
    }
}
