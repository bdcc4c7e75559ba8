/*
 * Declares an SMS configuration type that holds no settings.
 */
namespace Valsadex.Services.Util.SMS;

public class CustomerMessageDesriptionConfig
{
}
