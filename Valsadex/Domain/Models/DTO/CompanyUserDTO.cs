/*
 * Flattened view of a company membership, combined with the member's name and email by
 * IServiceModelMapper.
 */
namespace Valsadex.Domain.Models.DTO;

public class CompanyUserDTO
{
    public string UserId { get; set; }

    public string Name { get; set; }

    public string Email { get; set; }

    public bool IsAdmin { get; set; }

    public bool IsPickupUser { get; set; }
}
