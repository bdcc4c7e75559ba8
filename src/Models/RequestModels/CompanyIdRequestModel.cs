/*
 * Request body that carries a single company id.
 */
namespace TaltaVel.Models.RequestModels;

public class CompanyIdRequestModel
{
    public string CompanyId { get; set; }
}
