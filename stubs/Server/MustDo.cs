// Stand-in of the app's server: daily must-do, prenatal music, the version check (J20, J19, J01).
namespace ServerStandIn
{
    public static class MustDo
    {
        public static void Add(Routes r)
        {
        }
    }
}
