/*
 * Holds the patient-list request and reply shapes and the lookup rows for states, cities,
 * specialists, blood groups and genders. It also holds a general reply made of result, message and
 * status strings.
 */
namespace LordaNo.Models
{
    public class PatientListRequest
    {
        public int userId { get; set; }
        public int clinicId { get; set; }
        public int profileId { get; set; }
    }

    public class PatientListResponse
    {
        public int profileId { get; set; }
        public string fullName { get; set; }
        public string mobile { get; set; }
        public string profilePic { get; set; }
        /// <summary>
        /// This is a plain bool, so a row without it reads false.
        /// </summary>
        public bool isHead { get; set; }
    }

    public class StateList
    {
        public int stateId { get; set; }
        public int countryId { get; set; }
        public string stateName { get; set; }
        public bool isActive { get; set; }

    }

    public class CityList
    {
        public int cityId { get; set; }
        /// <summary>
        /// Holds the owning state's id; it is spelled stateID here but stateId in StateList.
        /// </summary>
        public int stateID { get; set; }
        public string cityName { get; set; }
        public bool isActive { get; set; }

    }

    public class SpecialistsList
    {
        public int specialistId { get; set; }
        public string specialist { get; set; }
        public string ImageName { get; set; }

    }

    public class BloodGroupList
    {
        public int bloodGroupId { get; set; }
        public string bloodGroup { get; set; }

    }

    public class GenderList
    {
        public int GenderId { get; set; }
        public string Gender { get; set; }
    }

    public class GetResponse
    {
        public string Result { get; set; }
        public string message { get; set; }
        public string status { get; set; }
    }
}
