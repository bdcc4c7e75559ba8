/*
 * One row of the postal number register, loaded by BackofficeService from a tab-separated file
 * with five text columns.
 */
namespace Valsadex.Domain.Models;

public class PostNumber : BaseModel
{
    public string Number { get; set; }

    public string Poststed { get; set; }

    public string Kommunenummer { get; set; }

    public string Kommunenavn { get; set; }

    public string Kategori { get; set; }
}
