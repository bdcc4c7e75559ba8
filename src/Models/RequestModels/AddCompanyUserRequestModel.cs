/*
 * Request body naming the user to add to a company.
 */
namespace TaltaVel.Models.RequestModels;

public class AddCompanyUserRequestModel
{
    public string UserId { get; set; }
}
