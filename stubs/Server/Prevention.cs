// Stand-in of the app's server: prevention, expert questions, articles, favourites (J09, J10, J22).
namespace ServerStandIn
{
    public static class Prevention
    {
        public static void Add(Routes r)
        {
        }
    }
}
