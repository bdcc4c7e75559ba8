/*
 * Caller identity that Program fills in from the token's claims for each request.
 */
namespace TaltaVel.Models;

public class LoggedInUser
{
    public string UserId { get; set; }

    public string Name { get; set; }

    public string Email { get; set; }

    public bool IsSuperUser { get; set; }
}
