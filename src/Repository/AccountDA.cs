/*
 * Handles account data: login against stored password hashes, registration, password reset, a user
 * lookup by email for the forgot-password flow, and saving bank details. Login accepts either an
 * unsalted MD5 hex hash or a PasswordHasher hash. Once an MD5 hash matches, it is rewritten in the
 * PasswordHasher format. On success the caller gets a signed JWT built from the user's row.
 * Writing methods call SaveChanges on the injected AppDbContext at once, so each call is its own
 * unit of work, and the configuration supplies the token signing secret.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using melvoRix.BO;
using melvoRix.Context;
using melvoRix.Interface;

namespace melvoRix.Repository
{
    public class AccountDA : IAccountDA
    {
        public readonly AppDbContext _dbContext;
        private readonly IConfiguration _configuration;
        /// <summary>
        /// One hasher instance serves all calls; its hashes are salted and carry a format marker,
        /// so they never look like the 32-character MD5 hex strings that login also accepts.
        /// </summary>
        private readonly PasswordHasher<TblUser> _passwordHasher = new PasswordHasher<TblUser>();

        public AccountDA(AppDbContext context, IConfiguration configuration)
        {
            _dbContext = context;
            _configuration = configuration;

        }

        public TblUser getUserByID(Guid Id)
        {
            // Returns null when no user has this Id.
            return _dbContext.tbl_user.Where(x => x.Id == Id).FirstOrDefault();
        }

        /// <summary>  
        /// This method returns a jwt token if the user is authenticated, else an unauthorized response   
        /// </summary>  
        public ApiResponseBO Login(LoginModel model)
        {
            // Takes the first row whose email matches. An unknown email and a wrong password get
            // the same Unauthorized response.
            var user = _dbContext.tbl_user.FirstOrDefault(u => u.Email == model.Email);

            if (user == null)
                return new ApiResponseBO { ResponseCode = "Unauthorized", Message = "Invalid email or password" };

            using (MD5 md5Hash = MD5.Create())
            {
                // Hashes the submitted password the MD5 way, so it can be compared against a
                // stored hash in that format.
                string passwordHashed = GetMd5HashWithMySecurityAlgo(md5Hash, model.Password);

                StringComparer comparer = StringComparer.OrdinalIgnoreCase;

                // A password hash stored as unsalted MD5 is replaced by a salted one at its user's next login.
                bool md5Matches = 0 == comparer.Compare(user.PassWordHash, passwordHashed);
                // The MD5 test runs first, and || skips the PasswordHasher check when it matches;
                // otherwise PasswordHasher decides, and both Success and SuccessRehashNeeded count
                // as a valid password.
                if (md5Matches || _passwordHasher.VerifyHashedPassword(user, user.PassWordHash, model.Password) != PasswordVerificationResult.Failed)
                {
                    if (md5Matches)
                    {
                        user.PassWordHash = _passwordHasher.HashPassword(user, model.Password);
                        // Saves the upgraded hash before the token is built, so later logins go
                        // through PasswordHasher verification instead of the MD5 comparison.
                        _dbContext.SaveChanges();
                    }
                    // The token travels back in data; the message alone does not carry it.
                    return new ApiResponseBO
                    {
                        ResponseCode = "ok",
                        Message = "Login successful",
                        data = generateJwtToken(user),
                    };
                }
                return new ApiResponseBO { ResponseCode = "Unauthorized", Message = "Invalid email or password" };
            }
        }

        public ApiResponseBO Register(RegisterModel model, TblUser loginUser)
        {
            // The same new Guid becomes the user's Id and, when no loginUser is given, also
            // CreatedBy, so a self-registered user is recorded as created by itself; with
            // loginUser set, CreatedBy becomes that caller's Id.
            var createdBy = Guid.NewGuid();
            var newUserId = createdBy;
            var passwordHashed = "";

            if (loginUser != null)
            {
                createdBy = loginUser.Id;
            }


            // A null or empty password leaves passwordHashed as an empty string, and that is what
            // gets stored.
            if (!string.IsNullOrEmpty(model.PassWord))
            {
                // Hashes without a user instance, whereas ResetPassword and Login pass the user
                // row.
                passwordHashed = _passwordHasher.HashPassword(null, model.PassWord);
            }

            var newuser = new TblUser
            {
                Id = newUserId,
                UserTypeId = model.UserTypeId,
                Email = model.Email,
                FirstName = model.FirstName,
                LastName = model.LastName,
                MiddleName = model.MiddleName,
                MobileNumber = model.MobileNumber,
                CreatedBy = createdBy,
                IsCreatedByAdmin = model.IsCreatedbyAdmin,
                PassWordHash = passwordHashed
            };
            // Email is checked before mobile, so input that duplicates both reports only the email
            // clash; IsApproved is not set, so every new row starts with false.
            if (!_dbContext.tbl_user.Any(x => x.Email == model.Email))
            {

                if (!_dbContext.tbl_user.Any(x => x.MobileNumber == model.MobileNumber))
                {
                    _dbContext.tbl_user.Add(newuser);
                    _dbContext.SaveChanges();
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Mobile Already Exists" };
                }
            }
            else
            {
                return new ApiResponseBO { ResponseCode = "warning", Message = "Email Already Exists" };
            }


            return new ApiResponseBO { ResponseCode = "ok", Message = "User registered successfully" };
        }

        public ApiResponseBO ResetPassword(ResetPasswordModel model, TblUser loginUser)
        {
            // loginUser must not be null, because its Id is recorded as the modifier further down.
            var user = _dbContext.tbl_user.FirstOrDefault(u => u.Email == model.Email);

            if (user == null)
                return new ApiResponseBO { ResponseCode = "notfound", Message = "User not found" };

            var passwordHashed = "";

            // As in Register, a null or empty new password leaves the stored hash as an empty
            // string.
            if (!string.IsNullOrEmpty(model.NewPassword))
            {
                passwordHashed = _passwordHasher.HashPassword(user, model.NewPassword);
            }

            user.PassWordHash = passwordHashed;
            user.ModifiedBy = loginUser.Id;
            // Local time, matching the other modified dates in this class.
            user.ModifiedDate = DateTime.Now;

            _dbContext.SaveChanges();

            return new ApiResponseBO { ResponseCode = "ok", Message = "Password reset successful" };
        }

        public ApiResponseBO ForgotPassword(string email)
        {
            // Only checks that a user with this email exists; the ok response carries no data.
            var user = _dbContext.tbl_user.FirstOrDefault(u => u.Email == email);

            if (user == null)
                return new ApiResponseBO { ResponseCode = "notfound", Message = "User not found" };

            return new ApiResponseBO { ResponseCode = "ok", Message = "Reset password link sent successfully" };
        }

        #region private functions

        /// <summary>
        /// Turns the 16-byte MD5 digest of the UTF-8 text into 32 lowercase hex characters, two per
        /// byte, so a byte 0x0A becomes 0a. Login compares ignoring case, so stored hashes in
        /// uppercase hex also match.
        /// </summary>
        public string GetMd5HashWithMySecurityAlgo(MD5 md5Hash, string input)
        {
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            StringBuilder sBuilder = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }
            return sBuilder.ToString();
        }

        public string generateJwtToken(TblUser obj)
        {
            var tokenHandler = new JwtSecurityTokenHandler();

            // The signing key is the ASCII bytes of the AppSettings:Secret setting; if that
            // setting is missing, GetBytes throws on the null string.
            var key = Encoding.ASCII.GetBytes(_configuration["AppSettings:Secret"]);

            // Claim rejects a null value, so FirstName, LastName, Email and MobileNumber must be
            // set on the row or token creation throws; MiddleName is not included. The token
            // expires one day after creation, measured in UTC, and is signed with HMAC-SHA256
            // under the shared key.
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(new Claim[]
                    {
                        new Claim("id", obj.Id.ToString()),
                        new Claim("fname", obj.FirstName),
                        new Claim("lname", obj.LastName),
                        new Claim("typeid", obj.UserTypeId.ToString()),
                        new Claim("email", obj.Email),
                        new Claim("mobile", obj.MobileNumber),
                }),
                Expires = DateTime.UtcNow.AddDays(1),
                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key),
                    SecurityAlgorithms.HmacSha256Signature)
            };
            var token = tokenHandler.CreateToken(tokenDescriptor);
            // WriteToken serializes the token to its compact string form for the response.
            return tokenHandler.WriteToken(token);
        }

        public ApiResponseBO AddUpdateWorkerBankDetails(TblUserBankDetail model, TblUser loginUser)
        {
            try
            {
                // A positive Id updates that row; zero or a negative Id inserts the model itself.
                if (model.Id > 0)
                {

                    var bankDetail = _dbContext.tbl_user_bank_detail.Where(x => x.Id == model.Id).FirstOrDefault();

                    if (bankDetail != null)
                    {

                        // Every editable field is overwritten, UserId included, so fields left
                        // null in the model become null in the row; CreatedBy and CreatedDate keep
                        // their stored values.
                        bankDetail.ModifiedDate = DateTime.Now;
                        bankDetail.ModifiedBy = loginUser.Id;
                        bankDetail.AccountNumber = model.AccountNumber;
                        bankDetail.AccountType = model.AccountType;
                        bankDetail.BankName = model.BankName;
                        bankDetail.City = model.City;
                        bankDetail.RoutingNumber = model.RoutingNumber;
                        bankDetail.SocialSecurityNumber = model.SocialSecurityNumber;
                        bankDetail.State = model.State;
                        bankDetail.StreetAddress = model.StreetAddress;
                        bankDetail.Zip = model.Zip;
                        bankDetail.UserId = model.UserId;


                        _dbContext.SaveChanges();

                        return new ApiResponseBO { ResponseCode = "ok", Message = "Bank details updated successfully" };
                    }
                    else
                    {
                        return new ApiResponseBO { ResponseCode = "warning", Message = "Not found" };
                    }
                }
                else
                {
                    // Only CreatedBy is filled in here, and CreatedDate is stored as the model
                    // carries it; loginUser must be non-null on both paths.
                    model.CreatedBy = loginUser.Id;

                    _dbContext.tbl_user_bank_detail.Add(model);
                    _dbContext.SaveChanges();

                    return new ApiResponseBO { ResponseCode = "ok", Message = "Bank details added successfully" };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed SaveChanges, becomes an error response holding
                // its message and the exception object.
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        #endregion
    }
}
