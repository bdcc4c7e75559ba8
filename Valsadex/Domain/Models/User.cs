/*
 * Application user with contact details, a password and a super-user flag; users with that flag
 * receive the new-order emails.
 */
namespace Valsadex.Domain.Models;

public class User : BaseModel
{
    public string Name { get; set; }

    public string Email { get; set; }

    public string MobileNumber { get; set; }

    public string Password { get; set; }

    public bool IsSuperUser { get; set; }
}
