/*
 * Stored company record holding a name and an email address.
 */
namespace Valsadex.Domain.Models;

public class Company : BaseModel
{
    public string Name { get; set; }

    public string Email { get; set; }
}
