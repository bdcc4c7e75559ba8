/*
 * Stored model with no fields of its own beyond the inherited Id.
 */
namespace Valsadex.Domain.Models;

public class ExternalApplication : BaseModel
{
}
