/*
 * Asynchronous CRUD contract for documents derived from BaseModel, keyed by their string Id. Find
 * and Count take expression filters, so a store can translate them into database queries.
 */
using System.Linq.Expressions;
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IRepository<T> where T : BaseModel
{
    Task Add(T entity);

    Task Add(IEnumerable<T> entities);

    Task<T> GetById(string id);

    Task<List<T>> GetAll();

    Task<List<T>> Find(Expression<Func<T, bool>> filter);

    Task<long> Count(Expression<Func<T, bool>> filter);

    Task Update(T entity);

    Task<bool> DeleteById(string id);
}
