/*
 * Declares one lookup returning the permission entries held by a user identified by Guid.
 */
namespace LormeNix.ManagementApp.Interfaces.Security {

    using System;
    using System.Collections.Generic;


    public interface IManagementSecurityAPI {
        IEnumerable<UserPermission> GetUserPermissions( Guid userId );
    }

}
