/*
 * Code issued to a mobile number, together with its expiry time.
 */
namespace Valsadex.Domain.Models;

public class SecurityCode : BaseModel
{
    public string MobileNumber { get; set; }

    public string Code { get; set; }

    public DateTime Expires { get; set; }
}
