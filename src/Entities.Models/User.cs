/*
 * Holds a user account with names, credentials, profile photo, page size, an admin flag and role
 * mappings, plus an optional employee id.
 */
namespace Entities.Models
{
    public class User : BaseEntity
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? UserName { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public string? RoleName { get; set; }
        public string? ProfilePhotoName { get; set; }
        public string? ProfilePhotoPath { get; set; }
        public int PageSize { get; set; }
        public bool IsSuperAdmin { get; set; }
        /// <summary>
        /// UserRoleMapping starts as an empty list, so it is not null unless a caller assigns null.
        /// </summary>
        public ICollection<UserRoleMapping> UserRoleMapping { get; set; } = new List<UserRoleMapping>();
        public int? EmployeeId { get; set; }
    }
}
