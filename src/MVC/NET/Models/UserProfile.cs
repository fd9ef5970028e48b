/*
 * Wraps the ASP.NET profile for one user, exposing typed properties that read and write the
 * profile store by key, and builds employee lists from the Membership, Roles and profile
 * providers. List methods load every candidate's profile by username and keep those whose
 * ManagerId equals a manager's UserName, so the reporting hierarchy lives only in that profile
 * value. Role flags are read from the role provider on each access. The sales-list methods walk
 * that hierarchy, either to a fixed depth set by the caller's role or recursively down to users
 * flagged as sales.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Profile;
using System.ComponentModel;
using System.Web.Security;
using System;

namespace NORLENIA.MVC.NET.Models
{
    public class UserProfile:ProfileBase
    {
        public static UserProfile GetUserProfile(string username)
        {
            // Create builds the profile for the named user; the as cast yields null if the
            // configured profile type is not UserProfile.
            return Create(username) as UserProfile;
        }
        public static UserProfile GetUserProfile()
        {
            // Returns null when there is no current membership user. CreatedDate is copied from
            // the membership record here because it is a plain field, not a profile value, so
            // profiles from the overload that takes a username keep the default date.
            if (Membership.GetUser() == null) return null;            
            UserProfile profile= Create(Membership.GetUser().UserName) as UserProfile;
            profile.CreatedDate = Membership.GetUser().CreationDate;            
            return profile;
        }

        /// <summary>
        /// Copies eight fields from the model into the in-memory profile values; saving them is
        /// left to the caller.
        /// </summary>
        public void CopyFromModel(ProfileModel userProfile)
        {
            Email = userProfile.Email;
            FullName = userProfile.FullName;
            EmployeeID = userProfile.EmployeeID;
            IDNumber = userProfile.IDNumber;
            ManagerId = userProfile.ManagerId;
            Phone = userProfile.Phone;
            ProvinceId = userProfile.ProvinceId;
            ZoneID = userProfile.ZoneID;          

        }

        /// <summary>
        /// Loads each user's profile in turn and returns the first whose EmployeeID matches, or
        /// null after a full scan; no instance state is used.
        /// </summary>
        public UserProfile GetByEmployeeId(string employeeId) 
        {
            var allUsers = Membership.GetAllUsers();
            UserProfile userProfile;

            foreach (MembershipUser user in allUsers)
            {
                userProfile = GetUserProfile(user.UserName);
                if (userProfile.EmployeeID == employeeId)
                    return userProfile;
            }
            return null;
        }
        public List<UserProfile> GetEmployeeList()
        {
            var listEmp = new List<UserProfile>();
            var allUsers = Membership.GetAllUsers();

            // For one hard-coded EmployeeID the list is built for another profile, loaded by a
            // fixed username, instead of for this user; either branch returns direct reports only,
            // one level down.
            if (EmployeeID == "520024")
            {
                var salesManager = GetUserProfile("sales.manager@company.example");
                foreach (var user in allUsers)
                {
                    var memUser = (MembershipUser)user;
                    var userProfile = GetUserProfile(memUser.UserName);
                    if (userProfile.ManagerId == salesManager.UserName)
                    {
                        listEmp.Add(userProfile);                        
                    }
                }
                return listEmp;
            }

            foreach (var user in allUsers)
            {
                var memUser = (MembershipUser)user;
                var userProfile = GetUserProfile(memUser.UserName);
                if (userProfile.ManagerId == UserName)
                {
                    listEmp.Add(userProfile);
                }



            }
            return     listEmp;
        }

        /// <summary>
        /// Keeps every user with a non-blank EmployeeID except two fixed IDs, regardless of manager
        /// or role.
        /// </summary>
        public List<UserProfile> GetAllEmployee()
        {
            var listEmp = new List<UserProfile>();
            var allUsers = Membership.GetAllUsers();

            foreach (var user in allUsers)
            {
                var memUser = (MembershipUser)user;
                var userProfile = GetUserProfile(memUser.UserName);
                if (userProfile.EmployeeID != "110019" && userProfile.EmployeeID != "7210005" && !string.IsNullOrWhiteSpace(userProfile.EmployeeID))
                    listEmp.Add(userProfile);


              
            }

            return listEmp;
        }
        /// <summary>
        /// Lists users in the role, overwriting each profile's IsApproved with the membership
        /// record's value so the list shows the account's current approval; users with no profile
        /// or no membership record are left out.
        /// </summary>
        public static List<UserProfile> GetUserListWithApproval(string role)
        {
            List<UserProfile> lUsers = new List<UserProfile>();
            var allUserName = Roles.GetUsersInRole(role);
            foreach (var username in allUserName)
            {
                UserProfile pUser = GetUserProfile(username);
                if (pUser != null)
                {
                    MembershipUser user = Membership.GetUser(pUser.UserName);
                    if (user != null)
                    {
                        pUser.IsApproved = user.IsApproved;
                        lUsers.Add(pUser);
                    }
                
                }
               
            }
            return lUsers;
        }
        /// <summary>
        /// Like GetUserListWithApproval but without the membership lookup or the IsApproved
        /// refresh.
        /// </summary>
        public static List<UserProfile> GetUserList(string role)
        {
            List<UserProfile> lUsers = new List<UserProfile>();
            var allUserName = Roles.GetUsersInRole(role);
            foreach (var username in allUserName)
            {
                UserProfile pUser = GetUserProfile(username);
                if (pUser != null)                    
                    lUsers.Add(pUser);
            }
            return lUsers;
        }

        public static List<UserProfile> GetUserList(string role, UserProfile manager)
        {
            List<UserProfile> lUsers = new List<UserProfile>();
            var allUserName = Roles.GetUsersInRole(role);
            // Applies the same substitution as GetEmployeeList: for that EmployeeID the filter
            // compares against the substituted profile's UserName, not the caller's.
            if (manager.EmployeeID == "520024")
            {
                manager = GetUserProfile("sales.manager@company.example");
            }

            foreach (var username in allUserName)
            {
                UserProfile pUser = GetUserProfile(username);
                if (pUser != null && pUser.ManagerId == manager.UserName)
                    lUsers.Add(pUser);
            }
            return lUsers;
        }

        /// <summary>
        /// Returns users at a fixed depth below this user, chosen by role rather than by walking
        /// the tree. A sales user gets only itself, an admin every sales user, a sales manager
        /// direct reports, an area head reports of reports, and any other role the third level
        /// down. Example: Z manages A, A manages M, M manages S; called on Z it returns only S,
        /// with no role check on S.
        /// </summary>
        public List<UserProfile> GetSaleListOfUserNoRecursive()
        {
            var lSaleReturn = new List<UserProfile>();
            if (IsSale)
            {
                lSaleReturn.Add(this);
                return lSaleReturn;
            }

            var lAllUsers = new List<UserProfile>();
            var members = Membership.GetAllUsers();
            foreach (MembershipUser user in members)
            {
                UserProfile pUser = GetUserProfile(user.UserName);
                // IsApproved is refreshed from the membership record before any filtering.
                pUser.IsApproved = user.IsApproved;
                lAllUsers.Add(pUser);
            }
            if (IsAdmin)
            {
                var lDirectSale = from us in lAllUsers where us.IsSale select us;
                return lDirectSale.ToList();
            }

            if (IsDirectSale)
            {
                var lDirectSale = from us in lAllUsers where us.ManagerId == UserName select us;
                return lDirectSale.ToList();
            }

            if (IsDirectArea)
            {
                var listDirectSale = from us in lAllUsers where us.ManagerId == UserName select us;
                var listUserToReturn = from us in lAllUsers
                                       from dsale in listDirectSale
                                       where us.ManagerId == dsale.UserName
                                       select us;
                return listUserToReturn.ToList();
            }

            //Direct zone lay het
            var lDirectArea = from us in lAllUsers where us.ManagerId == UserName select us;
            var lZoneDirectSale = from us in lAllUsers
                              from darea in lDirectArea
                              where us.ManagerId == darea.UserName
                              select us;

            var lResponse = from us in lAllUsers
                            from dsale in lZoneDirectSale
                            where us.ManagerId == dsale.UserName
                            select us;
            return lResponse.ToList();
        }

        /// <summary>
        /// Collects sales users under this user recursively. A sales user returns itself and an
        /// admin every sales user; otherwise each direct report is searched in turn, so a branch
        /// ending in a non-sales user with no reports adds nothing. Example: X manages M and N,
        /// neither a sales user; M manages sales user S, N manages nobody; the result is [S].
        /// </summary>
        public List<UserProfile> GetSaleListOfUser(List<UserProfile> allUsers = null)
        {
            var lSaleReturn = new List<UserProfile>();
            if (IsSale)
            {
                lSaleReturn.Add(this);
                return lSaleReturn;
            }

            // The full user list is loaded only on the outermost call and then passed down, so
            // recursion reuses one snapshot instead of querying the providers at every level.
            if (allUsers == null)
            {
                allUsers = new List<UserProfile>();
                var members = Membership.GetAllUsers();
                foreach (MembershipUser user in members)
                {
                    UserProfile pUser = GetUserProfile(user.UserName);
                    pUser.IsApproved = user.IsApproved;
                    allUsers.Add(pUser);
                }
            }


            if (IsAdmin)
            {
                foreach (UserProfile user in allUsers)
                    if (user.IsSale)
                        lSaleReturn.Add(user);
                return lSaleReturn;
            }

            //tim cac nhan vien direct cua ban than
            var firstDirect = new List<UserProfile>();
            foreach (UserProfile user in allUsers)
                if (user.ManagerId == UserName)
                    firstDirect.Add(user);

            //tim tiep tung nhan vien xuong 
            foreach (UserProfile user in firstDirect)
            {
                // Descent stops at the first sales user on a branch, because that user's call
                // returns itself without looking at its own reports.
                var lSaleSub = user.GetSaleListOfUser(allUsers);
                foreach (UserProfile saleSub in lSaleSub)
                    lSaleReturn.Add(saleSub);
            }
            return lSaleReturn;

        }

        [DisplayName("Nhân viên")]
        [SettingsAllowAnonymous(false)]
        public string FullName
        {
            get { return base["FullName"] as string; }
            set { base["FullName"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public int ZoneID
        {
            // Stored as an object and parsed on read, so the getter throws when the value is null
            // or its text is not an integer; ProvinceId behaves the same.
            get { return int.Parse(base["ZoneID"].ToString()); }
            set { base["ZoneID"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public int ProvinceId
        {
            get { return int.Parse(base["ProvinceId"].ToString()); }
            set { base["ProvinceId"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public string ManagerId
        {
            // Holds the manager's UserName, which every hierarchy filter in this class compares
            // against.
            get { return (base["ManagerId"] as string); }
            set { base["ManagerId"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public string IDNumber
        {
            get { return base["IDNumber"] as string; }
            set { base["IDNumber"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public string Email
        {
            get { return base["Email"] as string; }
            set { base["Email"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public string Phone
        {
            get { return base["Phone"] as string; }
            set { base["Phone"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public string EmployeeID
        {
            get { return base["EmployeeID"] as string; }
            set { base["EmployeeID"] = value; }
        }
        [SettingsAllowAnonymous(false)]
        public bool IsApproved
        {
            // Parsed from the stored value's text, so the getter throws when the value is null or
            // its text is not a Boolean string.
            get { return bool.Parse(base["IsApproved"].ToString()); }
            set { base["IsApproved"] = value; }
        }

        /// <summary>
        /// Backing field outside the profile store, so this date is never saved and is set only by
        /// the parameterless GetUserProfile.
        /// </summary>
        private DateTime _createdDate;
        [SettingsAllowAnonymous(false)]
        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        #region chuc vu Property
        [SettingsAllowAnonymous(false)]
        public bool IsAdmin
        {
            // Each role property queries the role provider on every read and checks only the first
            // role returned, lower-cased. A user with no roles has none of them.
            get { return Roles.GetRolesForUser(UserName).Take(1).Any(r => r.ToLower().Equals("administrator")); }
        }
        [SettingsAllowAnonymous(false)]
        public bool IsSale
        {
            get{return Roles.GetRolesForUser(UserName).Take(1).Any(r => r.ToLower().Equals("nhân viên bán hàng"));
            }
        }
        [SettingsAllowAnonymous(false)]
        public bool IsDirectSale
        {
            get{
                return Roles.GetRolesForUser(UserName).Take(1).Any(r => r.ToLower().Equals("quản lý bán hàng"));
            }
        }
        [SettingsAllowAnonymous(false)]
        public bool IsDirectArea
        {
            get{
                return Roles.GetRolesForUser(UserName).Take(1).Any(r => r.ToLower().Equals("trưởng phòng bán hàng khu vực"));
            }
        }
        [SettingsAllowAnonymous(false)]
        public bool IsDirectZone
        {
            get{
                return Roles.GetRolesForUser(UserName).Take(1).Any(r => r.ToLower().Equals("giám đốc bán hàng miền"));
            }
        }
        #endregion
    }
}
