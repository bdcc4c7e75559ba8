/*
 * Exposes company administration over HTTP: companies, their member users, admin and pickup
 * rights, post numbers, pickup groups and SMS settings. Each action hands its route and body
 * values to the injected CompanyService and returns the outcome in a 200 response. Every action
 * needs an authenticated caller through the class-level Authorize. Those also marked
 * AuthorizeSuperUser, which include creating and editing companies and changing membership,
 * rights, post numbers, groups and SMS settings, add that attribute's check. The injected
 * LoggedInUser supplies the caller's id, which only the rights lookup reads.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TaltaVel.Middleware;
using TaltaVel.Models;
using TaltaVel.Models.RequestModels;
using Valsadex.Domain.Models;
using Valsadex.Domain.Models.DTO;
using Valsadex.Services;
using Valsadex.Services.Models;

namespace TaltaVel.Controllers;

[Route("[controller]")]
[ApiController]
[Authorize]
public class CompaniesController : ControllerBase
{
    private CompanyService companyService;
    /// <summary>
    /// Identity of the current caller, read only by the rights lookup below.
    /// </summary>
    private LoggedInUser loggedInUser;

    public CompaniesController(CompanyService service, LoggedInUser loggedInUser)
    {
        companyService = service;
        this.loggedInUser = loggedInUser;
    }
    [HttpGet]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllCompanies()
    {
        var companies = await companyService.GetAllCompanies();
        return Ok(companies);
    }

    [HttpPost("byOrderMatch")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllCompaniesByMatchCriteria(CompanyMatchCriteria matchCriteria)
    {
        var companies = await companyService.GetAllByMatchCriteria(matchCriteria);
        return Ok(companies);
    }

    /// <summary>
    /// The user id comes from the route. This lookup and the pickup one below carry only the
    /// class-level Authorize, not AuthorizeSuperUser.
    /// </summary>
    [HttpGet("byAdmin/{userId}")]
    public async Task<IActionResult> GetAllCompaniesByAdminId(string userId)
    {
        var companyList=  await companyService.GetCompanyUsersByAdminUser(userId);
        return Ok(companyList);
    }

    [HttpGet("byPickup/{userId}")]
    public async Task<IActionResult> GetAllCompaniesByPickupUserId(string userId)
    {
        var companyList = await companyService.GetCompanyUsersByPickupUser(userId);
        return Ok(companyList);
    }

    [HttpPost] 
    [AuthorizeSuperUser]
    public async Task<IActionResult> CreateNewCompany(Company company)
    {
        // The response carries the company the service returns, not the posted object, so any
        // values the service fills in reach the client.
        company = await companyService.AddNewCompany(company);
        return Ok(company);
    }

    [HttpPut]
    [AuthorizeSuperUser]
    public async Task<IActionResult> UpdateCompany(Company company)
    {
        // Unlike create, this action does not use the service result and echoes the posted company
        // back as sent.
        await companyService.UpdateCompany(company);
        return Ok(company);
    }

    /// <summary>
    /// In ASP.NET Core routing, literal segments such as byAdmin outrank this {companyId} template,
    /// so those paths never reach this action.
    /// </summary>
    [Route("{companyId}")]
    [HttpGet]
    public async Task<IActionResult> GetCompanyById(string companyId)
    {
        var company = await companyService.GetById(companyId);
        return Ok(company);
    }

    [Route("{companyId}/users")]
    [HttpPost]
    [AuthorizeSuperUser]
    public async Task<IActionResult> AddNewUserToCompany(string companyId, AddCompanyUserRequestModel companyUser)
    {
        // Only UserId is taken from the body; the company id always comes from the route segment.
        var cUser = await companyService.AddUserToCompany(new CompanyUser()
        {
            UserId = companyUser.UserId,
            CompanyId = companyId
        });
        return Ok(cUser);
    }

    [Route("{companyId}/users")]
    [HttpGet]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetCompanyUsers(string companyId)
    {
        var cUsers = await companyService.GetCompanyUsers(companyId);
        return Ok(cUsers);
    }

    [Route("{companyId}/users/notInCompany")]
    [HttpGet]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetUsersNotInCompany(string companyId)
    {
        var users = await companyService.GetUsersNotInCompany(companyId);
        return Ok(users);
    }


    [Route("{companyId}/rights")]
    [HttpGet]
    public async Task<IActionResult> GetCompanyUserRights(string companyId)
    {
        // Rights are looked up for the caller's own user id from LoggedInUser, so this route
        // cannot be pointed at another user's rights.
        var company = await companyService.GetCompanyUserRights(companyId, loggedInUser.UserId);
        return Ok(company);
    }

    [HttpPost]
    [Route("{companyId}/companypostnumber")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> AddCompanyPostNumbers(string companyId, List<CompanyPostNumber> companypostnumbers)
    {
        var company = await companyService.AddCompanyPostNumber(companyId, companypostnumbers);
        return Ok(company);
    }

    [Route("{companyId}/companypostnumber")]
    [HttpGet]
    public async Task<IActionResult> getPostNumberByCompanyId(string companyId)
    {
        var companyPostNumbers = await companyService.GetCompanyPostNumbersByCompanyId(companyId);
        return Ok(companyPostNumbers);
    }

    [Route("{companyId}/companypostnumber/count")]
    [HttpGet]
    public async Task<IActionResult> getPostNumberCountByCompanyId(string companyId)
    {
        // Returns the bare count, whereas the pickup group count below is wrapped in a value
        // object.
        var count = await companyService.GetCompanyPostNumbersCountByCompanyId(companyId);
        return Ok(count);
    }


    [Route("{companyId}/companypostnumber/{companypostnumberid}")]
    [HttpDelete]
    [AuthorizeSuperUser]
    public async Task<IActionResult> deleteCompanyPostNuberById(string companypostnumberid)
    {
        // The deletion is keyed by the post-number id alone; the companyId segment in the route is
        // matched but not passed to the service.
        var companyPostNumberDeleted = await companyService.DeleteCompanyPostNumberByID(companypostnumberid);
        return Ok(companyPostNumberDeleted);
    }

    [HttpPost]
    [Route("{companyId}/adminRights")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> UpdateUserCompanyAdminRights(string companyId, CompanyRightsRequestModel requestModel)
    {
        // The same endpoint serves both values of HasRights. The service result is wrapped as {
        // value } so the body is a JSON object rather than a bare scalar.
        var result = await companyService.ChangeAdminRights(companyId, requestModel.UserId, requestModel.HasRights);
        return Ok(new{value = result});
    }

    [HttpPost]
    [Route("{companyId}/pickupUserRights")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> UpdateUserCompanyPickupRights(string companyId, CompanyRightsRequestModel requestModel)
    {
        // Same shape as the admin-rights action, but it targets pickup-user rights.
        var result = await companyService.ChangePickupUserRights(companyId, requestModel.UserId, requestModel.HasRights);
        return Ok(new{value = result});
    }
    
    [HttpGet]
    [Route("{companyId}/pickupGroups")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetCompanyPickupGroups(string companyId)
    {
        var groups = await companyService.GetCompanyPickupGroups(companyId);
        return Ok(groups);
    }

    [HttpGet]
    [Route("{companyId}/pickupGroups/count")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetCompanyPickupGroupsCount(string companyId)
    {
        var count = await companyService.GetGroupCount(companyId);
        // Wrapped like the rights results: for example, a count of 3 is sent as {"value":3}.
        return Ok(new{value = count});
    }

    [HttpPost]
    [Route("{companyId}/pickupGroups")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> AddPickupGroupToCompany(string companyId, GroupIdRequestModel requestModel)
    {
        var result = await companyService.AddGroupToCompany(companyId, requestModel.GroupId);
        return Ok(result);
    }

    [HttpDelete]
    [Route("{companyId}/pickupGroups/{groupId}")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> RemovePickupGroupFromCompany(string companyId, string groupId)
    {
        // The client gets an empty 200 once removal completes; no result is read from the service.
        await companyService.RemovePickupGroupFromCompany(companyId, groupId);
        return Ok();
    }

    [Route("{companyId}/users/{userId}")]
    [HttpDelete]
    [AuthorizeSuperUser]
    public async Task<IActionResult> RemoveUserFromCompany(string companyId, string userId)
    {
        var result = await companyService.RemoveUserFromCompany(companyId, userId);
        // The result is wrapped as { value }, as in the rights changes.
        return Ok(new{value=result});
    }

        [Route("{companyId}/smssettings")]
        [HttpGet]
        public async Task<IActionResult> getSmsSettings(string companyId)
        {
            var smsSettings = await companyService.GetCompanySmsSettings(companyId);
            return Ok(smsSettings);
        }

         [HttpPost]
        [Route("{companyId}/smssettings")]
        [AuthorizeSuperUser]
        public async Task<IActionResult> CreateSmsSettings(string companyId, CompanySmsSetting companysmssettings)
        {
            // The route's company id overwrites any CompanyId in the body before the service sees
            // it, so the settings always attach to the company named in the URL.
            companysmssettings.CompanyId = companyId;
            // The reply is the object the service returns, which replaces the bound one.
            companysmssettings = await companyService.AddCompanySmsSettings(companysmssettings);
            return Ok(companysmssettings);
        }

        [HttpPut("{companyId}/smssettings")]
        [AuthorizeSuperUser]
        public async Task<IActionResult> updateSmsSettings(string companyId, CompanySmsSetting companysmssettings)
        {
            // The same route-over-body rule as create applies, and the service result, not the
            // input, is sent back.
            companysmssettings.CompanyId = companyId;
            return Ok(await companyService.UpdateCompanySmsSettings(companysmssettings));
        }

}
