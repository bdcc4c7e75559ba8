/*
 * Per-company setting holding the SMS sender name that OrderService uses for customer messages.
 */
namespace Valsadex.Domain.Models;

public class CompanySmsSetting : BaseModel
{
    public string CompanyId { get; set; }

    public string SenderName { get; set; }
}
