/*
 * Holds the JSON user data that is stored in the forms authentication ticket.
 */
namespace GaldaFen.Authentication
{
    
    public class UserLoginData
    {
        public string Fullname { get; set; }
        public string Login { get; set; }
        public string UserID { get; set; }
        public int[] Permissions { get; set; }
    }
}
