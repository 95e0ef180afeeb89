/*
 * Builds a lookup from each permission name to its default flag, reading the records from the data
 * layer sorted by permission.
 */
namespace BL
{
    #region Namespaces

    using System.Collections.Generic;
    using DTO;

    #endregion

    public static class FacebookPermission
    {
        private static IEnumerable<DTO.FacebookPermission> GetAllOrderByPermission()
        {
            return DAL.FacebookPermission.GetAllOrderByPermission();
        }

        public static Dictionary<string, bool> GetPermissions()
        {
            var permissions = new Dictionary<string, bool>();
            foreach (var facebookPermission in GetAllOrderByPermission())
            {
                // Add throws ArgumentException if two records share a permission name, and
                // ArgumentNullException for a null name, so the names must be unique and non-null.
                permissions.Add(facebookPermission.Permission, facebookPermission.DefaultValue);
            }

            return permissions;
        }
    }
}
