/*
 * Drives the service end to end: requests go through the factory's in-memory client, and rows are
 * checked straight in the database through a scoped AppDbContext. Send throws on any non-success
 * status, so refusals are asserted through the responseCode and message of a successful JSON
 * answer, with the one 401 check using the raw client. NewUser registers and logs in a user whose
 * token later calls carry, and fresh addresses and mobiles keep tests from clashing with rows left
 * by earlier runs.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using melvoRix.Context;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace melvoRix.Tests;

/// <summary>
/// Each test calls the real Program over HTTP against the MariaDB of setup.sh, with fresh users.
/// </summary>
public class ApiTests : IClassFixture<WebApplicationFactory<Program>>
{
    private const string Login = "/api/Account/Login";
    private const string Register = "/api/Account/Register";
    private const string ResetPassword = "/api/Account/ResetPassword";
    private const string BankDetails = "/api/Account/AddUpdateWorkerBankDetails";
    private const string Profile = "/api/Worker/AddUpdateWorkerProfile";
    private const string Education = "/api/Worker/AddUpdateWorkerEducation";
    private const string WorkHistory = "/api/Worker/AddUpdateWorkerWorkHistory";

    /// <summary>
    /// Written into PassWordHash as an unsalted stored password for the login upgrade check, and
    /// required to be absent from the hashes of new users.
    /// </summary>
    private const string Md5OfSecret1 = "e5e86212b9af265ceaa0d65f329d0f32";

    private readonly WebApplicationFactory<Program> _factory;
    private readonly HttpClient _client;

    /// <summary>
    /// xUnit builds a new instance per test, but the fixture factory and its host are shared by all
    /// tests of the class.
    /// </summary>
    public ApiTests(WebApplicationFactory<Program> factory)
    {
        _factory = factory;
        _client = factory.CreateClient();
    }

    [Fact]
    public async Task Register_RefusesATakenEmailOrMobile_AndRecordsWhoCreatedTheUser()
    {
        var user = new { email = NewEmail(), passWord = "secret1", firstName = "Ann", lastName = "Lee", mobileNumber = NewMobile() };
        Answers(await Post(Register, user), "ok", "User registered successfully");
        var self = Db(db => db.tbl_user.Single(u => u.Email == user.email));
        // Without a token the acting user is null, and the new user is recorded as its own
        // creator.
        Assert.Equal(self.Id, self.CreatedBy);
        Answers(await Post(Register, user), "warning", "Email Already Exists");
        // Same mobile under a fresh e-mail, so only the mobile check can refuse it.
        Answers(await Post(Register, user with { email = NewEmail() }), "warning", "Mobile Already Exists");

        var admin = await NewUser();
        var created = user with { email = NewEmail(), mobileNumber = NewMobile() };
        // With an admin's token the creator becomes that caller's id.
        Answers(await Post(Register, created, admin.Token), "ok");
        Assert.Equal(admin.Id, Db(db => db.tbl_user.Single(u => u.Email == created.email).CreatedBy));
        // The same password is stored salted: not as its MD5 hash, nor twice alike.
        var hashes = Db(db => db.tbl_user.Where(u => u.Email == user.email || u.Email == created.email).Select(u => u.PassWordHash).ToList());
        Assert.DoesNotContain(Md5OfSecret1, hashes);
        // Two users with the same password must end with different hashes; the check holds
        // whatever order the list comes in.
        Assert.NotEqual(hashes[0], hashes[1]);
    }

    [Fact]
    public async Task Login_GivesATokenOfTheUser_AndRefusesAWrongPasswordOrUnknownEmail()
    {
        var user = await NewUser();
        Assert.Equal(user.Id.ToString(), new JwtSecurityTokenHandler().ReadJwtToken(user.Token).Claims.Single(c => c.Type == "id").Value);
        // Refusals arrive as a successful HTTP answer whose responseCode is Unauthorized; a real
        // 401 would make Send throw.
        Answers(await Post(Login, new { user.Email, password = "wrong" }), "Unauthorized");
        Answers(await Post(Login, new { email = NewEmail(), password = "secret1" }), "Unauthorized");

        // A password stored as unsalted MD5 still logs in, and is then stored salted.
        Db(db => db.tbl_user.Where(u => u.Id == user.Id).ExecuteUpdate(u => u.SetProperty(x => x.PassWordHash, Md5OfSecret1)));
        Answers(await Post(Login, new { user.Email, password = "secret1" }), "ok");
        // The stored value changed after the MD5 login, and the next login must still succeed
        // against the new form.
        Assert.NotEqual(Md5OfSecret1, Db(db => db.tbl_user.Single(u => u.Id == user.Id).PassWordHash));
        Answers(await Post(Login, new { user.Email, password = "secret1" }), "ok");
    }

    [Fact]
    public async Task ResetPassword_ChangesWhichPasswordLogsIn_AndNeedsAToken()
    {
        var user = await NewUser();
        Answers(await Post(ResetPassword, new { user.Email, newPassword = "secret2" }, user.Token), "ok", "Password reset successful");
        Answers(await Post(Login, new { user.Email, password = "secret2" }), "ok");
        Answers(await Post(Login, new { user.Email, password = "secret1" }), "Unauthorized");
        Answers(await Post(ResetPassword, new { email = NewEmail(), newPassword = "secret2" }, user.Token), "notfound");
        // Without a token the authorization middleware answers 401 before the handler runs; the
        // raw client is used because Send would throw on it.
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.PostAsJsonAsync(ResetPassword, new { user.Email, newPassword = "secret3" })).StatusCode);
    }

    [Fact]
    public async Task ForgotPassword_MailsARegisteredAddress_AndAnswersNotFoundForAnUnknownOne()
    {
        var user = await NewUser();
        // No body: the email travels in the query string, where the endpoint binds it.
        Answers(await Post("/api/Account/ForgotPassword?email=" + user.Email, null), "ok", "Reset password link sent successfully");
        // Delivered mails are files in the maildir's new folder, four directories above the test
        // output; the fresh address ties a match to this test.
        var maildir = Path.Combine(AppContext.BaseDirectory, "../../../../.mail/maildir/new");
        Assert.Contains(Directory.GetFiles(maildir), file => File.ReadAllText(file).Contains(user.Email));
        // An unknown address gets notfound, and the endpoint sends no mail for it.
        Answers(await Post("/api/Account/ForgotPassword?email=" + NewEmail(), null), "notfound");
    }

    [Fact]
    public async Task BankDetails_AreAddedThenUpdated_AndAnUnknownIdIsNotFound()
    {
        var user = await NewUser();
        // Id 0 makes the post an insert; a known id makes it an update.
        var bank = new { id = 0, userId = user.Id, bankName = "First Bank", accountNumber = "111" };
        Answers(await Post(BankDetails, bank, user.Token), "ok", "Bank details added successfully");
        var bankId = Db(db => db.tbl_user_bank_detail.Single(b => b.UserId == user.Id).Id);
        Answers(await Post(BankDetails, bank with { id = bankId, accountNumber = "222" }, user.Token), "ok", "Bank details updated successfully");
        Assert.Equal("222", Db(db => db.tbl_user_bank_detail.Single(b => b.Id == bankId).AccountNumber));
        // int.MaxValue is used as an id no row has.
        Answers(await Post(BankDetails, bank with { id = int.MaxValue }, user.Token), "warning", "Not found");
    }

    [Fact]
    public async Task WorkerProfile_IsAddedReadAndUpdatedWithTheUser_AndRefusesAnotherUsersMobile()
    {
        var user = await NewUser();
        var other = await NewUser();
        Answers(await Post(Profile, new { userId = user.Id, city = "Austin" }, user.Token), "ok", "Worker Profile added successfully");
        var byWorker = await Get($"/api/Worker/getWorkerProfileByWorkerID/{user.Id}", user.Token);
        var profileId = byWorker.GetProperty("data").GetProperty("id").GetInt32();
        Assert.Equal("Austin", Data(await Get($"/api/Worker/getWorkerProfileByID/{profileId}", user.Token), "city"));

        // The update also carries the user's names, e-mail and mobile, which must land in tbl_user
        // rather than the profile row.
        var update = new { id = profileId, userId = user.Id, firstName = "Beth", lastName = "Ray", email = NewEmail(), mobileNumber = NewMobile(), city = "Dallas" };
        Answers(await Post(Profile, update, user.Token), "ok", "Worker Profile updated successfully");
        Assert.Equal("Dallas", Data(await Get($"/api/Worker/getWorkerProfileByID/{profileId}", user.Token), "city"));
        var stored = Db(db => db.tbl_user.Single(u => u.Id == user.Id));
        Assert.Equal((update.firstName, update.lastName, update.email, update.mobileNumber), (stored.FirstName, stored.LastName, stored.Email, stored.MobileNumber));

        Answers(await Post(Profile, update with { mobileNumber = other.Mobile }, user.Token), "warning", "Mobile number already register with other user");
        // An unknown profile id is refused both on update and on read.
        Answers(await Post(Profile, update with { id = int.MaxValue }, user.Token), "warning", "Worker not found");
        Answers(await Get($"/api/Worker/getWorkerProfileByID/{int.MaxValue}", user.Token), "warning", "Worker profile not found");
    }

    [Fact]
    public async Task WorkerEducation_KeepsSeveralEntriesApart_AndUpdatesOnlyAKnownOne()
    {
        var user = await NewUser();
        foreach (var name in new[] { "North High", "State College" })
        {
            // No id in the body, so the model's id stays 0 and each post adds a row.
            Answers(await Post(Education, new { userId = user.Id, name }, user.Token), "ok", "Worker education details added successfully");
        }
        // Ordering by Id puts the first insert first as long as ids grow with each insert, so
        // ids[0] is North High and ids[1] State College.
        var ids = Db(db => db.tbl_worker_education.Where(e => e.UserId == user.Id).OrderBy(e => e.Id).Select(e => e.Id).ToList());
        Assert.Equal("State College", Data(await Get($"/api/Worker/getWorkerEducationDetailByID/{ids[1]}", user.Token), "name"));
        Answers(await Get($"/api/Worker/getWorkerEducationDetailByWorkerID/{user.Id}", user.Token), "ok");

        Answers(await Post(Education, new { id = ids[0], userId = user.Id, name = "South High" }, user.Token), "ok", "Worker education details updated successfully");
        Assert.Equal("South High", Data(await Get($"/api/Worker/getWorkerEducationDetailByID/{ids[0]}", user.Token), "name"));
        Answers(await Post(Education, new { id = int.MaxValue, userId = user.Id }, user.Token), "warning", "Worker not found");
    }

    [Fact]
    public async Task WorkHistory_IsAddedReadAndUpdated_AndAnUnknownIdIsNotFound()
    {
        var user = await NewUser();
        var history = new { id = 0, userId = user.Id, facilityName = "City Clinic", position = "Nurse" };
        Answers(await Post(WorkHistory, history, user.Token), "ok", "Work history added successfully");
        // The worker's only history entry gives the id read from data.id.
        var historyId = (await Get($"/api/Worker/getWorkerWorkHistoryByWorkerID/{user.Id}", user.Token)).GetProperty("data").GetProperty("id").GetInt32();
        Answers(await Post(WorkHistory, history with { id = historyId, position = "Head nurse" }, user.Token), "ok", "Work history details updated successfully");
        Assert.Equal("Head nurse", Data(await Get($"/api/Worker/getWorkerWorkHistoryByID/{historyId}", user.Token), "position"));
        Answers(await Post(WorkHistory, history with { id = int.MaxValue }, user.Token), "warning", "Not found");
    }

    /// <summary>
    /// The N format gives 32 hex digits without dashes, unique per call.
    /// </summary>
    private static string NewEmail() => $"{Guid.NewGuid():N}@test.local";

    /// <summary>
    /// The upper bound is exclusive, so the result runs from 1000000000 to 9999999999 and always
    /// has ten digits.
    /// </summary>
    private static string NewMobile() => Random.Shared.NextInt64(1_000_000_000, 10_000_000_000).ToString();

    /// <summary>Registers a fresh user with the password secret1 and logs it in.</summary>
    private async Task<(string Email, string Mobile, Guid Id, string Token)> NewUser()
    {
        var email = NewEmail();
        var mobile = NewMobile();
        Answers(await Post(Register, new { email, passWord = "secret1", firstName = "Ann", lastName = "Lee", mobileNumber = mobile }), "ok");
        var login = await Post(Login, new { email, password = "secret1" });
        Answers(login, "ok");
        // The id is read from the database by e-mail; the token is the string in the login
        // answer's data.
        return (email, mobile, Db(db => db.tbl_user.Single(u => u.Email == email).Id), login.GetProperty("data").GetString());
    }

    private Task<JsonElement> Post(string path, object body, string token = null) => Send(HttpMethod.Post, path, body, token);

    private Task<JsonElement> Get(string path, string token) => Send(HttpMethod.Get, path, null, token);

    private async Task<JsonElement> Send(HttpMethod method, string path, object body, string token)
    {
        // A null body sends no content at all, as the ForgotPassword calls need.
        var request = new HttpRequestMessage(method, path) { Content = body == null ? null : JsonContent.Create(body) };
        if (token != null)
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        var response = await _client.SendAsync(request);
        // Throws on any non-success status, so the tests only see answers that came with success.
        response.EnsureSuccessStatusCode();
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    /// <summary>
    /// Each call gets its own scope and so a new AppDbContext, which sees rows the service wrote
    /// and caches nothing between calls; the read must finish its query inside, since the context
    /// is disposed on return.
    /// </summary>
    private T Db<T>(Func<AppDbContext, T> read)
    {
        using var scope = _factory.Services.CreateScope();
        return read(scope.ServiceProvider.GetRequiredService<AppDbContext>());
    }

    private static void Answers(JsonElement response, string code, string message = null)
    {
        // Property names are camelCase, as minimal APIs serialize by default.
        Assert.Equal(code, response.GetProperty("responseCode").GetString());
        if (message != null)
        {
            Assert.Equal(message, response.GetProperty("message").GetString());
        }
    }

    private static string Data(JsonElement response, string name)
    {
        // Asserts ok first, so a refused read fails here rather than at the missing data property.
        Answers(response, "ok");
        return response.GetProperty("data").GetProperty(name).GetString();
    }
}
