/*
 * Link document that joins one company to one pickup group by their ids.
 */
namespace Valsadex.Domain.Models;

public class CompanyPickupGroup : BaseModel
{
    public string CompanyId { get; set; }

    public string PickupGroupId { get; set; }
}
