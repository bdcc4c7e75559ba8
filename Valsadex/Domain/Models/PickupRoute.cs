/*
 * Named route that belongs to a company and is planned for a given date.
 */
namespace Valsadex.Domain.Models;

public class PickupRoute : BaseModel
{
    public string CompanyId { get; set; }

    public string Name { get; set; }

    public DateTime Date { get; set; }
}
