/*
 * End-to-end tests of the API, run through one shared in-memory host and database. Tests sign in
 * fresh users and use random emails, mobile numbers, colours and post numbers, so lookups by those
 * values find only the test's own records. Assertions check status codes and JSON fields read as
 * text.
 */
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Hosting;
using Valsadex.Common.Logging;
using Valsadex.Data.API;
using Valsadex.Domain.Models;
using Xunit;

namespace TaltaVel.Tests;

/// <summary>
/// One ApiFixture instance serves every test in this class.
/// </summary>
public class JobTests : IClassFixture<ApiFixture>
{
    private readonly ApiFixture api;

    public JobTests(ApiFixture api)
    {
        this.api = api;
    }

    /// <summary>
    /// Random.Next's upper bound is exclusive, so the eight digits run from 10000000 to 99999998.
    /// </summary>
    private static string MobileNumber() => "+47" + Random.Shared.Next(10000000, 99999999);

    /// <summary>
    /// Companies are created and managed here by a super user.
    /// </summary>
    private async Task<(HttpClient Client, string CompanyId)> NewCompany()
    {
        var (client, _, _) = await api.SignIn(superUser: true);
        return (client, (await client.Send("POST", "/companies", new { name = "Acme" })).Id());
    }

    /// <summary>
    /// The customer mobile number is sent as null unless one is given; SmsToCustomer passes one so
    /// that the order can be texted.
    /// </summary>
    private static async Task<string> NewOrder(HttpClient client, string customerMobileNumber = null)
    {
        return (await client.Send("POST", "/orders", new { customerName = "Kari", customerMobileNumber })).Id();
    }

    [Fact]
    public async Task SignInWithPassword()
    {
        var (client, _, email) = await api.SignIn();
        // A JWT starts with ey because its header is Base64url-encoded JSON that begins with a
        // brace and a quote.
        Assert.StartsWith("ey", (await client.Send("POST", "/auth/user", new { username = email, password = "secret" })).GetString());
        // A wrong password hashes to a different value, so no user matches, the token is null and
        // the test expects 401.
        await client.Send("POST", "/auth/user", new { username = email, password = "wrong" }, HttpStatusCode.Unauthorized);
    }

    [Fact]
    public async Task DevelopmentSignInOnlyInDevelopment()
    {
        var client = api.CreateClient();
        await client.Send("POST", "/users", new { email = "dev.user@devmail.example", password = "DEV_PASSWORD_PLACEHOLDER" });
        // WebApplicationFactory runs in the Development environment by default, where the dev
        // sign-in endpoint exists. A second host in Production must answer 404.
        Assert.StartsWith("ey", (await client.Send("POST", "/auth/devuser")).GetString());
        var production = api.WithWebHostBuilder(builder => builder.UseEnvironment("Production")).CreateClient();
        await production.Send("POST", "/auth/devuser", status: HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task DriverSignInBySmsCode()
    {
        var (mobileNumber, unknown) = (MobileNumber(), MobileNumber());
        var (client, id, _) = await api.SignIn(mobileNumber: mobileNumber);
        // SendOTP ignores the unknown number, so only the registered number gets a code.
        await client.Send("POST", "/auth/otp/mobile", new { mobileNumber = unknown });
        await client.Send("POST", "/auth/otp/mobile", new { mobileNumber });
        // The outbox line is JSON whose body content ends with the six-digit code, so the last six
        // characters are taken.
        var code = JsonDocument.Parse(await ApiFixture.Outbox(mobileNumber)).RootElement.GetProperty("body").Field("content")[^6..];
        // Outbox waits the full five seconds before returning null here.
        Assert.Null(await ApiFixture.Outbox(unknown));
        // An expiry equal to the insert time is already past when sign-in runs, and the check
        // needs it strictly in the future, so this gives 401.
        await api.Get<ISecurityCodeRespository>().Add(new SecurityCode { MobileNumber = mobileNumber, Code = "expire", Expires = DateTime.UtcNow });
        await client.Send("POST", "/auth/bymobile", new { mobileNumber, otp = "expire" }, HttpStatusCode.Unauthorized);
        // The right code with another number fails because the lookup matches number and code
        // together.
        await client.Send("POST", "/auth/bymobile", new { mobileNumber = unknown, otp = code }, HttpStatusCode.Unauthorized);
        client.DefaultRequestHeaders.Authorization = new("Bearer", (await client.Send("POST", "/auth/bymobile", new { mobileNumber, otp = code })).GetString());
        Assert.Equal(id, (await client.Send("GET", "/users/me/regular")).Id());
        // The code was deleted on first use, so repeating it fails.
        await client.Send("POST", "/auth/bymobile", new { mobileNumber, otp = code }, HttpStatusCode.Unauthorized);
    }

    [Fact]
    public async Task Users()
    {
        var (client, id, email) = await api.SignIn();
        var (_, otherId, _) = await api.SignIn();
        var (super, _) = await NewCompany();
        // Listing users needs a super user, so a plain user gets 403.
        await client.Send("GET", "/users", status: HttpStatusCode.Forbidden);
        Assert.Contains(id, (await super.Send("GET", "/users")).Ids());
        await client.Send("PUT", "/users", new { id = otherId, name = "Renamed", email }, HttpStatusCode.Forbidden);
        // The update is accepted, but UpdateUser keeps the stored password and super-user flag.
        // The old password therefore still works, and the flags below read False.
        await client.Send("PUT", "/users", new { id, name = "Renamed", email, isSuperUser = true, password = "other" });
        await client.Send("POST", "/auth/user", new { username = email, password = "secret" });
        // isAdmin is False because the user belongs to no company.
        Assert.Equal("Renamed False False", (await client.Send("GET", "/users/me")).Fields("name", "isSuperUser", "isAdmin"));
        Assert.Equal("True", (await super.Send("PATCH", $"/users/{id}/isSuperUser", new { value = true })).Field("value"));
        Assert.Equal("True", (await super.Send("GET", $"/users/{id}")).Field("isSuperUser"));
        Assert.Empty((await super.Send("GET", $"/users/{id}/companies")).Ids());
    }

    [Fact]
    public async Task Cars()
    {
        // The anonymous client may create and read cars, but changing, deleting and mailing need a
        // signed-in user and give 401 without one.
        var client = api.CreateClient();
        var (user, _, email) = await api.SignIn();
        var color = Guid.NewGuid().ToString();
        var id = (await client.Send("POST", "/cars", new { name = "Volvo", color })).Id();
        await client.Send("POST", "/cars/list", new[] { new { name = "Saab", color }, new { name = "VW", color = "blue" } });
        await client.Send("PUT", "/cars", new { id, name = "Volvo 240", color }, HttpStatusCode.Unauthorized);
        await user.Send("PUT", "/cars", new { id, name = "Volvo 240", color });
        Assert.Equal("Volvo 240", (await client.Send("GET", $"/cars/{id}")).Field("name"));
        await client.Send("DELETE", $"/cars?id={id}", status: HttpStatusCode.Unauthorized);
        await user.Send("DELETE", $"/cars?id={id}");
        // Thanks to the random colour, only the other car posted with it remains after the delete.
        Assert.Equal("Saab", (await user.Send("GET", $"/cars?color={color}"))[0].Field("name"));
        await client.Send("POST", $"/cars/sendemail/Ola/{email}", status: HttpStatusCode.Unauthorized);
        await user.Send("POST", $"/cars/sendemail/Ola/{email}");
        // The name from the path appears in the mail sent to that address.
        Assert.Contains("Ola", await ApiFixture.Outbox(email));
    }

    [Fact]
    public async Task Companies()
    {
        var (client, id) = await NewCompany();
        await client.Send("PUT", "/companies", new { id, name = "Acme AS" });
        Assert.Equal("Acme AS", (await client.Send("GET", $"/companies/{id}")).Field("name"));
        Assert.Contains(id, (await client.Send("GET", "/companies")).Ids());
    }

    [Fact]
    public async Task CompanyUsersAndRights()
    {
        var (super, companyId) = await NewCompany();
        var (user, userId, _) = await api.SignIn();
        var company = $"/companies/{companyId}";
        await super.Send("POST", $"{company}/users", new { userId });
        Assert.Equal(userId, (await super.Send("GET", $"{company}/users"))[0].Field("userId"));
        // notInCompany lists users outside the company, so it must now exclude the added user.
        Assert.DoesNotContain(userId, (await super.Send("GET", $"{company}/users/notInCompany")).Ids());
        await super.Send("POST", $"{company}/adminRights", new { userId, hasRights = true });
        // The rights endpoints answer with the new value, here False.
        Assert.Equal("False", (await super.Send("POST", $"{company}/pickupUserRights", new { userId, hasRights = false })).Field("value"));
        // The user's own view of the company shows admin rights granted and pickup rights off.
        Assert.Equal("True False", (await user.Send("GET", $"{company}/rights")).Fields("isAdmin", "isPickupUser"));
        Assert.Equal([companyId], (await user.Send("GET", $"/companies/byAdmin/{userId}")).Ids());
        Assert.Empty((await user.Send("GET", $"/companies/byPickup/{userId}")).Ids());
        // Removing reports True the first time and False once the user is already gone.
        Assert.Equal("True", (await super.Send("DELETE", $"{company}/users/{userId}")).Field("value"));
        Assert.Equal("False", (await super.Send("DELETE", $"{company}/users/{userId}")).Field("value"));
    }

    [Fact]
    public async Task CompanyPostNumbers()
    {
        var (client, companyId) = await NewCompany();
        // Several post numbers are posted in one array, and the response lists the stored records
        // with their ids.
        var added = await client.Send("POST", $"/companies/{companyId}/companypostnumber", new[] { new { postNumber = "0150" }, new { postNumber = "5003" } });
        // After the first is deleted, only 5003 remains and the count is 1.
        Assert.True((await client.Send("DELETE", $"/companies/{companyId}/companypostnumber/{added[0].Id()}")).GetBoolean());
        Assert.Equal("5003", (await client.Send("GET", $"/companies/{companyId}/companypostnumber"))[0].Field("postNumber"));
        Assert.Equal(1, (await client.Send("GET", $"/companies/{companyId}/companypostnumber/count")).GetInt32());
    }

    [Fact]
    public async Task CompanyPickupGroups()
    {
        var (client, companyId) = await NewCompany();
        var groupId = (await client.Send("POST", "/backoffice/pickupgroups", new { name = "Furniture" })).Id();
        await client.Send("POST", $"/companies/{companyId}/pickupGroups", new { groupId });
        Assert.Equal([groupId], (await client.Send("GET", $"/companies/{companyId}/pickupGroups")).Ids());
        await client.Send("DELETE", $"/companies/{companyId}/pickupGroups/{groupId}");
        // The count reads 0 once the group is detached, because a number field reads as its raw
        // text.
        Assert.Equal("0", (await client.Send("GET", $"/companies/{companyId}/pickupGroups/count")).Field("value"));
    }

    [Fact]
    public async Task CompanySmsSettings()
    {
        var (client, companyId) = await NewCompany();
        var id = (await client.Send("POST", $"/companies/{companyId}/smssettings", new { senderName = "Acme" })).Id();
        await client.Send("PUT", $"/companies/{companyId}/smssettings", new { id, senderName = "AcmeSMS" });
        // A signed-in user outside the company gets 403, and the sender name stays unchanged.
        await (await api.SignIn()).Client.Send("PUT", $"/companies/{companyId}/smssettings", new { id, senderName = "Other" }, HttpStatusCode.Forbidden);
        Assert.Equal("AcmeSMS", (await client.Send("GET", $"/companies/{companyId}/smssettings")).Field("senderName"));
    }

    /// <summary>
    /// Sets up a company that serves one post number and offers one new pickup group. These are the
    /// links that GetPickupGroupsByPostalNumber follows.
    /// </summary>
    private async Task<(HttpClient Client, string CompanyId, string GroupId, string PostNumber)> CompanyServing(string postNumber)
    {
        var (client, companyId) = await NewCompany();
        var groupId = (await client.Send("POST", "/backoffice/pickupgroups", new { name = "Garden" })).Id();
        await client.Send("POST", $"/companies/{companyId}/companypostnumber", new[] { new { postNumber } });
        await client.Send("POST", $"/companies/{companyId}/pickupGroups", new { groupId });
        return (client, companyId, groupId, postNumber);
    }

    [Fact]
    public async Task CompaniesForAnOrder()
    {
        // A random post number keeps other tests' companies out. The second company serves the
        // same number with its own group.
        var (client, companyId, groupId, postNumber) = await CompanyServing(Guid.NewGuid().ToString());
        var (_, otherCompanyId, otherGroupId, _) = await CompanyServing(postNumber);
        // Matching needs both the post number and the group, so each group picks out only its own
        // company.
        Assert.Equal([companyId], (await client.Send("POST", "/companies/byOrderMatch", new { postNumber, pickupGroupId = groupId })).Ids());
        Assert.Equal([otherCompanyId], (await client.Send("POST", "/companies/byOrderMatch", new { postNumber, pickupGroupId = otherGroupId })).Ids());
    }

    [Fact]
    public async Task BackofficePickupGroups()
    {
        var (client, _, _) = await api.SignIn(superUser: true);
        // After the swap, first has order -1 and second has -2. The ascending list from
        // GetAllPickupGroup therefore starts with second, then first, as long as no other group
        // has a lower order.
        var first = (await client.Send("POST", "/backoffice/pickupgroups", new { name = "First", order = -2 })).Id();
        var second = (await client.Send("POST", "/backoffice/pickupgroups", new { name = "Second", order = -1 })).Id();
        await client.Send("PATCH", "/backoffice/pickupgroups/order", new[] { new { id = first, order = -1 }, new { id = second, order = -2 } });
        Assert.Equal([second, first], (await client.Send("GET", "/backoffice/pickupgroups")).Ids()[..2]);
        await client.Send("PUT", $"/backoffice/pickupgroups/{first}", new { id = first, name = "Renamed" });
        Assert.Equal("Renamed", (await client.Send("GET", $"/backoffice/pickupgroups/{first}")).Field("name"));
        await client.Send("DELETE", $"/backoffice/pickupgroups/{first}");
        // A deleted group reads back as 204 No Content.
        await client.Send("GET", $"/backoffice/pickupgroups/{first}", status: HttpStatusCode.NoContent);
    }

    [Fact]
    public async Task PickupGroupsAtAPostNumber()
    {
        var (client, _, groupId, postNumber) = await CompanyServing(Guid.NewGuid().ToString());
        // The join runs from post number to company, from company to group, then to the group
        // itself, and finds exactly the one group set up.
        Assert.Equal([groupId], (await client.Send("GET", $"/pickupgroups/byPostNumber/{postNumber}")).Ids());
    }

    [Fact]
    public async Task PostNumbers()
    {
        var (client, _, _) = await api.SignIn(superUser: true);
        // Imports the full post number list before looking up municipality names and numbers by
        // city.
        await client.Send("POST", "/backoffice/postnumber/all");
        Assert.Contains("TROMSØ", (await client.Send("GET", "/backoffice/postnumber/kommunenavn")).EnumerateArray().Select(e => e.GetString()));
        Assert.Equal("5003", (await client.Send("GET", "/backoffice/postnumber/BERGEN"))[0].Field("number"));
    }

    [Fact]
    public async Task PickupOrders()
    {
        var (client, userId, _) = await api.SignIn(superUser: true);
        var id = await NewOrder(client);
        await client.Send("PUT", "/orders", new { id, customerName = "Ola", createdBy = userId });
        // Fields joins customerName and createdBy with a space so they can be compared in one
        // check.
        Assert.Equal($"Ola {userId}", (await client.Send("GET", $"/orders/{id}")).Fields("customerName", "createdBy"));
        Assert.Contains(id, (await client.Send("GET", "/orders")).Ids());
        await client.Send("DELETE", $"/orders?id={id}");
        await client.Send("GET", $"/orders/{id}", status: HttpStatusCode.NoContent);
    }

    [Fact]
    public async Task CompletingAnOrderInformsSuperUsers()
    {
        var (client, _, email) = await api.SignIn(superUser: true);
        var id = await NewOrder(client);
        // Completing creation sets the status to 1 and mails the super user, and that mail
        // contains the order id.
        await client.Send("POST", $"/orders/{id}/completeOrderCreation");
        Assert.Equal("1", (await client.Send("GET", $"/orders/{id}")).Field("status"));
        Assert.Contains(id, await ApiFixture.Outbox(email));
    }

    [Fact]
    public async Task AssigningAndListingOrders()
    {
        var (client, companyId) = await NewCompany();
        var id = await NewOrder(client);
        // An order counts as unhandled only after its creation is completed and before a company
        // is assigned.
        Assert.DoesNotContain(id, (await client.Send("GET", "/orders/unhandled")).Ids());
        await client.Send("POST", $"/orders/{id}/completeOrderCreation");
        Assert.Contains(id, (await client.Send("GET", "/orders/unhandled")).Ids());
        await client.Send("PATCH", $"/orders/{id}/company", new { companyId });
        Assert.DoesNotContain(id, (await client.Send("GET", "/orders/unhandled")).Ids());
        Assert.Contains(id, (await client.Send("GET", "/orders/handled")).Ids());
        Assert.Equal([id], (await client.Send("GET", $"/orders/byCompany/{companyId}/unhandled")).Ids());
        // Once picked up, the order leaves the company's unhandled list and appears in its handled
        // list.
        await client.Send("POST", $"/orders/{id}/pickupStatus", new { status = PickupOrderStatus.PickedUp });
        Assert.Empty((await client.Send("GET", $"/orders/byCompany/{companyId}/unhandled")).Ids());
        Assert.Equal([id], (await client.Send("GET", $"/orders/byCompany/{companyId}/handled")).Ids());
    }

    [Fact]
    public async Task OrderImages()
    {
        var (client, _, _) = await api.SignIn();
        var id = await NewOrder(client);
        // The image travels as a Base64 string and must come back unchanged.
        var imageId = (await client.Send("POST", $"/orders/{id}/orderimages", new { image = "aGVsbG8=" })).Id();
        Assert.Equal([imageId], (await client.Send("GET", $"/orders/{id}/orderimages")).Ids());
        Assert.Equal("aGVsbG8=", (await client.Send("GET", $"/orders/{id}/orderimages/{imageId}")).Field("image"));
        // Asking for the image under an order id it does not belong to gives 204.
        await client.Send("GET", $"/orders/x/orderimages/{imageId}", status: HttpStatusCode.NoContent);
        Assert.Contains(imageId, (await client.Send("GET", "/orders/orderimages/")).Ids());
        await client.Send("PATCH", $"/orders/{id}/defaultImage", new { imageId });
        Assert.Equal(imageId, (await client.Send("GET", $"/orders/{id}")).Field("defaultImageId"));
    }

    [Fact]
    public async Task PickupIsLogged()
    {
        var (client, userId, _) = await api.SignIn();
        var id = await NewOrder(client);
        // Setting the status and uploading a pickup image each write an order log entry for the
        // signed-in user, giving the two entries counted below.
        Assert.Equal("2", (await client.Send("POST", $"/orders/{id}/pickupStatus", new { status = PickupOrderStatus.PickedUp })).Field("status"));
        Assert.Equal(userId, (await client.Send("POST", $"/orders/{id}/pickupImages", new { image = "aW1n" })).Field("userId"));
        Assert.Equal(2, (await api.Get<IOrderLogRepository>().Find(l => l.OrderId == id && l.UserId == userId)).Count);
        // The unknown order raises a BaseException, and ExceptionMiddleware returns its message as
        // the 400 body.
        Assert.Equal("Order x does not exist", (await client.Send("POST", "/orders/x/pickupStatus", new { status = 1 }, HttpStatusCode.BadRequest)).GetString());
        api.Get<IPelmeVoLogger<JobTests>>().LogDebug("Outside a request");
    }

    [Fact]
    public async Task OrderIssues()
    {
        var (client, userId, _) = await api.SignIn();
        var id = await NewOrder(client);
        var first = (await client.Send("POST", $"/orders/{id}/reportIssue", new { message = "Gate locked" })).Id();
        var last = (await client.Send("POST", $"/orders/{id}/reportIssue", new { message = "Dog" })).Id();
        // Issues are listed in the order they were reported, and latest returns the last one.
        Assert.Equal([first, last], (await client.Send("GET", $"/orders/{id}/issues")).Ids());
        Assert.Equal(userId, (await client.Send("GET", $"/orders/{id}/issues/{first}")).Field("senderId"));
        await client.Send("GET", $"/orders/x/issues/{first}", status: HttpStatusCode.NoContent);
        Assert.Equal(last, (await client.Send("GET", $"/orders/{id}/issues/latest")).Id());
    }

    [Fact]
    public async Task PickupRoutes()
    {
        var (client, companyId) = await NewCompany();
        var routes = $"/companies/{companyId}/pickupRoutes";
        var routeId = (await client.Send("POST", routes, new { name = "Monday" })).Id();
        // The PUT body has no id, because UpdatePickupRoute takes the id and the company from the
        // path.
        await client.Send("PUT", $"{routes}/{routeId}", new { name = "Monday AM" });
        Assert.Equal("Monday AM", (await client.Send("GET", $"{routes}/{routeId}")).Field("name"));
        // The same route id under another company gives 204 because the lookup also filters on
        // company.
        await client.Send("GET", $"/companies/x/pickupRoutes/{routeId}", status: HttpStatusCode.NoContent);
        Assert.Equal([routeId], (await client.Send("GET", routes)).Ids());
        var (first, second) = (await NewOrder(client), await NewOrder(client));
        await client.Send("POST", $"{routes}/{routeId}/orders", new { orderId = first });
        await client.Send("POST", $"{routes}/{routeId}/orders", new { orderId = second });
        // Orders in a route are listed by orderInRoute, so second (1) comes before first (2).
        await client.Send("PATCH", "/orders/orderInRoute", new[] { new { id = first, orderInRoute = 2 }, new { id = second, orderInRoute = 1 } });
        Assert.Equal([second, first], (await client.Send("GET", $"/orders/byPickupRoute/{routeId}")).Ids());
        await client.Send("DELETE", $"{routes}/{routeId}/orders/{second}");
        Assert.Equal([first], (await client.Send("GET", $"/orders/byPickupRoute/{routeId}")).Ids());
        // Adding and removing each go through ChangeOrder, which leaves two log entries for that
        // order.
        Assert.Equal(2, (await api.Get<IOrderLogRepository>().Find(l => l.OrderId == second)).Count);
    }

    [Fact]
    public async Task SmsToCustomer()
    {
        var (client, companyId) = await NewCompany();
        var customer = MobileNumber();
        var id = await NewOrder(client, customer);
        await client.Send("POST", $"/orders/{id}/sendSMSToCustomer", new { message = "Before" });
        // Before a company is assigned, the default sender from configuration is used.
        Assert.Contains("\"sender\":\"Pickup\"", await ApiFixture.Outbox(customer));
        await client.Send("PATCH", $"/orders/{id}/company", new { companyId });
        await client.Send("POST", $"/companies/{companyId}/smssettings", new { companyId, senderName = "AcmeSMS" });
        await client.Send("POST", $"/orders/{id}/sendSMSToCustomer", new { message = "On my way" });
        // Once the order's company has SMS settings, its sender name is used instead.
        Assert.Contains("\"sender\":\"AcmeSMS\"", await ApiFixture.Outbox(customer));
    }

    [Fact]
    public async Task SuperUserGuard()
    {
        // No token gives 401 from the super-user guard, and a plain user gets 403.
        await api.CreateClient().Send("GET", "/users/x", status: HttpStatusCode.Unauthorized);
        var (client, _, _) = await api.SignIn();
        await client.Send("GET", "/users/x", status: HttpStatusCode.Forbidden);
    }
}
