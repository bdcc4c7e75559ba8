/*
 * Authorization filter for super-user actions. A request without a user id claim gets 401, and a
 * signed-in user whose token lacks the super-user flag gets 403. Setting Result stops the action
 * from running.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using TaltaVel.Models;

namespace TaltaVel.Middleware;

public class AuthorizeSuperUserAttribute : Attribute, IAuthorizationFilter
{
    public void OnAuthorization(AuthorizationFilterContext context)
    {
        var user = context.HttpContext.RequestServices.GetRequiredService<LoggedInUser>();
        if (user.UserId == null)
        {
            context.Result = new UnauthorizedResult();
        }
        else if (!user.IsSuperUser)
        {
            context.Result = new ForbidResult();
        }
    }
}
