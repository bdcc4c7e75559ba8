/*
 * Request body carrying one boolean under the name Value.
 */
namespace TaltaVel.Models.RequestModels;

public class SingleBooleanRequestModel
{
    public bool Value { get; set; }
}
