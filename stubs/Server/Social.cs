// Stand-in of the app's server: entertainment, news, friends, messages (J23, J25, J26, J27).
namespace ServerStandIn
{
    public static class Social
    {
        public static void Add(Routes r)
        {
        }
    }
}
