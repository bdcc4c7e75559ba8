/*
 * Postal number and pickup group id, used together to find matching companies.
 */
namespace Valsadex.Services.Models;

public class CompanyMatchCriteria
{
    public string PostNumber { get; set; }

    public string PickupGroupId { get; set; }
}
