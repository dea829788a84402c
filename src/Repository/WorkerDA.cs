/*
 * Reads and writes a worker's profile, education and work history through the shared AppDbContext,
 * returning every outcome as an ApiResponseBO rather than throwing. Each record type has a lookup
 * by the owning user's Guid, a lookup by row Id, and an add-or-update method that picks its path
 * by whether the model's Id is positive. Responses use ok with the entity in data, warning with a
 * message when nothing matches, and error with the exception's message and object when anything
 * throws. Saving a profile also edits the owning user's name and contact fields, and one
 * SaveChanges commits those changes together with the profile's.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Linq;
using melvoRix.BO;
using melvoRix.Context;
using melvoRix.Interface;

namespace melvoRix.Repository
{
    public class WorkerDA : IWorkerDA
    {
        public readonly AppDbContext _dbContext;
        private readonly IConfiguration _configuration;

        public WorkerDA(AppDbContext context, IConfiguration configuration)
        {
            _dbContext = context;
            _configuration = configuration;

        }

        public ApiResponseBO getWorkerProfileByWorkerID(Guid Id)
        {
            try
            {
                // Takes the first profile whose UserId matches; with no ordering, which row comes
                // back when a user has several is left to the database.
                var q = _dbContext.tbl_worker_profile.Where(x => x.UserId == Id).FirstOrDefault();

                if (q != null)
                {
                    // The tracked entity itself goes in data.
                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker profile not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO getWorkerProfileByID(int Id)
        {
            try
            {
                // Looks up by the profile's own int key rather than by the owning user's Guid.
                var q = _dbContext.tbl_worker_profile.Where(x => x.Id == Id).FirstOrDefault();

                if (q != null)
                {
                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker profile not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO getWorkerEducationDetailByWorkerID(Guid Id)
        {
            try
            {
                // Returns a single education row for the user even if several exist, namely the
                // first the database yields.
                var q = _dbContext.tbl_worker_education.Where(x => x.UserId == Id).FirstOrDefault();

                if (q != null)
                {

                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker education details not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO getWorkerEducationDetailByID(int Id)
        {
            try
            {
                // Same lookup as above but by the education row's own key.
                var q = _dbContext.tbl_worker_education.Where(x => x.Id == Id).FirstOrDefault();


                if (q != null)
                {

                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker education details not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO getWorkerWorkHistoryByWorkerID(Guid Id)
        {
            try
            {
                // Like the education lookup, only one work-history row comes back per user, with
                // no ordering applied.
                var q = _dbContext.tbl_worker_work_history.Where(x => x.UserId == Id).FirstOrDefault();

                if (q != null)
                {

                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker work history details not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO getWorkerWorkHistoryByID(int Id)
        {
            try
            {
                // Looks up one work-history row by its own key.
                var q = _dbContext.tbl_worker_work_history.Where(x => x.Id == Id).FirstOrDefault();

                if (q != null)
                {

                    return new ApiResponseBO { ResponseCode = "ok", data = q };
                }
                else
                {
                    return new ApiResponseBO { ResponseCode = "warning", Message = "Worker work history details not found" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO AddUpdateWorkerProfile(WorkerProfileBO model, TblUser loginUser)
        {
            try
            {
                // A positive Id means update; zero or negative inserts a new profile.
                if (model.Id > 0)
                {
                    // Both rows load before any check. A missing profile ends the call with a
                    // warning, while a missing user only skips the user-field edits.
                    var user = _dbContext.tbl_user.Where(x => x.Id == model.UserId).FirstOrDefault();
                    var worker = _dbContext.tbl_worker_profile.Where(x => x.Id == model.Id).FirstOrDefault();

                    if (worker != null)
                    {

                        if (user != null)
                        {
                            // Mobile is checked before email, and either clash returns before any
                            // field changes, so nothing is saved. The user's own row is excluded,
                            // so keeping one's current number or email passes.
                            if (_dbContext.tbl_user.Any(x => x.MobileNumber == model.MobileNumber && x.Id != model.UserId))
                            {
                                return new ApiResponseBO { ResponseCode = "warning", Message = "Mobile number already register with other user" };
                            }

                            if (_dbContext.tbl_user.Any(x => x.Email == model.Email && x.Id != model.UserId))
                            {
                                return new ApiResponseBO { ResponseCode = "warning", Message = "Email already register with other user" };
                            }

                            // These edits on the tracked user row are saved by the SaveChanges
                            // below, together with the profile's changes.
                            user.MobileNumber = model.MobileNumber;
                            user.FirstName = model.FirstName;
                            user.LastName = model.LastName;
                            user.Email = model.Email;
                            user.MiddleName = model.MiddleName;
                        }

                        // The profile's UserId is not reassigned on update, so an existing profile
                        // stays with its user.
                        worker.ModifiedDate = DateTime.Now;
                        worker.ModifiedBy = loginUser.Id;
                        worker.CellPhoneProvider = model.CellPhoneProvider;
                        worker.City = model.City;
                        worker.Dob = model.Dob;
                        worker.EmergencyContact = model.EmergencyContact;
                        worker.HomePhone = model.HomePhone;
                        worker.State = model.State;
                        worker.StreetAddress = model.StreetAddress;
                        worker.Zip = model.Zip;

                        // One call commits both the user and the profile changes.
                        _dbContext.SaveChanges();

                        return new ApiResponseBO { ResponseCode = "ok", Message = "Worker Profile updated successfully" };
                    }
                    else
                    {
                        return new ApiResponseBO { ResponseCode = "warning", Message = "Worker not found" };
                    }
                }
                else
                {
                    // The insert path copies only profile fields. The name, email and mobile in
                    // the model are not used, and no uniqueness check runs.
                    var newWorkerProfile = new TblWorkerProfile
                    {
                        HomePhone = model.HomePhone,
                        CellPhoneProvider = model.CellPhoneProvider,
                        City = model.City,
                        CreatedBy = loginUser.Id,
                        Dob = model.Dob,
                        EmergencyContact = model.EmergencyContact,
                        State = model.State,
                        StreetAddress = model.StreetAddress,
                        UserId = model.UserId,
                        Zip = model.Zip,
                    };

                    _dbContext.tbl_worker_profile.Add(newWorkerProfile);
                    _dbContext.SaveChanges();

                    return new ApiResponseBO { ResponseCode = "ok", Message = "Worker Profile added successfully" };

                }
            }
            catch (Exception ex)
            {
                // A failed SaveChanges or any other exception comes back with the exception
                // attached.
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO AddUpdateWorkerEducation(TblWorkerEducation model, TblUser loginUser)
        {
            try
            {
                // Updates by row Id when it is positive; otherwise the incoming model is inserted
                // as given, with CreatedBy set.
                if (model.Id > 0)
                {

                    var education = _dbContext.tbl_worker_education.Where(x => x.Id == model.Id).FirstOrDefault();

                    if (education != null)
                    {

                        // All editable fields take the model's values, UserId included, which can
                        // move the row to another user; CreatedBy and CreatedDate stay as stored.
                        education.ModifiedDate = DateTime.Now;
                        education.ModifiedBy = loginUser.Id;
                        education.Address = model.Address;
                        education.UserId = model.UserId;
                        education.Degree = model.Degree;
                        education.EducationType = model.EducationType;
                        education.Name = model.Name;
                        education.NumberOfYearsCompleted = model.NumberOfYearsCompleted;

                        _dbContext.SaveChanges();

                        return new ApiResponseBO { ResponseCode = "ok", Message = "Worker education details updated successfully" };
                    }
                    else
                    {
                        return new ApiResponseBO { ResponseCode = "warning", Message = "Worker not found" };
                    }
                }
                else
                {
                    // loginUser must be non-null here and in the update path, since its Id is read
                    // on both.
                    model.CreatedBy = loginUser.Id;

                    // The caller's model object itself becomes the tracked new row.
                    _dbContext.tbl_worker_education.Add(model);
                    _dbContext.SaveChanges();

                    return new ApiResponseBO { ResponseCode = "ok", Message = "Worker education details added successfully" };
                }
            }
            catch (Exception ex)
            {
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }

        public ApiResponseBO AddUpdateWorkerWorkHistory(TblWorkerWorkHistory model, TblUser loginUser)
        {
            try
            {
                // Same add-or-update split as education: a positive Id edits, anything else
                // inserts.
                if (model.Id > 0)
                {
                    var workHistory = _dbContext.tbl_worker_work_history.Where(x => x.Id == model.Id).FirstOrDefault();

                    if (workHistory != null)
                    {

                        // UserId is overwritten along with the other fields, so an update can
                        // reassign the row to another user; CreatedBy and CreatedDate are kept.
                        workHistory.ModifiedDate = DateTime.Now;
                        workHistory.ModifiedBy = loginUser.Id;
                        workHistory.UserId = model.UserId;
                        workHistory.Address = model.Address;
                        workHistory.FacilityName = model.FacilityName;
                        workHistory.Name = model.Name;
                        workHistory.Phone = model.Phone;
                        workHistory.Position = model.Position;

                        _dbContext.SaveChanges();

                        return new ApiResponseBO { ResponseCode = "ok", Message = "Work history details updated successfully" };
                    }
                    else
                    {
                        return new ApiResponseBO { ResponseCode = "warning", Message = "Not found" };
                    }
                }
                else
                {
                    // Only CreatedBy is filled in; CreatedDate is stored as the model carries it.
                    model.CreatedBy = loginUser.Id;

                    _dbContext.tbl_worker_work_history.Add(model);
                    _dbContext.SaveChanges();

                    return new ApiResponseBO { ResponseCode = "ok", Message = "Work history added successfully" };
                }
            }
            catch (Exception ex)
            {
                // Errors are returned the same way as in the other methods, with the message and
                // the exception object.
                return new ApiResponseBO { ResponseCode = "error", Message = ex.Message, data = ex };
            }
        }
    }
}
