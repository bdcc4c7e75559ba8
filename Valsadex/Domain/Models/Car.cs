/*
 * Stored car document with a name and a colour.
 */
namespace Valsadex.Domain.Models;

public class Car : BaseModel
{
    public string Name { get; set; }

    public string Color { get; set; }
}
