/*
 * Declares a factory contract that has no members.
 */
namespace Valsadex.Data.API;

public interface IRepositoryFactory
{
}
