/*
 * Manages companies and the link documents around them: user memberships with admin and
 * pickup-user flags, served postal numbers, pickup groups and one SMS setting per company. Lookups
 * that cross links run in two steps. They first find the link documents and collect ids, then
 * query the target repository with a Contains filter on those ids. Each write goes straight to its
 * repository, with no transaction spanning them.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Valsadex.Domain.Models.DTO;
using Valsadex.Services.Interfaces;
using Valsadex.Services.Models;

namespace Valsadex.Services;

public class CompanyService
{
    private readonly ICompanyRepository companyRepository;
    private readonly ICompanyUserRespoitory companyUserRepository;
    private readonly IUserRepository userRepository;
    private readonly ICompanyPostNumberRepository companyPostNumberRepository;
    private readonly ICompanyPickupGroupRepository companyPickupGroupRepository;
    private readonly IPickupGroupRepository pickupGroupRepository;
    private readonly ICompanySmsSettingRepository companySmsSettingRepository;
    private readonly IServiceModelMapper modelMapper;

    public CompanyService(ICompanyRepository companyRepository, ICompanyUserRespoitory companyUserRepository, IUserRepository userRepository,
        ICompanyPostNumberRepository companyPostNumberRepository, ICompanyPickupGroupRepository companyPickupGroupRepository,
        IPickupGroupRepository pickupGroupRepository, ICompanySmsSettingRepository companySmsSettingRepository, IServiceModelMapper modelMapper)
    {
        this.companyRepository = companyRepository;
        this.companyUserRepository = companyUserRepository;
        this.userRepository = userRepository;
        this.companyPostNumberRepository = companyPostNumberRepository;
        this.companyPickupGroupRepository = companyPickupGroupRepository;
        this.pickupGroupRepository = pickupGroupRepository;
        this.companySmsSettingRepository = companySmsSettingRepository;
        this.modelMapper = modelMapper;
    }

    public async Task<List<Company>> GetAllCompanies()
    {
        return await companyRepository.GetAll();
    }

    /// <summary>
    /// Returns companies that both serve the criteria's postal number and belong to its pickup
    /// group. For example, if the postal links give companies {A,B} and the group links give {B,C},
    /// only B is loaded.
    /// </summary>
    public async Task<List<Company>> GetAllByMatchCriteria(CompanyMatchCriteria matchCriteria)
    {
        var servingIds = (await companyPostNumberRepository.Find(cpn => cpn.PostNumber == matchCriteria.PostNumber)).Select(cpn => cpn.CompanyId);
        var groupIds = (await companyPickupGroupRepository.Find(cpg => cpg.PickupGroupId == matchCriteria.PickupGroupId)).Select(cpg => cpg.CompanyId);
        return await GetCompaniesByIds(servingIds.Intersect(groupIds));
    }

    public async Task<List<Company>> GetCompanyUsersByAdminUser(string userId)
    {
        // Returns the companies in which the user's membership has IsAdmin set.
        return await GetCompaniesByIds((await companyUserRepository.Find(cu => cu.UserId == userId && cu.IsAdmin)).Select(cu => cu.CompanyId));
    }

    public async Task<List<Company>> GetCompanyUsersByPickupUser(string userId)
    {
        // Returns the companies in which the user's membership has IsPickupUser set.
        return await GetCompaniesByIds((await companyUserRepository.Find(cu => cu.UserId == userId && cu.IsPickupUser)).Select(cu => cu.CompanyId));
    }

    /// <summary>
    /// The ids are turned into a list first, so the filter sends a concrete set to the database; an
    /// empty set matches no companies.
    /// </summary>
    private async Task<List<Company>> GetCompaniesByIds(IEnumerable<string> ids)
    {
        var companyIds = ids.ToList();
        return await companyRepository.Find(c => companyIds.Contains(c.Id));
    }

    public async Task<Company> AddNewCompany(Company company)
    {
        await companyRepository.Add(company);
        // The same instance is returned, with its Id filled in by the insert.
        return company;
    }

    public async Task UpdateCompany(Company company)
    {
        await companyRepository.Update(company);
    }

    public async Task<Company> GetById(string companyId)
    {
        return await companyRepository.GetById(companyId);
    }

    public async Task<CompanyUser> AddUserToCompany(CompanyUser companyUser)
    {
        await companyUserRepository.Add(companyUser);
        return companyUser;
    }

    /// <summary>
    /// Loads a company's memberships, then fetches all of their users in one query and pairs each
    /// membership with its user through the mapper. Every membership's UserId must match a loaded
    /// user, because First throws when none does.
    /// </summary>
    public async Task<List<CompanyUserDTO>> GetCompanyUsers(string companyId)
    {
        var companyUsers = await companyUserRepository.Find(cu => cu.CompanyId == companyId);
        var userIds = companyUsers.Select(cu => cu.UserId).ToList();
        var users = await userRepository.Find(u => userIds.Contains(u.Id));
        return companyUsers.Select(cu => modelMapper.GetCompanyUserDTO(cu, users.First(u => u.Id == cu.UserId))).ToList();
    }

    public async Task<List<User>> GetUsersNotInCompany(string companyId)
    {
        // Builds the member id list first, then returns every user whose Id is not in it; for a
        // company with no members, that is every user.
        var userIds = (await companyUserRepository.Find(cu => cu.CompanyId == companyId)).Select(cu => cu.UserId).ToList();
        return await userRepository.Find(u => !userIds.Contains(u.Id));
    }

    public async Task<CompanyUser> GetCompanyUserRights(string companyId, string userId)
    {
        // Returns the first membership for the company and user pair, or null when there is none.
        return (await companyUserRepository.Find(cu => cu.CompanyId == companyId && cu.UserId == userId)).FirstOrDefault();
    }

    public async Task<List<CompanyPostNumber>> AddCompanyPostNumber(string companyId, List<CompanyPostNumber> companyPostNumbers)
    {
        // CompanyId is overwritten on every item before the insert, so any company ids in the
        // input are ignored; the list is returned with generated Ids.
        companyPostNumbers.ForEach(cpn => cpn.CompanyId = companyId);
        await companyPostNumberRepository.Add(companyPostNumbers);
        return companyPostNumbers;
    }

    public async Task<List<CompanyPostNumber>> GetCompanyPostNumbersByCompanyId(string companyId)
    {
        return await companyPostNumberRepository.Find(cpn => cpn.CompanyId == companyId);
    }

    public async Task<long> GetCompanyPostNumbersCountByCompanyId(string companyId)
    {
        // Counts the links in the database without loading them.
        return await companyPostNumberRepository.Count(cpn => cpn.CompanyId == companyId);
    }

    public async Task<bool> DeleteCompanyPostNumberByID(string companyPostNumberId)
    {
        return await companyPostNumberRepository.DeleteById(companyPostNumberId);
    }

    public async Task<bool> ChangeAdminRights(string companyId, string userId, bool hasRights)
    {
        // Sets IsAdmin to the requested value and returns the flag as saved.
        return (await ChangeRights(companyId, userId, cu => cu.IsAdmin = hasRights)).IsAdmin;
    }

    public async Task<bool> ChangePickupUserRights(string companyId, string userId, bool hasRights)
    {
        return (await ChangeRights(companyId, userId, cu => cu.IsPickupUser = hasRights)).IsPickupUser;
    }

    /// <summary>
    /// Loads the membership, applies the caller's change to it and replaces the stored document. A
    /// membership must already exist for the pair.
    /// </summary>
    private async Task<CompanyUser> ChangeRights(string companyId, string userId, Action<CompanyUser> change)
    {
        var companyUser = await GetCompanyUserRights(companyId, userId);
        change(companyUser);
        await companyUserRepository.Update(companyUser);
        return companyUser;
    }

    public async Task<List<PickupGroup>> GetCompanyPickupGroups(string companyId)
    {
        // Collects the group ids linked to the company, then loads those groups; a link whose
        // group no longer exists adds nothing to the result.
        var groupIds = (await companyPickupGroupRepository.Find(cpg => cpg.CompanyId == companyId)).Select(cpg => cpg.PickupGroupId).ToList();
        return await pickupGroupRepository.Find(g => groupIds.Contains(g.Id));
    }

    public async Task<long> GetGroupCount(string companyId)
    {
        return await companyPickupGroupRepository.Count(cpg => cpg.CompanyId == companyId);
    }

    /// <summary>
    /// Inserts a fresh link on each call, and RemovePickupGroupFromCompany deletes every matching
    /// link, including duplicates.
    /// </summary>
    public async Task<CompanyPickupGroup> AddGroupToCompany(string companyId, string groupId)
    {
        var companyPickupGroup = new CompanyPickupGroup { CompanyId = companyId, PickupGroupId = groupId };
        await companyPickupGroupRepository.Add(companyPickupGroup);
        return companyPickupGroup;
    }

    public async Task RemovePickupGroupFromCompany(string companyId, string groupId)
    {
        // Deletes the matching links one at a time; when there are none, nothing happens.
        foreach (var companyPickupGroup in await companyPickupGroupRepository.Find(cpg => cpg.CompanyId == companyId && cpg.PickupGroupId == groupId))
        {
            await companyPickupGroupRepository.DeleteById(companyPickupGroup.Id);
        }
    }

    /// <summary>
    /// Returns false when the user is not a member, and otherwise whether the delete succeeded. The
    /// &amp;&amp; short-circuit skips the delete call when there is no membership.
    /// </summary>
    public async Task<bool> RemoveUserFromCompany(string companyId, string userId)
    {
        var companyUser = await GetCompanyUserRights(companyId, userId);
        return companyUser != null && await companyUserRepository.DeleteById(companyUser.Id);
    }

    public async Task<CompanySmsSetting> GetCompanySmsSettings(string companyId)
    {
        // Returns the first setting found for the company, or null when none is stored.
        return (await companySmsSettingRepository.Find(s => s.CompanyId == companyId)).FirstOrDefault();
    }

    /// <summary>
    /// Works as an upsert keyed by CompanyId: if a setting is stored, the incoming one takes its Id
    /// and replaces it; otherwise it is inserted. For example, if company C already has setting S1,
    /// the new object gets Id S1 and overwrites that document.
    /// </summary>
    public async Task<CompanySmsSetting> AddCompanySmsSettings(CompanySmsSetting smsSetting)
    {
        var stored = await GetCompanySmsSettings(smsSetting.CompanyId);
        if (stored != null)
        {
            smsSetting.Id = stored.Id;
            return await UpdateCompanySmsSettings(smsSetting);
        }

        await companySmsSettingRepository.Add(smsSetting);
        return smsSetting;
    }

    /// <summary>
    /// Replacement is by Id, so the setting must carry the stored document's Id for anything to
    /// change.
    /// </summary>
    public async Task<CompanySmsSetting> UpdateCompanySmsSettings(CompanySmsSetting smsSetting)
    {
        await companySmsSettingRepository.Update(smsSetting);
        return smsSetting;
    }
}
