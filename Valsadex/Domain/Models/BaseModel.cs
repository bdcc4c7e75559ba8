/*
 * Base of all stored models: a string Id that the MongoDB driver fills with a generated ObjectId
 * string on insert when it is empty.
 */
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Bson.Serialization.IdGenerators;

namespace Valsadex.Domain.Models;

public class BaseModel
{
    [BsonId(IdGenerator = typeof(StringObjectIdGenerator))]
    public string Id { get; set; }
}
