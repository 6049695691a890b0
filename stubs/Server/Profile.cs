// Stand-in of the app's server: the profile, due date, Mine center, settings, activation and payment (J04, J05, J06).
namespace ServerStandIn
{
    public static class Profile
    {
        public static void Add(Routes r)
        {
        }
    }
}
