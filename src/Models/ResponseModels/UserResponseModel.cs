/*
 * User data for API responses, mapped from User, with company rights flags set separately.
 */
namespace TaltaVel.Models.ResponseModels;

public class UserResponseModel
{
    public string Id { get; set; }

    public string Name { get; set; }

    public string Email { get; set; }

    public string MobileNumber { get; set; }

    public bool IsSuperUser { get; set; }

    public bool IsAdmin { get; set; }

    public bool IsPickupUser { get; set; }
}
