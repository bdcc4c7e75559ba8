/*
 * Runs the pickup order workflow: creating orders, moving them through statuses and between
 * companies, ordering them within routes, storing order images, pickup images and issue messages,
 * and contacting super users by email and customers by SMS. Status and company changes go through
 * ChangeOrder, which loads, mutates and saves the order and then appends an OrderLog entry, so
 * each such change leaves an audit record. Plain Update and DeleteById do not write to that log.
 */
using Valsadex.Common.Exceptions;
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Valsadex.Services.Email;
using Valsadex.Services.Util.SMS;

namespace Valsadex.Services;

public class OrderService
{
    private readonly IOrdersRepository ordersRepository;
    private readonly IOrderImageRepository orderImageRepository;
    private readonly IPickupImageRepository pickupImageRepository;
    private readonly IOrderIssueMessageRepository issueRepository;
    private readonly IOrderLogRepository orderLogRepository;
    private readonly IUserRepository userRepository;
    private readonly ICompanySmsSettingRepository companySmsSettingRepository;
    private readonly EmailService emailService;
    private readonly SMSService smsService;

    public OrderService(IOrdersRepository ordersRepository, IOrderImageRepository orderImageRepository, IPickupImageRepository pickupImageRepository,
        IOrderIssueMessageRepository issueRepository, IOrderLogRepository orderLogRepository, IUserRepository userRepository,
        ICompanySmsSettingRepository companySmsSettingRepository, EmailService emailService, SMSService smsService)
    {
        this.ordersRepository = ordersRepository;
        this.orderImageRepository = orderImageRepository;
        this.pickupImageRepository = pickupImageRepository;
        this.issueRepository = issueRepository;
        this.orderLogRepository = orderLogRepository;
        this.userRepository = userRepository;
        this.companySmsSettingRepository = companySmsSettingRepository;
        this.emailService = emailService;
        this.smsService = smsService;
    }

    public async Task<List<PickupOrder>> GetAllOrders()
    {
        return await ordersRepository.GetAll();
    }

    public async Task<List<PickupOrder>> GetAllUnhandledBySuperUser()
    {
        // Returns Ordered orders that are not yet assigned to any company, that is, whose
        // CompanyId is null.
        return await ordersRepository.Find(o => o.Status == PickupOrderStatus.Ordered && o.CompanyId == null);
    }

    public async Task<List<PickupOrder>> GetAllHandledBySuperUser()
    {
        // Returns Ordered orders that already have a company.
        return await ordersRepository.Find(o => o.Status == PickupOrderStatus.Ordered && o.CompanyId != null);
    }

    public async Task<List<PickupOrder>> GetAllUnhandledForCompany(string companyId)
    {
        // Returns both Created and Ordered orders of the company, meaning everything not yet
        // picked up.
        return await ordersRepository.Find(o => o.CompanyId == companyId && o.Status != PickupOrderStatus.PickedUp);
    }

    public async Task<List<PickupOrder>> GetAllHandledForCompany(string companyId)
    {
        return await ordersRepository.Find(o => o.CompanyId == companyId && o.Status == PickupOrderStatus.PickedUp);
    }

    public async Task<List<PickupOrder>> GetAllByRouteId(string routeId)
    {
        // Sorts ascending by OrderInRoute in memory after loading; orders with equal positions
        // keep the order the database returned.
        return (await ordersRepository.Find(o => o.PickupRouteId == routeId)).OrderBy(o => o.OrderInRoute).ToList();
    }

    public async Task<PickupOrder> AddNewPickupOrder(PickupOrder order, string userId)
    {
        // Forces status Created and sets the creator id, whatever the caller supplied;
        // CompleteOrderCreation later moves the order to Ordered.
        order.Status = PickupOrderStatus.Created;
        order.CreatedBy = userId;
        await ordersRepository.Add(order);
        return order;
    }

    public async Task Update(PickupOrder order)
    {
        await ordersRepository.Update(order);
    }

    public async Task DeleteById(string id)
    {
        await ordersRepository.DeleteById(id);
    }

    public async Task<PickupOrder> GetOrderById(string orderId)
    {
        return await ordersRepository.GetById(orderId);
    }

    public async Task SetDefaultImage(string orderId, string imageId)
    {
        // Loads the order, sets its default image id and replaces it, so the order must exist.
        var order = await ordersRepository.GetById(orderId);
        order.DefaultImageId = imageId;
        await ordersRepository.Update(order);
    }

    public async Task<PickupOrder> ChangeOrder(string orderId, string userId, string action, Action<PickupOrder> change)
    {
        // When the order is missing, throws a BaseException that carries the action text. The log
        // entry is written only after the update succeeds, so a failed save leaves no log.
        var order = await ordersRepository.GetById(orderId) ?? throw new BaseException(action, $"Order {orderId} does not exist");
        change(order);
        await ordersRepository.Update(order);
        await LogOrderAction(orderId, userId, action);
        return order;
    }

    private async Task LogOrderAction(string orderId, string userId, string action)
    {
        // Timestamps are in UTC, so log times compare consistently regardless of the server's time
        // zone.
        await orderLogRepository.Add(new OrderLog { OrderId = orderId, UserId = userId, Action = action, Created = DateTime.UtcNow });
    }

    public async Task UpdateCompanyId(string orderId, string companyId, string userId)
    {
        await ChangeOrder(orderId, userId, $"Company set to {companyId}", o => o.CompanyId = companyId);
    }

    public async Task<PickupOrderStatus> UpdatePickupStatus(string orderId, PickupOrderStatus status, string userId)
    {
        // Returns the status read back from the changed order, which equals the requested one; the
        // log action reads, for example, "Status set to PickedUp".
        return (await ChangeOrder(orderId, userId, $"Status set to {status}", o => o.Status = status)).Status;
    }

    public async Task CompleteOrderCreation(string orderId, string userId)
    {
        // Marks the order Ordered and logs the change, then emails each super user one at a time.
        // If a send fails, the exception surfaces after the status has already been saved.
        var order = await ChangeOrder(orderId, userId, "Order created", o => o.Status = PickupOrderStatus.Ordered);
        foreach (var superUser in await userRepository.Find(u => u.IsSuperUser))
        {
            await emailService.SendEmail(superUser.Email, "New pickup order", $"<p>Pickup order {order.Id} is ready to be handled.</p>");
        }
    }

    /// <summary>
    /// Only OrderInRoute is copied from each incoming order onto the stored one, so other fields in
    /// the input are ignored. Every id must exist in the store.
    /// </summary>
    public async Task UpdateOrderInRoute(List<PickupOrder> orders)
    {
        foreach (var order in orders)
        {
            var stored = await ordersRepository.GetById(order.Id);
            stored.OrderInRoute = order.OrderInRoute;
            await ordersRepository.Update(stored);
        }
    }

    public async Task<List<OrderImage>> GetAllOrderImagesByOrderId(string orderId)
    {
        return await orderImageRepository.Find(i => i.OrderId == orderId);
    }

    public async Task<List<OrderImage>> GetAllOrderImages()
    {
        return await orderImageRepository.GetAll();
    }

    public async Task<OrderImage> GetById(string orderId, string imageId)
    {
        // Both ids must match, so asking for another order's image returns null.
        return (await orderImageRepository.Find(i => i.Id == imageId && i.OrderId == orderId)).FirstOrDefault();
    }

    public async Task<OrderImage> AddNewOrderImage(OrderImage image, string orderId)
    {
        // OrderId is taken from the argument and overrides any value already on the image.
        image.OrderId = orderId;
        await orderImageRepository.Add(image);
        return image;
    }

    public async Task<PickupImage> AddNewPickupImage(PickupImage image, string orderId, string userId)
    {
        image.OrderId = orderId;
        image.UserId = userId;
        // Inserts first so that the log message can include the image's generated Id.
        await pickupImageRepository.Add(image);
        await LogOrderAction(orderId, userId, $"Pickup image {image.Id} added");
        return image;
    }

    public async Task<OrderIssueMessage> ReportIssue(OrderIssueMessage issue)
    {
        // Sets Created to the current UTC time, replacing any value from the caller;
        // GetLastIssueMessage relies on this field.
        issue.Created = DateTime.UtcNow;
        await issueRepository.Add(issue);
        return issue;
    }

    public async Task<List<OrderIssueMessage>> GetIssuesByOrderId(string orderId)
    {
        return await issueRepository.Find(i => i.OrderId == orderId);
    }

    public async Task<OrderIssueMessage> GetIssueById(string orderId, string issueId)
    {
        return (await issueRepository.Find(i => i.Id == issueId && i.OrderId == orderId)).FirstOrDefault();
    }

    public async Task<OrderIssueMessage> GetLastIssueMessage(string orderId)
    {
        // Picks the issue with the latest Created time, or returns null when the order has no
        // issues.
        return (await GetIssuesByOrderId(orderId)).MaxBy(i => i.Created);
    }

    public async Task SendSMSToCustomer(string orderId, string message)
    {
        var order = await ordersRepository.GetById(orderId);
        // The sender name comes from the SMS setting of the order's company; when there is no
        // setting, a null sender name is passed on.
        var smsSetting = (await companySmsSettingRepository.Find(s => s.CompanyId == order.CompanyId)).FirstOrDefault();
        await smsService.SendSMS(order.CustomerMobileNumber, message, smsSetting?.SenderName);
    }
}
