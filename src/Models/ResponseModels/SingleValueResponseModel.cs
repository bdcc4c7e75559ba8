/*
 * Wraps one value so that JSON responses carry it as a value property.
 */
namespace TaltaVel.Models.ResponseModels;

public class SingleValueResponseModel<T>
{
    public T Value { get; }

    public SingleValueResponseModel(T value)
    {
        Value = value;
    }
}
