/*
 * Sets up a minimal-API service over a MySQL-compatible database. Each route binds its JSON body,
 * query value or route value, takes the acting user from the bearer token through LoginUser, and
 * hands both to a scoped data class. The response object that class returns becomes the JSON
 * answer.
 */
using System.Text;
using melvoRix.BO;
using melvoRix.Context;
using melvoRix.Interface;
using melvoRix.Repository;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
var connection = builder.Configuration.GetConnectionString("DefaultConnection");
// ServerVersion.AutoDetect opens a connection to learn the server version, so startup needs the
// database reachable.
builder.Services.AddDbContext<AppDbContext>(options => options.UseMySql(connection, ServerVersion.AutoDetect(connection)));
builder.Services.Configure<MailSettings>(builder.Configuration.GetSection("MailSettings"));
builder.Services.AddScoped<IAccountDA, AccountDA>();
builder.Services.AddScoped<IWorkerDA, WorkerDA>();
builder.Services.AddScoped<IEmailDA, EmailDA>();
// Accepts the tokens of AccountDA.generateJwtToken: signed with AppSettings:Secret, no issuer or audience.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
    options.TokenValidationParameters = new TokenValidationParameters
    {
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(builder.Configuration["AppSettings:Secret"])),
        ValidateIssuer = false,
        ValidateAudience = false,
    });
builder.Services.AddAuthorization();

var app = builder.Build();
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the tables only when the database has none; it does not alter an
    // existing schema, so later changes to the entity classes do not reach a database that already
    // exists.
    scope.ServiceProvider.GetRequiredService<AppDbContext>().Database.EnsureCreated();
}
// Order matters: authentication fills HttpContext.User from the bearer token before authorization
// checks it.
app.UseAuthentication();
app.UseAuthorization();

// The acting user of a call: the user of the token's id claim, or null when no token came.
TblUser LoginUser(HttpContext http, IAccountDA accountDA) =>
    Guid.TryParse(http.User.FindFirst("id")?.Value, out var id) ? accountDA.getUserByID(id) : null;

// Login, Register and ForgotPassword need no token; Register still reads one when sent, so a
// signed-in caller becomes the creator of the new user.
var account = app.MapGroup("/api/Account");
account.MapPost("/Login", (LoginModel model, IAccountDA accountDA) => accountDA.Login(model));
account.MapPost("/Register", (RegisterModel model, HttpContext http, IAccountDA accountDA) =>
    accountDA.Register(model, LoginUser(http, accountDA)));
// The email comes from the query string, since a plain string parameter is not bound from the
// body.
account.MapPost("/ForgotPassword", (string email, IAccountDA accountDA, IEmailDA emailDA) =>
{
    var response = accountDA.ForgotPassword(email);
    // The mail body is the configured reset URL with the address appended, built even when no mail
    // goes out.
    var mail = new MailData { EmailId = email, Subject = "Reset password", Body = app.Configuration["AppSettings:ResetPasswordUrl"] + email };
    // The && skips the mail for any answer but ok, so an unknown address sends nothing; a failed
    // send turns an ok into an error answer.
    if (response.ResponseCode == "ok" && !emailDA.SendMail(mail))
    {
        return new ApiResponseBO { ResponseCode = "error", Message = "Mail could not be sent" };
    }
    return response;
});
account.MapPost("/ResetPassword", (ResetPasswordModel model, HttpContext http, IAccountDA accountDA) =>
    accountDA.ResetPassword(model, LoginUser(http, accountDA))).RequireAuthorization();
account.MapPost("/AddUpdateWorkerBankDetails", (TblUserBankDetail model, HttpContext http, IAccountDA accountDA) =>
    accountDA.AddUpdateWorkerBankDetails(model, LoginUser(http, accountDA))).RequireAuthorization();

// Every worker route requires a token; the int and guid constraints keep an id of the wrong form
// from matching, so it gets a 404 instead of reaching the data class.
var worker = app.MapGroup("/api/Worker").RequireAuthorization();
worker.MapPost("/AddUpdateWorkerProfile", (WorkerProfileBO model, HttpContext http, IAccountDA accountDA, IWorkerDA workerDA) =>
    workerDA.AddUpdateWorkerProfile(model, LoginUser(http, accountDA)));
worker.MapPost("/AddUpdateWorkerEducation", (TblWorkerEducation model, HttpContext http, IAccountDA accountDA, IWorkerDA workerDA) =>
    workerDA.AddUpdateWorkerEducation(model, LoginUser(http, accountDA)));
worker.MapPost("/AddUpdateWorkerWorkHistory", (TblWorkerWorkHistory model, HttpContext http, IAccountDA accountDA, IWorkerDA workerDA) =>
    workerDA.AddUpdateWorkerWorkHistory(model, LoginUser(http, accountDA)));
worker.MapGet("/getWorkerProfileByID/{id:int}", (int id, IWorkerDA workerDA) => workerDA.getWorkerProfileByID(id));
worker.MapGet("/getWorkerProfileByWorkerID/{id:guid}", (Guid id, IWorkerDA workerDA) => workerDA.getWorkerProfileByWorkerID(id));
worker.MapGet("/getWorkerEducationDetailByID/{id:int}", (int id, IWorkerDA workerDA) => workerDA.getWorkerEducationDetailByID(id));
worker.MapGet("/getWorkerEducationDetailByWorkerID/{id:guid}", (Guid id, IWorkerDA workerDA) => workerDA.getWorkerEducationDetailByWorkerID(id));
worker.MapGet("/getWorkerWorkHistoryByID/{id:int}", (int id, IWorkerDA workerDA) => workerDA.getWorkerWorkHistoryByID(id));
worker.MapGet("/getWorkerWorkHistoryByWorkerID/{id:guid}", (Guid id, IWorkerDA workerDA) => workerDA.getWorkerWorkHistoryByWorkerID(id));

app.Run();
