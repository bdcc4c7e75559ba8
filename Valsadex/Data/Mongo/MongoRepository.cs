/*
 * Implements the generic repository over one MongoDB collection, which it fetches from the context
 * at construction. Each operation is a single awaited driver call, and documents are matched on
 * the BaseModel Id.
 */
using System.Linq.Expressions;
using MongoDB.Driver;
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class MongoRepository<T> : IRepository<T> where T : BaseModel
{
    private readonly IMongoCollection<T> collection;

    public MongoRepository(IMongoDBContext context)
    {
        collection = context.GetCollection<T>();
    }

    public async Task Add(T entity) => await collection.InsertOneAsync(entity);

    public async Task Add(IEnumerable<T> entities) => await collection.InsertManyAsync(entities);

    /// <summary>
    /// Returns null, the default for the type, when no document has the id.
    /// </summary>
    public async Task<T> GetById(string id) => await collection.Find(x => x.Id == id).FirstOrDefaultAsync();

    public async Task<List<T>> GetAll() => await collection.Find(_ => true).ToListAsync();

    public async Task<List<T>> Find(Expression<Func<T, bool>> filter) => await collection.Find(filter).ToListAsync();

    public async Task<long> Count(Expression<Func<T, bool>> filter) => await collection.CountDocumentsAsync(filter);

    /// <summary>
    /// Replaces the whole document whose Id matches. No upsert is requested, so an unknown Id
    /// leaves the store unchanged.
    /// </summary>
    public async Task Update(T entity) => await collection.ReplaceOneAsync(x => x.Id == entity.Id, entity);

    /// <summary>
    /// True only when the driver reports at least one document deleted, so an id that is not found
    /// yields false.
    /// </summary>
    public async Task<bool> DeleteById(string id) => (await collection.DeleteOneAsync(x => x.Id == id)).DeletedCount > 0;
}
