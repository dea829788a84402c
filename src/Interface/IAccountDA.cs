/*
 * Declares account operations that return ApiResponseBO, except getUserByID, which returns the
 * TblUser entity directly; Register, ResetPassword and bank-detail updates also take the acting
 * TblUser.
 */
using System;
using melvoRix.BO;
using melvoRix.Context;

namespace melvoRix.Interface
{
    public interface IAccountDA
    {
        TblUser getUserByID(Guid Id);
        ApiResponseBO Login(LoginModel model);
        ApiResponseBO Register(RegisterModel model, TblUser loginUser);
        ApiResponseBO ResetPassword(ResetPasswordModel model, TblUser loginUser);
        ApiResponseBO ForgotPassword(string email);
        ApiResponseBO AddUpdateWorkerBankDetails(TblUserBankDetail model, TblUser loginUser);
    }
}
