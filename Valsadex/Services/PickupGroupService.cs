/*
 * Manages pickup groups through a repository and finds which groups are offered at a postal
 * number. Listing sorts by each group's Order value, and reordering rewrites only that value on
 * the stored records. The postal lookup walks two link repositories in turn: postal number to
 * company ids, company ids to group ids, then group ids to the groups themselves.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Services;

public class PickupGroupService
{
    private readonly IPickupGroupRepository pickupGroupRepository;
    private readonly ICompanyPostNumberRepository companyPostNumberRepository;
    private readonly ICompanyPickupGroupRepository companyPickupGroupRepository;

    public PickupGroupService(IPickupGroupRepository pickupGroupRepository, ICompanyPostNumberRepository companyPostNumberRepository, ICompanyPickupGroupRepository companyPickupGroupRepository)
    {
        this.pickupGroupRepository = pickupGroupRepository;
        this.companyPostNumberRepository = companyPostNumberRepository;
        this.companyPickupGroupRepository = companyPickupGroupRepository;
    }

    public async Task<PickupGroup> AddNewPickupGroup(PickupGroup pickupGroup)
    {
        await pickupGroupRepository.Add(pickupGroup);
        return pickupGroup;
    }

    public async Task<List<PickupGroup>> GetAllPickupGroup()
    {
        // Sorting happens in memory after GetAll and is ascending, so groups with orders -1 and -2
        // list the -2 group first.
        return (await pickupGroupRepository.GetAll()).OrderBy(g => g.Order).ToList();
    }

    public async Task UpdateGroupOrder(List<PickupGroup> pickupGroups)
    {
        // Each item is read and written on its own, and only Order is taken from the input. A
        // failure partway through leaves the earlier items already saved.
        foreach (var pickupGroup in pickupGroups)
        {
            var stored = await pickupGroupRepository.GetById(pickupGroup.Id);
            stored.Order = pickupGroup.Order;
            await pickupGroupRepository.Update(stored);
        }
    }

    public async Task<PickupGroup> GetPickupGroupById(string id)
    {
        return await pickupGroupRepository.GetById(id);
    }

    public async Task UpdatePickupGroup(PickupGroup pickupGroup)
    {
        await pickupGroupRepository.Update(pickupGroup);
    }

    public async Task DeletePickupGroupById(string id)
    {
        await pickupGroupRepository.DeleteById(id);
    }

    public async Task<List<PickupGroup>> GetPickupGroupsByPostalNumber(string postNumber)
    {
        // When no company is linked to the number, both id lists end up empty and no group
        // matches.
        var companyIds = (await companyPostNumberRepository.Find(cpn => cpn.PostNumber == postNumber)).Select(cpn => cpn.CompanyId).ToList();
        var groupIds = (await companyPickupGroupRepository.Find(cpg => companyIds.Contains(cpg.CompanyId))).Select(cpg => cpg.PickupGroupId).ToList();
        return await pickupGroupRepository.Find(g => groupIds.Contains(g.Id));
    }
}
