/*
 * Membership of a user in a company, with separate admin and pickup-user flags.
 */
namespace Valsadex.Domain.Models;

public class CompanyUser : BaseModel
{
    public string CompanyId { get; set; }

    public string UserId { get; set; }

    public bool IsAdmin { get; set; }

    public bool IsPickupUser { get; set; }
}
