/*
 * Declares worker data operations that return ApiResponseBO: add-or-update methods for education,
 * profile and work history take the acting TblUser, and each kind has lookups by record ID and by
 * worker ID.
 */
using System;
using melvoRix.BO;
using melvoRix.Context;

namespace melvoRix.Interface
{
    public interface IWorkerDA
    {
        ApiResponseBO AddUpdateWorkerEducation(TblWorkerEducation model, TblUser loginUser);
        ApiResponseBO AddUpdateWorkerProfile(WorkerProfileBO model, TblUser loginUser);
        ApiResponseBO AddUpdateWorkerWorkHistory(TblWorkerWorkHistory model, TblUser loginUser);
        /// <summary>
        /// The int Id has the same type as a record's own Id on TblWorkerEducation.
        /// </summary>
        ApiResponseBO getWorkerEducationDetailByID(int Id);
        /// <summary>
        /// The Guid Id has the same type as UserId on TblWorkerEducation.
        /// </summary>
        ApiResponseBO getWorkerEducationDetailByWorkerID(Guid Id);
        ApiResponseBO getWorkerProfileByID(int Id);
        ApiResponseBO getWorkerProfileByWorkerID(Guid Id);
        ApiResponseBO getWorkerWorkHistoryByID(int Id);
        ApiResponseBO getWorkerWorkHistoryByWorkerID(Guid Id);
    }
}
