/*
 * Link document that assigns a postal number string to a company by its id.
 */
namespace Valsadex.Domain.Models;

public class CompanyPostNumber : BaseModel
{
    public string CompanyId { get; set; }

    public string PostNumber { get; set; }
}
