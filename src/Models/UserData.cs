/*
 * Models a user profile in three shapes. RequestForProfile names the profile to load, Userdata is
 * the profile with change notification on its form fields, and RequestUserdata carries the same
 * details mostly as strings, with extra schedule fields. Userdata's [ObservableProperty] fields
 * make the CommunityToolkit source generator emit matching PascalCase properties, such as FullName
 * for fullName. Those properties raise PropertyChanging and PropertyChanged, so bindings refresh
 * when they are set.
 */
using System;
using System.Collections.Generic;

namespace LordaNo.Models
{
    public class RequestForProfile
    {
        public int userId { get; set; }
        public int profileId { get; set; }
        public int clinicId { get; set; }
    }

    public partial class Userdata : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        /// <summary>
        /// The class must stay partial and derive from ObservableObject for the generator to add
        /// properties. The generated setter raises events only when the new value differs, so
        /// setting FullName to its current value raises nothing. Writing to the public field
        /// directly skips both events.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string fullName;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string mobile;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string profilePic;
        /// <summary>
        /// dob is a DateTime here but a string in RequestUserdata, and the int ids below are
        /// strings there too; neither type converts between the two.
        /// </summary>
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public DateTime dob;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string address;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string gender;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string education;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string profileDetails;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public int specialistId;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public int bloodGroupId;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string guardianName;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string guardianContact;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public int fee;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string experience;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public int stateId;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public int cityId;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string emailId;
        [CommunityToolkit.Mvvm.ComponentModel.ObservableProperty]
        public string pinCode;

        /// <summary>
        /// These plain auto-properties raise no change events, so a binding to them will not see
        /// later changes.
        /// </summary>
        public int profileId { get; set; }
        public int clinicId { get; set; }
        public int userId { get; set; }
        public bool isActive { get; set; }
        public DateTime createdOn { get; set; }
        public int userTypeId { get; set; }
        public bool isHead { get; set; }
        public string displayMessage { get; set; }
        public List<string> userProfileList { get; set; }
    }

    public class RequestUserdata
    {
        public int clinicId { get; set; }
        /// <summary>
        /// profileId and userId are strings here but int in RequestForProfile and Userdata, while
        /// clinicId stays int.
        /// </summary>
        public string profileId { get; set; }
        public string userId { get; set; }

        public string fullName { get; set; }
        public string mobile { get; set; }
        public string profilePic { get; set; }
        public string dob { get; set; }
        public string address { get; set; }
        public string gender { get; set; }
        public string education { get; set; }
        public string profileDetails { get; set; }
        public DateTime createdOn { get; set; }
        public string specialistId { get; set; }
        public string bloodGroupId { get; set; }
        public string guardianName { get; set; }
        public string guardianContact { get; set; }

        /// <summary>
        /// perception, availablyDays and availablyTime have no matching field in Userdata.
        /// </summary>
        public string perception { get; set; }
        public string fee { get; set; }
        public string availablyDays { get; set; }
        public string availablyTime { get; set; }
        public string experience { get; set; }

        public string stateId { get; set; }
        public string cityId { get; set; }
        public string emailId { get; set; }
        public string UserTypeId { get; set; }
        public string pinCode { get; set; }

        public string displayMessage { get; set; }
        public List<string> userProfileList { get; set; }
    }
}
