/*
 * Handles user registration, lookup and updates under /Users by delegating to UserService. The
 * injected LoggedInUser identifies the caller for the me endpoints and for the ownership check on
 * updates. IRESTModelMapper merges a user with their overall company rights into one response
 * model. The class has no Authorize attribute, so RegisterUser, which carries none of its own, is
 * the only action without an authorization attribute.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TaltaVel.Middleware;
using TaltaVel.Models;
using TaltaVel.Models.RequestModels;
using TaltaVel.Models.ResponseModels;
using TaltaVel.Util.ModelMapping;
using Valsadex.Domain.Models;
using Valsadex.Services;

namespace TaltaVel.Controllers;

[Route("[controller]")]
[ApiController]
public class UsersController : ControllerBase
{
    private readonly UserService userService;
    private readonly LoggedInUser loggedInUser;
    private readonly IRESTModelMapper restModelMapper;

    public UsersController(UserService service, LoggedInUser loggedInUser, IRESTModelMapper modelMapper)
    {
        this.userService = service;
        this.loggedInUser = loggedInUser;
        restModelMapper = modelMapper;
    }

    [HttpPost]
    public async Task<IActionResult> RegisterUser(User user)
    {
        user = await userService.RegisterUser(user);
        return Ok(user);
    }

    [HttpGet]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllUsers()
    {
        var result = await userService.GetAllUsers();
        return Ok(result);
    }

    /// <summary>
    /// Makes two service calls for the same id, one for the user record and one for their overall
    /// rights, and lets the mapper combine them. The literal me segment outranks {userId}, so
    /// /Users/me never reaches GetUserById.
    /// </summary>
    [HttpGet("me")]
    [Authorize]
    public async Task<IActionResult> GetLoggedInUser()
    {
        var user = await userService.GetUserById(loggedInUser.UserId);
        var companyUser = await userService.GetOverallUserRights(loggedInUser.UserId);
        return Ok(restModelMapper.GetUserResponseModel(user, companyUser));
    }

    /// <summary>
    /// Returns the user record as the service gives it, without the rights the mapper would merge
    /// in.
    /// </summary>
    [HttpGet("me/regular")]
    [Authorize]
    public async Task<IActionResult> GetLoggedInUserRegular()
    {
        return Ok(await userService.GetUserById(loggedInUser.UserId));
    }

    [HttpGet("{userId}")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetUserById(string userId)
    {
        return Ok(await userService.GetUserById(userId));
    }

    [HttpPatch("{userId}/isSuperUser")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> UpdateUserUserPrivileges(string userId, SingleBooleanRequestModel requestModel)
    {
        var result = await userService.UpdateSuperUserPrivilage(userId, requestModel.Value);

        return Ok(new SingleValueResponseModel<bool>(result));
    }

    [HttpPut]
    [Authorize]
    public async Task<IActionResult> UpdateUser(User user)
    {
        // A caller may update only the record whose Id matches their own unless they are a super
        // user. For example, user a sending Id b without super user rights gets a Forbid result
        // and the service is never called.
        if (user.Id != loggedInUser.UserId && !loggedInUser.IsSuperUser)
        {
            return Forbid();
        }

        var result = await userService.UpdateUser(user);

        return Ok(result);
    }

    [HttpGet("{userId}/companies")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAssignedCompanies(string userId)
    {
        var result = await userService.GetCompanyUsersByUserId(userId);

        return Ok(result);
    }
}
