// Stand-in of the app's server: the medical hub and green channel (J11, J12).
namespace ServerStandIn
{
    public static class Medical
    {
        public static void Add(Routes r)
        {
        }
    }
}
