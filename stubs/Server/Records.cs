// Stand-in of the app's server: small tools and pregnancy records: contractions, fetal movements, fetal heart, charts (J14 to J18).
namespace ServerStandIn
{
    public static class Records
    {
        public static void Add(Routes r)
        {
        }
    }
}
