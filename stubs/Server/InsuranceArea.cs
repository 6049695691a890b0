// Stand-in of the app's server: insurance: the gift policy, claims (J07, J08).
namespace ServerStandIn
{
    public static class InsuranceArea
    {
        public static void Add(Routes r)
        {
        }
    }
}
