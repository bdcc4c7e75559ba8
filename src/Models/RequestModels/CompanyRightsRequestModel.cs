/*
 * Request body that grants or revokes a company right for one user.
 */
namespace TaltaVel.Models.RequestModels;

public class CompanyRightsRequestModel
{
    public string UserId { get; set; }

    public bool HasRights { get; set; }
}
