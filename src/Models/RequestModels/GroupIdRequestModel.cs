/*
 * Request body that carries a single pickup group id.
 */
namespace TaltaVel.Models.RequestModels;

public class GroupIdRequestModel
{
    public string GroupId { get; set; }
}
