/*
 * Wraps one status value so that responses carry it as a status property.
 */
namespace TaltaVel.Models.ResponseModels;

public class StatusResponseModel<T>
{
    public T Status { get; }

    public StatusResponseModel(T status)
    {
        Status = status;
    }
}
