/*
 * Exposes eight entity sets through Entity Framework Core as the one store the repositories read
 * and write. By convention each set's property name also serves as its table name, and the
 * constructor's options carry the provider and connection.
 */
using Microsoft.EntityFrameworkCore;

namespace melvoRix.Context
{
    public class AppDbContext : DbContext
    {
        public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
        {
        }

        public DbSet<TblAppSetting> tbl_app_setting { get; set; }
        public DbSet<TblMasterUserType> tbl_master_user_type { get; set; }
        public DbSet<TblUser> tbl_user { get; set; }
        public DbSet<TblUserBankDetail> tbl_user_bank_detail { get; set; }
        public DbSet<TblUserDocument> tbl_user_document { get; set; }
        public DbSet<TblWorkerEducation> tbl_worker_education { get; set; }
        public DbSet<TblWorkerProfile> tbl_worker_profile { get; set; }
        public DbSet<TblWorkerWorkHistory> tbl_worker_work_history { get; set; }
    }
}
